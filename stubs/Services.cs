// Stand-in for Google Play Games, the Pandora store gate and AdManager: no sign-in, nothing paid, no ad ready.
using System;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder { public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration(); }
	}
}

namespace GooglePlayGames
{
	public static class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;
		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) { }
		/// <summary>
		/// Does nothing here; the real plugin makes Play Games the active Social platform.
		/// </summary>
		public static void Activate() { }
	}
}

public class PandoraGate
{
	public static readonly PandoraGate instance = new PandoraGate();
	public PandoraPaymentGate Payment => PandoraPaymentGate.instance;
	public void init() { }
}

public class PandoraPaymentGate
{
	public enum PAYMENT_STORE { GOOGLE_PLAY_STORE }
	public enum PAYMENT_REQUEST { REQ_BUY_ITEM, REQ_RESTORE_ITEM }

	public static readonly PandoraPaymentGate instance = new PandoraPaymentGate();
	public Action<PaymentHandlerInfo> onPaymentHandler;

	public void setPaymentStore(PAYMENT_STORE store) { }
	public void buyItem(string productId, string payload) => Refuse(PAYMENT_REQUEST.REQ_BUY_ITEM);
	public void reqMissingItems() => Refuse(PAYMENT_REQUEST.REQ_RESTORE_ITEM);
	void Refuse(PAYMENT_REQUEST r) => onPaymentHandler?.Invoke(new PaymentHandlerInfo { request = r, payments = new PaymentInfo[0] });
	// No licence server here: every receipt is refused.
	public bool checkLocalAuth(PaymentInfo info) => false;
	public void finishItem(PaymentInfo info) { }
}

public class PaymentHandlerInfo
{
	public bool isSuccess;
	public PandoraPaymentGate.PAYMENT_REQUEST request;
	public PaymentInfo[] payments;
}

public class PaymentInfo { public string productId, orderId; }

public class AdManager
{
	public static readonly AdManager instance = new AdManager();
	public Action<bool, string> onAdViewComplete;

	public void Init(bool isTest) { }
	public bool CheckUnityAdAble() => false;
	public void PlayUnityAd() => onAdViewComplete?.Invoke(false, "no ad");
}
