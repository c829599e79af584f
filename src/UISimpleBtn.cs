/*
 * Button wrapper. Init registers click and press callbacks for this GameObject with
 * UIEventListener. A click runs clickHandler and then clickHandlerWithIndex with index, and either
 * may be null. Subclasses extend click behaviour by overriding _OnClick.
 */
using UnityEngine;



public class UISimpleBtn : MonoBehaviour 
{
	/// <summary>
	/// Stays -1 unless set, and that value is what clickHandlerWithIndex receives.
	/// </summary>
	public int index = -1;
	public System.Action clickHandler = null;


	public System.Action<int> clickHandlerWithIndex = null;
	public System.Action<bool> pressHandler = null;
	// Use this for initialization
	void Start () 
	{
		Init();
	}
	public virtual void Init()
	{
		// The callbacks are assigned, not added, so calling Init again replaces them and does not
		// stack duplicates.
		UIEventListener.Get(this.gameObject).onClick = _OnClick;
		UIEventListener.Get(this.gameObject).onPress = OnPressBtn;

	}

	public virtual  void Show()
	{
		this.gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		this.gameObject.SetActive(false);
	}

	protected virtual  void _OnClick(GameObject go)
	{
		if(clickHandler != null)
			clickHandler();
		
		if(clickHandlerWithIndex != null)
			clickHandlerWithIndex(index);
	}

	protected virtual void OnPressBtn(GameObject go , bool isPress)
	{
		if(pressHandler != null)
			pressHandler(isPress);
	}
}
