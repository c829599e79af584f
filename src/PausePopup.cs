/*
 * Pause menu. Showing it loads the current sync offset and the button-mode flag from GameData.
 * Continue and close both hide it and start a three-second countdown, and only when that completes
 * is isShow cleared and the game unpaused. Give up loads scene 0.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class PausePopup : MonoBehaviour 
{
	public UISimpleBtn closeBtn;
	public UISimpleBtn contineuBtn;
	public UISimpleBtn giveupBtn;
	public UISimpleToggle buttonMode;
	public UserSyncPanel usersyncPanel;
	public CountDownPopup countDown;
	public bool isShow;
	// Use this for initialization
	public void Start () 
	{
		contineuBtn.clickHandler = Unpause;
		closeBtn.clickHandler = Unpause;
		giveupBtn.clickHandler = GotoMain;
		buttonMode.onChangeHandler = ChangeButtonMode;

		Hide();
	}

	public void Show()
	{
		isShow = true;
		this.gameObject.SetActive(true);
		// The stored offset is scaled to hundredths and truncated, e.g. 0.057 becomes 5.
		usersyncPanel.SetSync((int)(GameData.instance.userSync * 100));
		buttonMode.isChecked = GameData.instance.isButtonMode;
	}

	public void Hide()
	{
		// isShow is not cleared here, so the menu still counts as shown through the countdown
		// until CompleteCountDown runs.
		this.gameObject.SetActive(false);

	}

	void GotoMain()
	{
		Debug.Log("gotoMain");
		SceneManager.LoadScene(0);
	}

	void Unpause()
	{
		Hide();
		countDown.SetCountDown(3,CompleteCountDown);
	}

	void ChangeButtonMode(bool isCheck)
	{
		// Only the runtime flag changes here, and nothing is saved.
		GameData.instance.isButtonMode = isCheck;

		GameManager.instance.ShowBtnMode();
	}

	void CompleteCountDown()
	{
		isShow = false;
		GameManager.instance.GameUnpause();
	}
}
