/*
 * Runs a play session: Start wires the touch, button and BmsPlayer callbacks, fills the pools,
 * then loads chart data and starts play when loading completes. Damage is handled per game mode,
 * and CLASSIC restarts from the last checkpoint node until its lives run out. Node progress,
 * checkpoint and retry count are state shared by GameStart, GameOver and OnClear.
 */
using System;
using String = System.String;
using UnityEngine;
using System.Security.Cryptography;

public class GameManager : MonoBehaviour
{

	public enum GAME_MODE
	{
		NOMAL,		//무한
		CLASSIC,	//기회 10회
		HARDCODE,	//1회실패시 게임오버
		FREEPLAY,	//라이프 무한
	}
	/// <summary>
	/// Counts retries since the last non-retry start; a count of zero at clear means a perfect
	/// clear.
	/// </summary>
	private int retryCount = 0;

	public BmsPlayer bms_Player;
	public CharAroundRotation myChar;
	public UISimpleBtn touchArea;
	public GameObject buttonGroup;
	public UISimpleBtn innerBtn;
	public UISimpleBtn outBtn;
	public int classicMaxLifeCount = 10;
	int classicLife = 10;
	public bool isAutoMode = true;
	public HPGauge hpgauge;
	public int startNode = 0;
	/// <summary>
	/// Latest node index reported by BmsPlayer, copied into startNode when a checkpoint is touched.
	/// </summary>
	int currentNode;

	
	// Use this for initialization
	void Awake(){
		_instance = this;
	}
	void Start ()
	{
		touchArea.pressHandler = OnTouch;
		bms_Player.OnChangeNodeIndex = OnChangeNodeIndex;
		bms_Player.OnBeat = OnBeat;
		bms_Player.OnChannelEvent = OnChannelEvent;
		bms_Player.OnClear = OnClear;
		innerBtn.pressHandler = MoveInner;
		outBtn.pressHandler = MoveOutter;
		ShowBtnMode ();
		// Pools are filled before any play begins, because their lists are created only in Init.
		SpikePool.instance.Init();
		CoinPool.instance.Init();
		ItemPool.instance.Init();
		bms_Player.selectedSongInfo = GameData.instance.selectedSong;
		UIManager.instance.ShowSongInfo(GameData.instance.selectedSong.songName, GameData.instance.selectedSong.artist);
		GameInit ();
		LoadData ();
	}

	void OnTouch(bool isPress){
		if (isPress) {
			myChar.SwitchingPosition ();
		}
	}

	public void GameInit(){
		startNode = 0;
	}
	public void LoadData(){
		bms_Player.OnLoadDataComplete = _OnLoadDataComplete;
		bms_Player.LoadData ();
	}
	void _OnLoadDataComplete(){
		GameStart ();
	}

	public void ResetLifeCount(){
		if (GameData.instance.isProLicense) {
			// With a pro license lives triple, e.g. 10 becomes 30.
			classicLife = classicMaxLifeCount*3;
		}else{
			classicLife = classicMaxLifeCount;
		}
	}

	public void GameStart(bool isRetry=false){
		if (!isRetry) {
			retryCount = 0;
			ResetLifeCount();
		}else{
			retryCount++;
			// Past 100 retries, every further retry reports the achievement again.
			if (retryCount>100) {
				// reach 100 retry
				Social.ReportProgress("ACHIEVEMENT_RETRYMAN_ID", 100.0f, (bool success) => {
					Debug.Log("achievement_retryman    "+success);
				});
			}
		}
		// Retries resume from startNode, which holds the last checkpoint node, or 0 after
		// GameInit.
		bms_Player.PlayBMS (startNode, isRetry);
		UIManager.instance.SetOrgSize (0);
		hpgauge.Init(80);
	}
	public void GamePause(){
		bms_Player.PauseBMS ();
	}
	public void GameUnpause(){
		bms_Player.UnpauseBMS ();
	}
	public void SetCheckPoint(){
		startNode = currentNode;
	}

	public void GameOver(){
		bms_Player.StopBMS ();
		
		if (GameData.instance.gameMode == GAME_MODE.CLASSIC) {
			// A negative song level uses up no life, so such songs retry without limit.
			if (GameData.instance.selectedSong.level >= 0) {
				classicLife--;
			}
			
			Debug.Log("classicLife  "+classicLife);
			if (classicLife>0) {
				GameStart (true);
				return;
			}


		}
		// Reached directly in NOMAL and HARDCODE, and in CLASSIC once classicLife reaches 0.
		ShowGameOver ();
	}

	public void SetItemEffect(int index, int nodeIndex){
		bms_Player.orbit.ChangeSpikeToCoin (index, nodeIndex);
	}

	void ShowGameOver(){
		UIManager.instance.ShowGameOver ();
	}

	public void ShowBtnMode(){
		buttonGroup.SetActive (GameData.instance.isButtonMode);

	}

	/// <summary>
	/// Button mode sets the side directly, skipping the playing check that SwitchingPosition makes.
	/// </summary>
	void MoveInner(bool isPress){
		myChar.SetPosition (false);
	}
	void MoveOutter(bool isPress){
		myChar.SetPosition (true);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnBeat(bool isBeat){
		UIManager.instance.ShowBeat ();
	}
	void OnChangeNodeIndex(int idx){
		currentNode = idx;
		// Each node reached adds 2 HP.
		UIManager.instance.AddHP (2);
	}
	void OnChannelEvent(int key, string data){
		// Channel 0x13 carries camera effect codes and 0x0f carries background and tutorial codes;
		// other keys are ignored.
		if (key==0x13) {
			UIManager.instance.EffectEvent (data);
		}else if (key == 0x0f) {
			UIManager.instance.SetBGEffect(data);
		}
	}
	void OnClear(){
		if (GameData.instance.selectedSong.index == 0) {
			GameData.instance.isCompleteTutorial = true;
			// Tutorial clear
			Social.ReportProgress("ACHIEVEMENT_CLEAR_TUTORIAL_ID", 100.0f, success => {
				Debug.Log("achievement_clear_tutorial    "+success);
			});
		}
		// The second argument is true only when the song was cleared without any retry.
		GameData.instance.ClearGame(GameData.instance.selectedSong.index, retryCount==0 );
		if (retryCount==0) {
			UIManager.instance.ShowPerfectClear();
		}else{
			UIManager.instance.ShowGameClear();
		}
	}


	public void SetDemage(int dem=10){
		// FREEPLAY takes no damage; NOMAL lowers HP by dem, while CLASSIC and HARDCODE end the run
		// on any hit, whatever dem is.
		if (GameData.instance.gameMode == GAME_MODE.FREEPLAY) {
			return;
		}
		if (GameData.instance.gameMode == GAME_MODE.NOMAL) {
			UIManager.instance.SetDemage(dem);
		}else if (GameData.instance.gameMode == GAME_MODE.CLASSIC || GameData.instance.gameMode == GAME_MODE.HARDCODE ) {
			GameOver();
		}
	}
	
	private static GameManager _instance = null;
	public static GameManager instance 
	{
		get { 
			return _instance;
		}
	}

}
