/*
 * Checkbox that swaps between two sprite names. Init runs once, from Start or from the first
 * isChecked assignment. Changing isChecked updates the sprite and fires onChangeHandler, and a
 * click toggles it through the same setter.
 */
using UnityEngine;

public class UISimpleToggle : MonoBehaviour 
{
	public System.Action<bool> onChangeHandler = null;
	public UISprite sprite;

	public string checkedSprite;
	public string uncheckedSprite;
	private bool isInit = false;

	private bool _isChecked = false;
	public bool isChecked
	{
		get{return _isChecked;}
		set
		{
			// Init runs first, so a value set before Start is not later overwritten by
			// isCheckAtStarted.
			Init();
			// Assigning the current value does nothing, and the handler does not fire.
			if(_isChecked == value)
				return;
			_isChecked = value;
			SetSprite();
			if(onChangeHandler !=null)
				onChangeHandler(_isChecked);
		}
	}

	public bool isCheckAtStarted = false;

	void SetSprite()
	{
		sprite.spriteName =  _isChecked ? checkedSprite : uncheckedSprite;
	}

	void Start()
	{
		Init();
	}
	public virtual void Init()
	{
		if(isInit)
			return;
		isInit = true;
		UIEventListener.Get(this.gameObject).onClick = OnClickBtn;
		// The starting value is applied without calling onChangeHandler.
		_isChecked = isCheckAtStarted;
		SetSprite();
	}

	public virtual  void Show()
	{
		this.gameObject.SetActive(true);
	}
	
	public virtual void Hide()
	{
		this.gameObject.SetActive(false);
	}

	protected virtual  void OnClickBtn(GameObject go)
	{
		isChecked = !isChecked;
	}
}
