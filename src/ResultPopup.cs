/*
 * End-of-round panel with clear, perfect and game-over variants. Each variant sets the title
 * sprite, the three background effects and which buttons appear before the panel is shown. It is
 * shown and hidden by moving its transform, not by deactivating it, so the object stays active.
 * Retry after a game over spends one crystal. Without enough crystals, a message offers the shop
 * (OK) or a 40.5-second wait (Cancel), and the wait restarts the game when it finishes. Restarting
 * hides the panel, resets lives and starts a new game.
 */
using UnityEngine;
using UI.Effects;
using UnityEngine.SceneManagement;

public class ResultPopup : MonoBehaviour 
{
	public string gameoverSprName;
	public string clearSprName;
	public string perfectSprName;

	public UISprite titleSpr;


	public GameObject BGEff_0;
	public GameObject BGEff_1;
	public GameObject BGEff_2;

	public UISimpleBtn okBtn;
	public UISimpleBtn giveupBtn;
	public UISimpleBtn retryBtn;
	public UISimpleBtn shopBtn;

	public CrystalDisplayer crystalDisplayer;

	void Start()
	{
		giveupBtn.clickHandler = GoMain;
		okBtn.clickHandler = GoMain;
		retryBtn.clickHandler = RetryGame;
		shopBtn.clickHandler = PopupManager.instance.ShowShopPopup;
		Hide();
	}

	public void ShowClear()
	{
		titleSpr.spriteName = clearSprName;
		// Resizes the sprite to suit the sprite name just assigned.
		titleSpr.MakePixelPerfect();
		BGEff_0.SetActive(true);
		BGEff_1.SetActive(false);
		BGEff_2.SetActive(false);
		okBtn.Show();
		giveupBtn.Hide();
		retryBtn.Hide();
		crystalDisplayer.Hide();
		Show();
	}

	public void ShowPerfect()
	{
		titleSpr.spriteName = perfectSprName;
		titleSpr.MakePixelPerfect();
		BGEff_0.SetActive(false);
		BGEff_1.SetActive(true);
		BGEff_2.SetActive(true);
		okBtn.Show();
		giveupBtn.Hide();
		retryBtn.Hide();
		crystalDisplayer.Hide();
		Show();
	}

	

	public void ShowGameOver()
	{
		titleSpr.spriteName = gameoverSprName;
		titleSpr.MakePixelPerfect();
		BGEff_0.SetActive(false);
		BGEff_1.SetActive(false);
		BGEff_2.SetActive(false);
		okBtn.Hide();
		giveupBtn.Show();
		retryBtn.Show();
		// Only the game-over variant shows the crystal count, refreshed by UpdateInfo just below.
		crystalDisplayer.Show();
		UpdateInfo();
		Show();
	}

	

	public void Show()
	{
		this.transform.localPosition = Vector3.zero;
	}

	public void Hide()
	{
		// An x of 5000 moves the panel aside while its GameObject and scripts remain active.
		this.transform.localPosition = new Vector3(5000,0,0);
	}

	void GoMain()
	{
		SceneManager.LoadScene(0);
	}

	void RetryGame()
	{
		// UseCrystal returns true when the crystal was spent, and the restart then skips any
		// message.
		if(GameData.instance.UseCrystal(1))
		{
			RestartGame();
			return;
		}

		// OK leads to ShowShop and Cancel leads to ShowWait, which both run after the message
		// popup has hidden itself.
		PopupManager.instance.ShowMessagePopup(LocalizationManager.instance.GetText("NEED_MORE_CRYSTAL"),ShowShop,ShowWait);

	}

	void ShowShop()
	{
		PopupManager.instance.ShowShopPopup();
	}

	void ShowWait()
	{
		// A null skip handler hides the skip button, so the player must wait out the timer before
		// Play calls RestartGame.
		PopupManager.instance.ShowWaitingPopup(40.5f,null,RestartGame);

	}

	void ShowWaitingpopup()
	{
		// When an ad can play, a loading-style message is shown and ResultAdView handles the
		// outcome; otherwise this takes the same 40.5-second wait as ShowWait.
		if(AdManager.instance.CheckUnityAdAble())
		{
			PopupManager.instance.ShowMessagePopup("wait for Ad.");
			AdManager.instance.onAdViewComplete = ResultAdView;
			AdManager.instance.PlayUnityAd();
			return;
		}
		PopupManager.instance.ShowWaitingPopup(40.5f,null,RestartGame);
	}
	void ResultAdView(bool isComplete ,string msg)
	{
		// The loading message is cleared first; a completed ad offers an immediate restart, and
		// any other result falls back to the timed wait.
		PopupManager.instance.HideMessagePopup();
		if(isComplete)
		{
			PopupManager.instance.ShowMessagePopup(LocalizationManager.instance.GetText("COMPLETE_AD"),RestartGame);
		}else
		{
			PopupManager.instance.ShowWaitingPopup(40.5f,null,RestartGame);
		}
		
	}
	void GotoProLicense()
	{
		PopupManager.instance.ShowMessagePopup(LocalizationManager.instance.GetText("PURCHASE_LICENSE"),PurchaseLicense,null);
	}

	void PurchaseLicense()
	{
		PopupManager.instance.waitPopup.Hide();
		PopupManager.instance.ShowMessagePopup("YOU GOT PRO LICENSE!!!",null);
	}

	void RestartGame()
	{
		Hide();
		GameManager.instance.ResetLifeCount();
		GameManager.instance.GameStart(true);
	}

	/// <summary>
	/// Called by ShowGameOver so the displayed count matches GameData before the player chooses to
	/// retry.
	/// </summary>
	public void UpdateInfo()
	{
		crystalDisplayer.SetCrystal(GameData.instance.crystal);
	}
}
