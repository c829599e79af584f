/*
 * Countdown popup. Show with a wait time stores the skip and play handlers, shows the seconds
 * labels and shows the skip button only when a skip handler is given. Update counts the time down
 * each frame. When the time drops below zero, the labels switch to the ready text and the play
 * button replaces skip. Play hides the popup and runs playHandler, while skip runs skipHandler
 * without hiding it.
 */
using UnityEngine;


public class WaitingPopup : MonoBehaviour 
{
	public UISimpleBtn closeBtn;
	public UILabel secLabel;
	public UILabel subLabel;
	public UILabel readyLabel;

	public UISimpleBtn skipBtn;
	public UISimpleBtn playBtn;

	public System.Action skipHandler = null;
	public System.Action playHandler = null;

	public bool isShow = false;
	float time = 0;


	public void Show()
	{
		isShow = true;
		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		isShow = false;
		this.gameObject.SetActive(false);
	}

	public void Show(float waitTime , System.Action skipFunc,System.Action playFunc)
	{
		skipHandler = skipFunc;
		playHandler = playFunc;

		skipBtn.clickHandler = OnSkip;
		playBtn.clickHandler = OnPlay;
		closeBtn.clickHandler = Hide;

		secLabel.gameObject.SetActive(true);
		subLabel.gameObject.SetActive(true);
		readyLabel.gameObject.SetActive(false);
		if(skipFunc == null)
			skipBtn.Hide();
		else
			skipBtn.Show();
		playBtn.Hide();
		time = waitTime;
		Show();

	}

	void Update()
	{
		// Once time is below zero, the countdown has finished and later frames do nothing.
		if(!isShow || time < 0)
			return;
	
		// The shown seconds are truncated, e.g. 40.5 displays as 40.
		secLabel.text = string.Format(LocalizationManager.instance.GetText("SECOND_DISPLAY"),(int)(time < 0 ? 0 : time));

		time -= Time.deltaTime;
		if(time < 0)
		{
			secLabel.gameObject.SetActive(false);
			subLabel.gameObject.SetActive(false);
			readyLabel.gameObject.SetActive(true);
			skipBtn.Hide();
			playBtn.Show();
		}
	}
	
	void OnSkip()
	{
		// The popup stays open, so the skip handler must hide it if needed.
		if(skipHandler != null)
			skipHandler();
	}

	void OnPlay()
	{
		Hide();
		if(playHandler != null)
			playHandler();
	}
}
