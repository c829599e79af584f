/*
 * Modal message box with three modes: loading text with no buttons and isLoading set, a single OK
 * button centred at x 0, or OK and Cancel placed at x 100 and -100. Each Show overload replaces
 * both stored handlers, so a handler from an earlier message never fires for a later one. A button
 * click hides the popup and then runs its handler.
 */
using UnityEngine;


public class MessagePopup : MonoBehaviour 
{
	public UISimpleBtn okBtn;
	public UISimpleBtn cancelBtn;
	public System.Action OnOkHandler = null;
	public System.Action OnCancelHandler = null;
	public UILabel messageLabel;
	public bool isShow = false;
	public bool isLoading = false;


	void Start()
	{
		okBtn.clickHandler = ClickOK;
		cancelBtn.clickHandler = ClickCancel;

	}

	public void Show()
	{
		isShow = true;
		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		isLoading = false;
		isShow = false;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only x is rewritten, and the buttons keep their y and z, so OK sits at +100 and Cancel at
	/// -100.
	/// </summary>
	public void Show(string message,System.Action okHandler,System.Action cancelHandler)
	{
		isLoading = false;
		messageLabel.text = message;
		OnOkHandler = okHandler;
		OnCancelHandler = cancelHandler;
		okBtn.Show();
		cancelBtn.Show();
		okBtn.transform.localPosition = new Vector3(100,okBtn.transform.localPosition.y,okBtn.transform.localPosition.z);
		cancelBtn.transform.localPosition = new Vector3(-100,cancelBtn.transform.localPosition.y,cancelBtn.transform.localPosition.z);

		Show();
	}

	/// <summary>
	/// Loading mode has no buttons, so only an outside call to Hide can dismiss it.
	/// </summary>
	public void Show(string message)
	{
		isLoading = true;
		messageLabel.text = message;
		OnOkHandler = null;
		OnCancelHandler = null;
		okBtn.Hide();
		cancelBtn.Hide();
		Show();
	}

	public void Show(string message ,System.Action okHandler)
	{
		isLoading = false;
		messageLabel.text = message;
		OnOkHandler = okHandler;
		OnCancelHandler = null;
		okBtn.Show();
		cancelBtn.Hide();
		okBtn.transform.localPosition = new Vector3(0,okBtn.transform.localPosition.y,okBtn.transform.localPosition.z);
		Show();
	}

	void ClickOK()
	{
		// The popup is hidden before the handler runs, so a handler that calls Show again leaves
		// it visible.
		Hide();
		if(OnOkHandler != null)
			OnOkHandler.Invoke();
	}

	void ClickCancel()
	{
		Hide();
		if(OnCancelHandler != null)
			OnCancelHandler();
	}

	void ClearHandler()
	{
		OnOkHandler = null;
		OnCancelHandler = null;
	}
}
