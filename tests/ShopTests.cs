/*
 * Checks the shop screen and how payment answers are handled. The first test drives the host with
 * clicks and reads its Host.Show text. The second passes a successful purchase straight to
 * GameData.OnPurchaseItem. In both, crystals stay at 10.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	static string Text(string key) { return LocalizationManager.instance.GetText(key); }

	static string Message { get { return Play.Find<MessagePopup>().messageLabel.text; } }

	[Fact]
	public void ShopListsSixItemsAndBuyingOrRestoringAnswersUnpaid()
	{
		Play.Start(true, 10);
		Play.Do("wait 3", "click shopBtn", "wait 1");
		string shown = Host.Show();
		// Six crystal counts but five prices: item0 has no buy button, so the prices belong to
		// items 1 to 5.
		string[] counts = { "x4", "x100", "x210", "x330", "x600", "x1,400" };
		string[] prices = { "USD0.99", "USD1.99", "USD2.99", "USD4.99", "USD9.99" };
		for (int i = 0; i < 6; i++)
			Assert.Contains("item" + i + "/crystalLabel: \"" + counts[i] + "\"", shown);
		foreach (string price in prices)
			Assert.Contains("buyBtn/buyBtnLabel: \"" + price + "\"", shown);
		Assert.Null(Host.Find("item0/buyBtn"));
		Assert.NotNull(Host.Find("item5/buyBtn"));

		Play.Do("click item1/buyBtn", "wait 1");
		// With no payment made, buying gives the localized CancelPayment text, and so does
		// restoring.
		Assert.Contains("messagePopup/messageLabel: \"" + Text("CancelPayment") + "\"", Host.Show());
		Play.Do("click messagePopup/okBtn", "wait 1");
		Assert.Null(Host.Find("messagePopup"));
		Play.Do("click restoreBtn", "wait 1");
		Assert.Contains("messagePopup/messageLabel: \"" + Text("CancelPayment") + "\"", Host.Show());
		Assert.Equal(10, GameData.instance.crystal);
		Assert.Contains("crystalDisplayer/label: \" x 10\"", Host.Show());
		Assert.Equal(0, Player.errors);
	}

	[Fact]
	public void PaidAnswerIsHeldBackByTheReceiptCheck()
	{
		Play.Start(true, 10);
		Play.Do("wait 3");
		// Each product id, a crystal pack and a license, gets the ERR_PURCHASE text filled with
		// the id and order id. No crystals, license flag or saved license follows.
		foreach (string id in new[] { "bc_crystal_100", "bc_pro_license" })
		{
			GameData.instance.OnPurchaseItem(new PaymentHandlerInfo
			{
				isSuccess = true,
				request = PandoraPaymentGate.PAYMENT_REQUEST.REQ_BUY_ITEM,
				payments = new[] { new PaymentInfo { productId = id, orderId = "GPA.1234" } }
			});
			Assert.Equal(string.Format(Text("ERR_PURCHASE"), id, "GPA.1234"), Message);
			Assert.NotNull(Host.Find("messagePopup"));
			Assert.Equal(10, GameData.instance.crystal);
			Assert.False(GameData.instance.isProLicense);
		}
		Assert.DoesNotContain("\"isProLicense\":true", PlayerPrefs.GetString("gameData"));
		Assert.Equal(0, Player.errors);
	}
}
