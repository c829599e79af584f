/*
 * Holds the in-game HUD and turns chart events into visuals: beat pulses, camera zoom through
 * orthographicSize, tutorial panels, HP changes and result popups. HP reaching 0 here calls back
 * into GameManager.GameOver. Update drives the progress bar and opens the pause popup on Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIManager : MonoBehaviour {
	public TutorialManager tutorial;
	public UILabel songLabel;
	public UILabel artistLabel;
	public BmsPlayer bmsPlayer;
	public CharAroundRotation myChar;
	public HPGauge hgGauge;
	public OrbitSpikeCreator orbit;
	public Camera gameCamera;
	public BGEffect bgEffect;
	public UIProgressBar playTimeProgress;
	public UISimpleBtn pauseBtn;
	public PausePopup pausePopup;
	public ResultPopup resultPopup;


	// Use this for initialization
	void Awake(){
		_instance = this;
	}
	void Start () {
		pauseBtn.clickHandler = PauseGame;
	}
	
	void GameStart () {
		GameManager.instance.GameInit ();
		GameManager.instance.LoadData ();
	}
	void PauseGame(){
		GameManager.instance.GamePause ();
		ShowPausePanel ();
	}

	void ShowPausePanel(){
		pausePopup.Show ();
	}


	public void ShowSongInfo(string song, string artist){
		songLabel.text = string.Format("[ {0} ]",song);
		artistLabel.text = string.Format("= {0} =",artist);
	}

	public void ShowGameClear(){
		resultPopup.ShowClear ();
	}
	public void ShowPerfectClear(){
		resultPopup.ShowPerfect ();
	}
	public void ShowGameOver(){
		resultPopup.ShowGameOver ();
	}

	public void ShowBeat(){
		hgGauge.ShowBeat ();
		bgEffect.ShowBeat ();
	}
	public void AddHP(int n){
		hgGauge.hp += n;
	}
	public void SetDemage(int n){
		hgGauge.hp -= n;
		// Any hit that takes HP to 0 or below ends the run, e.g. 15 spike damage at 10 HP.
		if (hgGauge.hp<=0) {
			GameManager.instance.GameOver();
		}
	}
	public void EffectEvent(string data){
		
		// Codes 01 to 06 and 21 to 25 pulse the camera; 10 resets the zoom and 11 to 16 zoom
		// relative to the current size over 0.1 s; 50 to 65 do the same at once; unknown codes do
		// nothing.
		switch (data) {
		case "01":
			ShowBeat(1.03f);
			break;
		case "02":
			ShowBeat(1.05f);
			break;
		case "03":
			ShowBeat(1.1f);
			break;
		case "04":
			ShowBeat(1.15f);
			break;
		case "05":
			ShowBeat(.95f);
			break;
		case "06":
			ShowBeat(.9f);
			break;
		case "10":
			SetOrgSize();
			break;
		case "11":
			SetSize(.95f);
			break;
		case "12":
			SetSize(.9f);
			break;
		case "15":
			SetSize(1.05f);
			break;
		case "16":
			SetSize(1.1f);
			break;


		case "21":
			// 드럼비트때 0.01씩
			ShowBeat(1.01f);
			break;
		case "22":
			ShowBeat(1.02f);
			break;
		case "23":
			ShowBeat(1.03f);
			break;
		case "24":
			ShowBeat(1.04f);
			break;
		case "25":
			ShowBeat(1.05f);
			break;

		case "50":
			SetOrgSize( 0 );
			break;
		case "51":
			SetSize (.95f, 0);
			break;
		case "52":
			SetSize (.9f, 0);
			break;
		case "53":
			SetSize (.85f, 0);
			break;
		case "54":
			SetSize (.8f, 0);
			break;
		case "55":
			SetSize (.75f, 0);
			break;

		case "61":
			SetSize (1.05f, 0);
			break;
		case "62":
			SetSize (1.1f, 0);
			break;
		case "63":
			SetSize (1.15f, 0);
			break;
		case "64":
			SetSize (1.2f, 0);
			break;
		case "65":
			SetSize (1.25f, 0);
			break;

		}
	}

	public void ShowBeat(float scale){
		// Zooms to 1/scale and back to 1 over 0.2 s; scale 1.1 gives about 0.909, which zooms in,
		// while 0.9 gives about 1.111 and zooms out.
		DOTween.To(()=> {return gameCamera.orthographicSize;}, x=> {gameCamera.orthographicSize = x;}, 1f/scale, 0.1f);
		// The return tween starts when the first one ends and always targets 1, not the size
		// before the pulse.
		DOTween.To(()=> {return gameCamera.orthographicSize;}, x=> {gameCamera.orthographicSize = x;}, 1, 0.1f).SetDelay(0.1f);
	}
	public void SetOrgSize(float duration = 0.1f){
		// A duration of 0 or less sets the size at once instead of tweening.
		if (duration<=0) {
			gameCamera.orthographicSize = 1;
			return;
		}
		DOTween.To(()=> {return gameCamera.orthographicSize;}, x=> {gameCamera.orthographicSize = x;}, 1, duration);
	}

	public void SetSize(float scale){
		SetSize (scale, 0.1f);
	}
	public void SetSize(float scale, float duration){
		// The target is relative to the size at call time, so zooms compound: 0.9 twice from 1
		// gives about 1.111, then about 1.235.
		float nowValue = gameCamera.orthographicSize;
		DOTween.To(()=> {return gameCamera.orthographicSize;}, x=> {gameCamera.orthographicSize = x;}, 1f/scale * nowValue, duration);
	}

	public void SetBGEffect(string data){
		// Codes 02 and 03 hide the current tutorial and 11 to 15 show tutorials 0 to 4; other
		// codes are ignored.
		switch (data) {
		case "02":
			tutorial.HideTutorial(0.3f);
			break;
		case "03":
			tutorial.HideTutorial(0.1f);
			break;
		case "11":
			tutorial.ShowTutorial(0);
			break;
		case "12":
			tutorial.ShowTutorial(1);
			break;
		case "13":
			tutorial.ShowTutorial(2);
			break;
		case "14":
			tutorial.ShowTutorial(3);
			break;
		case "15":
			tutorial.ShowTutorial(4);
			break;
		}
	}

	public void UpdateInfo(){
		resultPopup.UpdateInfo ();
	}

	void Update(){
		// Progress is the played fraction, e.g. playTime 30 and totalTime 120 give 0.25.
		playTimeProgress.value = bmsPlayer.playTime / bmsPlayer.totalTime;
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape is ignored while the pause popup is open, so the game is not paused twice.
			if( pausePopup.isShow) {
				return;
			}
			PauseGame();
		}

	}

	private static UIManager _instance;
	public static UIManager instance 
	{
		get { 
			return _instance;
		}
	}

}
