/*
 * Settings panel. Start wires the close, clear-cache, button-mode and credits controls and sets
 * the more-games link. Show syncs the toggle with GameData. CheckESC closes the innermost open
 * layer, the credits popup before this panel, and returns true when it closed something, so the
 * caller knows the key press was used.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class SettingPopup : MonoBehaviour 
{
	public UISimpleBtn closeBtn;
	public UISimpleBtn clearCacheBtn;
	public UISimpleToggle buttonModeBtn;
	public UISimpleBtn createdBtn;
	public UISimpleLinkBtn moregamesBtn;
	public CreatedPopup createdPopup;
	public bool isShow = false;

	void Start()
	{
		closeBtn.clickHandler = Hide;
		clearCacheBtn.clickHandler =ClearCache;
		buttonModeBtn.onChangeHandler = ToggleButtonMode;
		createdBtn.clickHandler = ShowCreated;
		string url = "https://play.google.com/store/apps/developer?id=examplestudio";
		moregamesBtn.SetLinkBtn(url);
	}

	public void Show()
	{
		isShow = true;
		this.gameObject.SetActive(true);

		// The toggle's setter calls ToggleButtonMode only if this value differs from its current
		// state, which saves data again.
		buttonModeBtn.isChecked = GameData.instance.isButtonMode;
	}

	public void Hide()
	{
		isShow = false;
		this.gameObject.SetActive(false);
	}

	public bool CheckESC()
	{
		if(createdPopup.isShow)
		{
			createdPopup.Hide();
			return true;
		}
		else if(isShow)
		{
			Hide();
			return true;
		}
		return false;
	}

	void ClearCache()
	{
		// This button only shows a localized message with no handler.
		PopupManager.instance.ShowMessagePopup(LocalizationManager.instance.GetText("DEVLOPNOW"), null);
	}

	/// <summary>
	/// Empties Unity's bundle cache, clears the download-complete flag and BundleManager's cache,
	/// then reloads scene 0.
	/// </summary>
	void _ClearCache()
	{
		Caching.CleanCache();
		GameData.instance.isBundleDownloadComplete = false;
		BundleManager.instance.ClearCache();
		SceneManager.LoadScene(0);
	}

	void ToggleButtonMode(bool isSelect)
	{
		GameData.instance.isButtonMode = isSelect;
		// The choice is saved at once.
		GameData.instance.SaveData();
	}

	void ShowCreated()
	{
		createdPopup.Show();
	}
}
