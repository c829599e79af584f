/*
 * One shop row. SetItemInfo fills the labels from a ShopItemInfo, and a click passes the row's
 * productID to onClickHandler.
 */
using UnityEngine;


public class ShopItem : MonoBehaviour 
{
	public UILabel crystalLabel;
	public UILabel buyBtnLabel;
	public UISimpleBtn buyBtn;
	public string productID = string.Empty;

	public System.Action<string> onClickHandler = null;

	void Start()
	{
		buyBtn.clickHandler = OnClick;
	}

	public void SetItemInfo(ShopItemInfo info)
	{
		productID = info.productID;
		// n0 adds group separators and no decimals, e.g. 1500 gives x1,500 under an English
		// culture.
		crystalLabel.text = string.Format("x{0:n0}",info.crystalN);
		buyBtnLabel.text = info.btnLabel;

		// Only the rewardAd row has its button shown or hidden by ad availability; other rows keep
		// whatever visibility they had.
		if(info.productID == "rewardAd")
		{
			if(AdManager.instance.CheckUnityAdAble())
			{
				buyBtn.Show();
			}else
			{
				buyBtn.Hide();
			}
		}
	}

	void OnClick()
	{
		if(onClickHandler != null)
			onClickHandler(productID);
	}
}
