/*
 * Keeps one popup manager alive across scene loads and forwards show and hide calls to its
 * message, waiting and shop popups. CheckESC closes the first open popup in that order and reports
 * whether it used the key.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour {

	public MessagePopup messagePopup;
	public WaitingPopup waitPopup;
	public ShopPopup shopPopup;

	// Use this for initialization
	void Awake () {
		if(_instance == null){
			_instance = this;
			_instance.Init();
		}else if(_instance != this) {
			// A second copy, such as one from a reloaded scene, is destroyed so the first one
			// stays the singleton.
			DestroyImmediate(this.gameObject,true);
		}
	}
	private void Init(){
		//게임 전환시 삭제 되지 않도록 유지
		DontDestroyOnLoad(this);
		//좌표 초기화
		transform.localPosition = Vector3.zero;
		messagePopup.Hide ();
		waitPopup.Hide();
	}
	public void ShowMessagePopup(string message, System.Action okHandler, System.Action cancelHandler){
		messagePopup.Show (message, okHandler, cancelHandler);
	}
	public void ShowMessagePopup(string message, System.Action okHandler){
		messagePopup.Show (message , okHandler);
	}
	public void ShowMessagePopup(string message){
		messagePopup.Show (message);
	}
	public void HideMessagePopup(){
		messagePopup.Hide ();
	}

	public void ShowWaitingPopup(float t, System.Action skip, System.Action play){
		waitPopup.Show (t, skip, play);
	}

	public void ShowShopPopup(){
		shopPopup.Show ();
	}

	public bool CheckESC(){
		if (messagePopup.isShow) {
			// While the message popup is loading, ESC neither closes it nor reaches the popups
			// below it, and false is returned.
			if (!messagePopup.isLoading) {
				messagePopup.Hide();
				return true;
			}
			return false;
		}else if (waitPopup.isShow) {
			waitPopup.Hide();
			return true;
		}else if(shopPopup.isShow){
			shopPopup.Hide();
			return true;
		}
		return false;
	}

	private static PopupManager _instance = null;

	public static PopupManager instance 
	{
		get { 
			// Only logs when no instance exists; callers still get null.
			if(_instance == null){
				//없으면 ERROR
				Debug.LogError("Error");
			}
			return _instance;
		}
	}


}
