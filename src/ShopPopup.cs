/*
 * Shop screen. Show asks GameData for item infos and binds them to the ShopItem rows by index, so
 * infos must be at least as long as items or indexing throws. A rewardAd purchase plays an ad and
 * grants that entry's crystals on completion. Every other product shows a loading message and
 * passes its id to the payment gate. Start also calls Show, so the popup opens when it first
 * starts.
 */
using UnityEngine;

public class ShopPopup : MonoBehaviour 
{
	public bool isShow = false;
	public UISimpleBtn closeBtn;
	public UISimpleBtn restoreBtn;

	public ShopItem[] items;

	void Start()
	{
		closeBtn.clickHandler = Hide;
		restoreBtn.clickHandler = RestorePayments;
		Show();
	}

	public void Show()
	{
		isShow = true;
		this.gameObject.SetActive(true);

		ShopItemInfo[] infos = GameData.instance.MakeItemInfos();

		for(int i=0 ; i < items.Length; i++)
		{
			// The handler is reassigned on every Show, so each row reports clicks to BuyItem.
			items[i].onClickHandler = BuyItem;
			items[i].SetItemInfo(infos[i]);
		}
	}

	public void Hide()
	{
		isShow = false;
		this.gameObject.SetActive(false);
	}

	void BuyItem(string productID)
	{
		Debug.Log("click   "+productID );
		if(productID == "rewardAd")
		{
			AdManager.instance.onAdViewComplete = RewardAdComplete;
			AdManager.instance.PlayUnityAd();
			return;
		}

		PopupManager.instance.ShowMessagePopup(LocalizationManager.instance.GetText("WAITING_PURCHASE"));
		PandoraPaymentGate.instance.buyItem(productID,string.Empty);
	}

	void RewardAdComplete(bool isComplete,string message)
	{
		if(isComplete)
		{
			// The amount comes from the same rewardAd entry that fills the row label, so the
			// reward matches what was shown.
			ShopItemInfo info = GameData.instance.GetShopItemInfo("rewardAd");
			
			
			GameData.instance.AddCrystal(info.crystalN);
			PopupManager.instance.ShowMessagePopup(string.Format(LocalizationManager.instance.GetText("gotCrystal"),info.crystalN),null);
			
			// Each display is refreshed only when its instance exists.
			if(TitleUI.instance != null)
			{
				TitleUI.instance.UpdateInfo();
			}
			if(UIManager.instance != null)
			{
				UIManager.instance.UpdateInfo();
			}
		}
	}

	void RestorePayments()
	{
		PandoraPaymentGate.instance.reqMissingItems();
	}


}
