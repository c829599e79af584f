/*
 * Keeps the player's settings, song progress and crystal balance in one persistent singleton.
 * Every change goes through SaveData, which writes a JSON snapshot to PlayerPrefs under
 * "gameData". Init restores that snapshot once and then sets a default selected song.
 * OnPurchaseItem turns successful store purchases into a pro license or crystals and refreshes any
 * open UI.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class GameData : MonoBehaviour {

  

	public GameManager.GAME_MODE gameMode = GameManager.GAME_MODE.CLASSIC;
	public int crystal = 10;


	private bool isInit = false;


	public float userSync = 0.00f;

	public bool isBundleDownloadComplete = false;

	public SongInfo selectedSong;

	public bool isButtonMode;

	public bool isCompleteTutorial = false;
	public bool isProLicense = false;
	public bool isLikeFB =false;

	public List<PlayMusic> playList;


	private ShopItemInfo[] _shopItems;


	static GameData _instance = null;
	/// <summary>
	/// When a new object is created, Init runs at once. A component found in the scene runs Init in
	/// its own Start.
	/// </summary>
	public static GameData instance{
		get{
			if(_instance == null){
				_instance = GameObject.FindObjectOfType<GameData>();

				if(_instance == null)	{
					_instance = new GameObject().AddComponent<GameData>();
					_instance.gameObject.name = "GameData";
					_instance.Init();
				}
			}
			return _instance;
		}
	}

	void Awake(){
		if(_instance != null && _instance != this){

			// A second instance removes its whole object, so only the first survives scene loads.
			DestroyImmediate(this.gameObject);
		}
	}

	void Start(){
		Init();
	}

	void Init(){
		// isInit keeps repeated calls from reloading the save and resetting selectedSong.
		if(isInit) return;
		isInit= true;
		DontDestroyOnLoad(this);

		playList = new List<PlayMusic>();


		// Saved values overwrite the field defaults, so playList comes from the save when one
		// exists.
		LoadData();

		selectedSong = new SongInfo();
		selectedSong.artist = "Different Heaven";
		selectedSong.songName = "Nekozilla";
		selectedSong.audioPath = Application.dataPath +"/test.mp3";
		selectedSong.bmsPath = Application.dataPath +"/test.bms";
		selectedSong.bundlepackageName = "testmode";

	}



	public void AddPlayList(int index , bool isUnlock = false){
		if(playList ==null ) playList = new List<PlayMusic>();

		// Indices are unique, and an existing entry keeps its unlock state.
		if(!CheckContainIndex(index)){
			PlayMusic music = new PlayMusic();
			music.index = index;
			music.isUnlocked = isUnlock;

			playList.Add(music);
		}
	}

	public void TryGame(int index){
		PlayMusic music = GetPlayMusic(index);
		
		if(music == null){
			Debug.Log( string.Format("index : {0} is Null.", index));
			return;
		}

		music.playCount++;

		SaveData();

		UnityEngine.Analytics.Analytics.CustomEvent("TryGame", new Dictionary<string, object>
			{
				{ "SongIndex", index },
				{ "PlayCount", music.playCount }
			});
	}

	public void ClearGame(int index ,bool isNoMiss = false){
		PlayMusic music = GetPlayMusic(index);

		if(music == null){
			Debug.Log( string.Format("index : {0} is Null.", index));
			return;
		}

		music.isCleared = true;

		if(isNoMiss){
			music.isNomissCleared = true;
			// A no-miss clear of song index 2 also unlocks index 7.
			if(music.index == 2){
				SetUnlockPlayMusic(7);
			}

			Social.ReportProgress("ACHIEVEMENT_PERFECT_MAN_ID", 100, (bool s)=>{
				Debug.Log("achievement_perfect_man    " + s);
			});

		}

		SaveData();

		UnityEngine.Analytics.Analytics.CustomEvent("ClearGame", new Dictionary<string, object>
			{
				{ "SongIndex", index },
				{ "isNomiss", isNoMiss }
			});
	}

	public void SetUnlockPlayMusic(int index){
		PlayMusic music = GetPlayMusic(index);
		music.isUnlocked = true;

		SaveData();
	}

    /// <summary>
    /// Unknown indices count as locked, uncleared and not no-miss.
    /// </summary>
    public bool CheckIsPlayable(int index){
		PlayMusic music = GetPlayMusic(index);
		if(music == null)return false;
		return music.isUnlocked;
	}
	public bool CheckIsClear(int index){
		PlayMusic music = GetPlayMusic(index);
		if(music == null)return false;
		return music.isCleared;
	}
	public bool CheckIsNomiss(int index){
		PlayMusic music = GetPlayMusic(index);
		if(music == null)return false;
		return music.isNomissCleared;
	}

	public PlayMusic GetPlayMusic(int index){
		if(playList == null){
			return null;
		}
		foreach(PlayMusic music in playList){
			if(music.index == index){
				return music;
			}
		}
		return null;
	}

	bool CheckContainIndex(int index){
		foreach(PlayMusic music in playList){
			if(music.index == index){
				return true;
			}
		}
		return false;
	}


	public void AddCrystal(int n){
		crystal += n;
		SaveData();
	}

	public bool CheckCrystal(int n){
		return crystal >= n;
	}

	public bool UseCrystal(int n){

		// Fails without change when the balance is short. For example, 10 crystals and
		// UseCrystal(4) leaves 6.
		if(!CheckCrystal(n)) return false;

		crystal -= n;
		SaveData();
		return true;
	}

	public void SaveData(){

		SaveGameData data = new SaveGameData();
		data.isButtonMode = isButtonMode;
		data.isCompleteTutorial = isCompleteTutorial;
		data.isProLicense = isProLicense;
		data.isLikeFB = isLikeFB;
		data.userSync = userSync;
		// gameMode and selectedSong are not persisted.
		data.playList = playList;
		data.crystal = crystal;

		string str = JsonWriter.Serialize(data);
		PlayerPrefs.SetString("gameData",str );
		Debug.Log( str);
	}

	private class SaveGameData{
		public bool isCompleteTutorial;
		public bool isButtonMode;
		public bool isProLicense;
		public bool isLikeFB;
		public int crystal;
		public float userSync;
		public List<PlayMusic> playList;
	}



	public void LoadData(){	
		string str = PlayerPrefs.GetString("gameData", string.Empty);
		Debug.Log(str);
		// With no save stored, the fields keep their current values.
		if(str == string.Empty) return;
		Debug.Log("LoadData");
		SaveGameData data = JsonReader.Deserialize<SaveGameData>(str);
		isButtonMode = data.isButtonMode;
		isCompleteTutorial = data.isCompleteTutorial;
		isProLicense = data.isProLicense;
		isLikeFB = data.isLikeFB;
		userSync = data.userSync;
		playList = data.playList;
		crystal = data.crystal;
	}

	public void DeleteSave(){
		// Removes only the stored key, and in-memory values stay until the next SaveData writes
		// them back.
		PlayerPrefs.DeleteKey("gameData");
	}


	public void SetProLicense(){
		isProLicense = true;
		Social.ReportProgress("ACHIEVEMENT_YOURE_PRO_ID", 100, (bool s)=>{
			Debug.Log("achievement_youre_pro    " + s);
		});
		SaveData();
	}


	public void OnPurchaseItem(PaymentHandlerInfo payInfo){

		Debug.Log("OnPurchaseItem  \n" +payInfo.isSuccess  +"   " + payInfo.request);
		Debug.Log("isProLicense  " + isProLicense);

		if(payInfo.isSuccess){
			if(payInfo.request == PandoraPaymentGate.PAYMENT_REQUEST.REQ_BUY_ITEM || payInfo.request == PandoraPaymentGate.PAYMENT_REQUEST.REQ_RESTORE_ITEM){
				// Only the first payment in the result is handled.
				if(payInfo.payments.Length > 0){
					PaymentInfo info = payInfo.payments[0];

					Debug.Log(info.productId);
					// A payment failing the local check shows an error popup with its product and
					// order ids and changes nothing.
					if(!PandoraPaymentGate.instance.checkLocalAuth(info)){
						PopupManager.instance.ShowMessagePopup( string.Format( LocalizationManager.instance.GetText("ERR_PURCHASE"), info.productId, info.orderId), null);
						return;
					}

					Debug.Log("--------------");
					switch(info.productId){
						case "bc_pro_license":
							// An existing pro license returns early without a popup.
							if(isProLicense) return;
							SetProLicense();
							PopupManager.instance.ShowMessagePopup( LocalizationManager.instance.GetText("gotProLicense"), null);
							break;
						default:
							ShopItemInfo item = GetShopItemInfo(info.productId);
							if(item != null){
								AddCrystal(item.crystalN);
								PopupManager.instance.ShowMessagePopup( string.Format( LocalizationManager.instance.GetText("gotCrystal"), item.crystalN), null);
								// Only the crystal branch calls finishItem.
								PandoraPaymentGate.instance.finishItem(info);

								if(TitleUI.instance != null){
									TitleUI.instance.UpdateInfo();
								}
								if(UIManager.instance != null){
									UIManager.instance.UpdateInfo();
								}
							}
							
							break;
					}

				}
			}
		}else{
			PopupManager.instance.ShowMessagePopup( LocalizationManager.instance.GetText("CancelPayment"), null);
		}
	}

	public ShopItemInfo[] MakeItemInfos()
	{
		// The list is built once and cached. Entry 0 is the reward ad and is the only one without
		// isEnable set.
		if (_shopItems != null) return _shopItems;
		_shopItems = new ShopItemInfo[6];

		ShopItemInfo a0 = new ShopItemInfo( );
		a0.btnLabel = "Show Ad";
		a0.crystalN = 4;
		a0.productID = "rewardAd";
		_shopItems[0] = a0;

		ShopItemInfo a1 = new ShopItemInfo( );
		a1.btnLabel = "USD0.99";
		a1.crystalN = 100;
		a1.productID = "bc_crystal_100";
		a1.isEnable = true;
		_shopItems[1] = a1;

		ShopItemInfo a2 = new ShopItemInfo( );
		a2.btnLabel = "USD1.99";
		a2.crystalN = 210;
		a2.productID = "bc_crystal_210";
		a2.isEnable = true;
		_shopItems[2] = a2;

		ShopItemInfo a3 = new ShopItemInfo( );
		a3.btnLabel = "USD2.99";
		a3.crystalN = 330;
		a3.productID = "bc_crystal_330";
		a3.isEnable = true;
		_shopItems[3] = a3;

		ShopItemInfo a4 = new ShopItemInfo( );
		a4.btnLabel = "USD4.99";
		a4.crystalN = 600;
		a4.productID = "bc_crystal_600";
		a4.isEnable = true;
		_shopItems[4] = a4;


		ShopItemInfo a5 = new ShopItemInfo( );
		a5.btnLabel = "USD9.99";
		a5.crystalN = 1400;
		a5.productID = "bc_crystal_1400";
		a5.isEnable = true;
		_shopItems[5] = a5;


		return _shopItems;
	}

	public ShopItemInfo GetShopItemInfo(string productID){
		// Searches the cached array, so MakeItemInfos must have built it first. Unknown ids return
		// null.
		foreach(ShopItemInfo info in _shopItems){
			if(info.productID == productID){
				return info;
			}
		}
		return null;
	}
}
