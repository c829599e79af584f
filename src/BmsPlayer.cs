/*
 * Plays a parsed BMS chart against its music and keeps a smoothed play clock in step with the
 * audio. Loading parses the chart and clip, then wires the chart's node, beat, note and completion
 * callbacks back into this component, which forwards them through its public actions. PlayBMS
 * seeks the audio to a node and prepares the orbit. Update then eases playTime toward the audio
 * position, hands it to bmsData and rotates the character. isStarted gates Update and is toggled
 * by start, stop, pause and unpause.
 */
using UnityEngine;
using System;

public class BmsPlayer : MonoBehaviour {


	public CharAroundRotation myChar;
	public OrbitSpikeCreator orbit;

	public HPGauge hpgauge;
	
	public BMSData bmsData;

	public AudioClip bgm;
	public AudioSource audioSource;

	public SongInfo selectedSongInfo;

	public System.Action OnLoadDataComplete;


	public float playTime = 0;
	bool isStarted = false;
	void Start(){
	}

	/// <summary>
	/// While the first node is pending this returns the seek position. Otherwise it returns audio
	/// time plus chart and user sync, floored at zero, e.g. 10.0 + (-0.05) + 0.02 = 9.97.
	/// </summary>
	public float getBGMPlayTime(){
		if(isFirstNode){
			return playTime;
		}
		if(!audioSource.isPlaying){
			return 0;
		}
		return Mathf.Max(audioSource.time + bmsData.SYNC + GameData.instance.userSync,0);
	}

	public void LoadData(){

		if( selectedSongInfo == null) return;

		Debug.Log("LoadData " + selectedSongInfo.audioPath);

		LoadLocalData( selectedSongInfo);

	}

	public void LoadLocalData(SongInfo info){
		Debug.Log("----------->  LoadLocalData");
		bmsData =BMS_ParserManager.instance.parsing( Resources.Load<TextAsset>(selectedSongInfo.bmsPath).text );
		bgm = Resources.Load<AudioClip>(selectedSongInfo.audioPath);

		// These handlers let bmsData call back into this player, and OnLoadDataComplete runs only
		// after they are set.
		bmsData.nodeHandler = _OnChangeNodeIndex;
		bmsData.beatHandler = _OnBeat;
		bmsData.noteEventHandler = _OnNoteEvent;
		bmsData.completeHandler = _OnComplete;

		if(OnLoadDataComplete != null){
			OnLoadDataComplete();
		}
	}

	/// <summary>
	/// The parser reads the chart from bmsString here, and the (string, AssetBundle) signature
	/// matches a bundle completion callback.
	/// </summary>
	void OnCompleteBundleLoad(string packageName, AssetBundle bundle){

		Debug.Log( selectedSongInfo.bmsPath);

		BMS_ParserManager.instance.bmsString = bundle.LoadAsset<TextAsset>(selectedSongInfo.bmsPath);
		bgm = bundle.LoadAsset<AudioClip>(selectedSongInfo.audioPath);

		bmsData = BMS_ParserManager.instance.parsing();

		bmsData.nodeHandler = _OnChangeNodeIndex;
		bmsData.beatHandler = _OnBeat;
		bmsData.noteEventHandler = _OnNoteEvent;
		bmsData.completeHandler = _OnComplete;

		if(OnLoadDataComplete != null){
			OnLoadDataComplete();
		}
	}

	public bool isLoadedBGM(){ 
		if(bgm == null) return false;
		return bgm.loadState == AudioDataLoadState.Loaded;
	}

	public float totalTime{
		get{
			// Start time of node index totalNode, one past the last node.
			return bmsData.GetNodeStartTimeByIndex(bmsData.totalNode);
		}
	}

	public void PlayBMS(int nodeIndex = 0, bool isRetry = false){

		// A second start is ignored until StopBMS or PauseBMS clears isStarted.
		if(isStarted) return;

		isFirstNode = true;

		bmsData.init();
		myChar.PlayerInit();
		myChar.PlayStart();
		audioSource.clip = bgm;
		// Odd indices round down to the even node before them, e.g. 5 gives 4. That node's start
		// is passed to SetPlayTime on the first frame.
		int startIndex = nodeIndex % 2 == 0 ? nodeIndex : nodeIndex-1;
		zerotime = bmsData.GetNodeStartTimeByIndex(startIndex);
		playTime = bmsData.GetNodeStartTimeByIndex(nodeIndex);
		audioSource.time = playTime;
		audioSource.Play();


		orbit.SetBMS(bmsData);
		orbit.SetNodeIndex(nodeIndex, isRetry);
		orbit.SetNodeIndex(nodeIndex+1, false);
		isStarted = true;
	}

	public void StopBMS(){
		isStarted = false;
		audioSource.Stop();
		myChar.Stop();
	}

	public void PauseBMS(){
		isStarted = false;
		audioSource.Pause();
		myChar.Stop();
	}

	public void UnpauseBMS(){
		isStarted = true;
		audioSource.UnPause();
		myChar.PlayStart();
	}

	public System.Action<int> OnChangeNodeIndex;
	public System.Action<bool> OnBeat;
	public System.Action<int,string> OnChannelEvent;
	public System.Action OnClear;

	bool isFirstNode = true;
	void Update(){
		if(!isStarted) return;


		float sysTime = getBGMPlayTime();


		// BPM over 60 times 45, so 120 BPM gives 90 per unit of chart delta time.
		float rotValue = bmsData.BPM /60f * 45f;

		if(isFirstNode){
			Debug.Log(bmsData.BPM);
			Debug.Log(sysTime);
		}

		if(playTime<=0){
			playTime = sysTime;
			isFirstNode = false;
		}else{
			// A clock ahead of the audio by more than 10 ms runs at 0.85 speed, and one behind
			// runs at 1.15. For example, 5.02 against 5.00 slows down. A stopped source counts as
			// in sync.
			float diffTime = playTime-sysTime;

			if(!audioSource.isPlaying){
				diffTime = 0;
			}



			if(isFirstNode){
				bmsData.SetPlayTime(zerotime);
				// On the first frame, a gap over 10 ms snaps the clock to the audio instead of
				// easing it.
				if(diffTime > 0.01f){
					playTime =sysTime;

				}else if(diffTime<-0.01f){
					playTime =sysTime;

				}else{
					playTime += Time.deltaTime;	
				}
				isFirstNode = false;
			}else{

				if(diffTime > 0.01f){
					playTime += Time.deltaTime * 0.85f;	
				}else if(diffTime<-0.01f){
					playTime += Time.deltaTime * 1.15f;	
				}else{
					playTime += Time.deltaTime;	
				}
			}

		}



		bmsData.playTime = playTime;

		myChar.Rotate(bmsData.deltaTime*rotValue);

	}
	float zerotime = 0;
	void _OnChangeNodeIndex(int nodeIdx){

		isFirstNode = false;
		// Keeps the orbit prepared one node ahead of the node just reached.
		orbit.SetNodeIndex(nodeIdx+1);
		if(OnChangeNodeIndex!=null){
			OnChangeNodeIndex(nodeIdx);
		}
	}

	void _OnBeat(bool isBeat_0){
		if(OnBeat!=null){
			OnBeat(isBeat_0);
		}
	}

	void _OnNoteEvent(NoteEventData eventData){

		if(OnChannelEvent!=null){
			OnChannelEvent(eventData.key, eventData.value);
		}

		if(eventData.key == 0x11){
			// Key 0x11 carries a spike layer number for the event's node, and int.Parse throws on
			// a non-numeric value.
			int layer = int.Parse( eventData.value);
			Debug.Log("ChangeLayer : " +layer +"     " + eventData.nodeIndex);
			orbit.SetSpikeNodeLayer(eventData.nodeIndex, layer);
		}

	}

	void _OnComplete(){
		Debug.Log("Compleate");
		StopBMS();
		orbit.ClearOrbit();

		if(OnClear != null){
			OnClear();
		}
	}
}
