/*
 * Downloads asset bundles one at a time from a queue and keeps the loaded bundles in a dictionary
 * keyed by name with a .unity3d suffix. DownloadBundle or AddRequest appends to requestList.
 * NextRequest starts a coroutine for the entry at currentIdx unless isDownLoading is set. Each
 * finished download advances currentIdx and calls NextRequest again. Once the index passes the
 * end, the queue is emptied, progress is reported as (0, 0, -1) and allCompleteHandler fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BundleDownLoadManager : MonoBehaviour {
	//Bundle 파일 서버 경로

	public string serverURL ="http://203.0.113.10:8000/00_beatcircle/assetbundle/";  
	//PC와 각 플랫폼마다의 서버 경로 차이를 방지하기 위해 플렛폼별로 폴더를 관리
	
	private string platformfolder=string.Empty; 
	private WWW bundleDownloader;

	private List<BundleInfo> requestList;
	private Dictionary<string, AssetBundle> downloadedBundleDic;
	
	
	public System.Action<float, int, int> progressHandler;
	public System.Action allCompleteHandler;
	
	private int currentIdx;
	
	public bool isDebug = true;
	bool isDownLoading;

	static BundleDownLoadManager _instance = null;
	/// <summary>
	/// The first access finds or creates the component and runs init. A second instance placed in a
	/// scene destroys itself in Start.
	/// </summary>
	public static BundleDownLoadManager instance{
		get{
			if(_instance == null){
				_instance = GameObject.FindObjectOfType<BundleDownLoadManager>();

				if(_instance == null){	
					_instance = new GameObject().AddComponent<BundleDownLoadManager>();
					_instance.gameObject.name = "BundleDownLoader";	
				}
				_instance.init();
			}
			return _instance;
		}
	}

	void Start(){
		if(Application.isPlaying && _instance != null && _instance!= this){
			
			DestroyImmediate(this.gameObject, true);
		}
	}
	
	public void init(){
		downloadedBundleDic= new Dictionary<string, AssetBundle>();
		isDownLoading=false;
		currentIdx =0;
		requestList=new List<BundleInfo>();
		
		// Every platform uses the same folder.
		platformfolder="Android/";

		DontDestroyOnLoad(this);
	}
	
	
	public void ClearCache(){
		foreach( AssetBundle ab in downloadedBundleDic.Values){
			// Unload(true) also destroys objects already loaded from each bundle.
			ab.Unload(true);
		}
		downloadedBundleDic.Clear();
	}


	public void DownloadBundle(BundleInfo info){
		string bundleName = info.URL.EndsWith(".unity3d") ? info.URL : info.URL +".unity3d";

		MyLog("downloadBundle " + bundleName);

		// A cache hit calls the callback at once with the suffixed name and queues nothing.
		if (downloadedBundleDic.ContainsKey(bundleName))
		{
			//如果该Bundle已经下载完毕，再次进行下载没有任何效果
			AssetBundle bundle = downloadedBundleDic[bundleName];
			if(bundle != null) {
				if(info.completeCallback != null){
					info.completeCallback(bundleName, bundle);
				}
			
				
				MyLog("Contain Bundle " +bundleName);
				return ;
			}
		}

		AddRequest(info);
		// If a download is already running, NextRequest returns, and the finishing coroutine picks
		// up this entry later.
		NextRequest();
	}

	public void AddRequest(BundleInfo info){
		requestList.Add(info);
	}

	/// <summary>
	/// Starts a queue filled with AddRequest, which does not start anything by itself.
	/// </summary>
	public void Run(){
		NextRequest();
	}
	
	void NextRequest(){
		if(isDownLoading){
			return;
		}
		MyLog("nextRequest ");
		MyLog("requestList.Count " + requestList.Count);
		MyLog("currentIdx " + currentIdx);
		if(requestList.Count <= currentIdx){
			requestList.Clear();
			
			if(progressHandler != null){
				progressHandler(0, 0,-1);
			}
			if(allCompleteHandler != null){
				allCompleteHandler();
			}
			currentIdx = 0;
			
			return;
		}
		
		BundleInfo info = requestList[currentIdx];
		
		StartCoroutine(_Request(info));
	}
	
	
	IEnumerator _Request(BundleInfo info){
		
		if(isDownLoading){
			yield break;
		}

		isDownLoading = true;
		
		string bundleName = info.URL;
		if(!bundleName.EndsWith(".unity3d")){
			bundleName += ".unity3d";
		}

		MyLog(serverURL+platformfolder+bundleName);


		// The version number selects the cached copy, so a different version forces a new
		// download.
		bundleDownloader = WWW.LoadFromCacheOrDownload(serverURL+platformfolder+bundleName,info.version);
		MyLog(bundleDownloader.progress);
		while (!bundleDownloader.isDone && bundleDownloader.error == null)
		{
			if(progressHandler != null){
				progressHandler(bundleDownloader.progress, currentIdx,requestList.Count);
			}

			if(info.progressCallback != null){
				info.progressCallback(info.URL , bundleDownloader.progress);
			}
			// Progress is reported every 0.3 s as (fraction, currentIdx, queue length).
			yield return new WaitForSeconds(0.3f);
		}
		
		
		if(bundleDownloader.error !=null){
			Debug.LogError(bundleDownloader.error);
		}
		
		
		if(bundleDownloader.isDone){
			
			MyLog("bundleDownloader is done "+info.URL);
			AssetBundle bundle = bundleDownloader.assetBundle;
			
			//如果已经存在该Bundle时将添加一个警告日志
			if (downloadedBundleDic.ContainsKey(bundleName)) {
				MyLog("already exeist bundle Key " +info.URL);
			}
			
			else if(bundle != null){
				MyLog("add bundle Key "+info.URL);
				downloadedBundleDic.Add(bundleName, bundle);
			}
			
			if(info.completeCallback != null){
				// This path passes info.URL without the suffix, unlike the cache-hit path.
				info.completeCallback(info.URL, bundle);
			}

			
			// The flag is cleared before NextRequest, or the next request would return at once.
			isDownLoading=false; 
			currentIdx++;
			bundleDownloader.Dispose();
			NextRequest();
		}
	}

	void MyLog(object message){
		if(!isDebug)return;

		Debug.Log(message);
	}
}

[System.Serializable]
public class BundleInfo{

	public string URL;
	public int version;

	public BundleInfo(){
		
	}
	
	/// <summary>
	/// The completion callback can be given here or later through setCallback.
	/// </summary>
	public BundleInfo(string url, int ver, System.Action<string ,AssetBundle> callback = null){
		URL = url;
		version = ver;
		_completeCallback = callback;
	}

	// Get -----------------
	System.Action<string ,float> _progressCallback;
	public System.Action<string ,float> progressCallback{
		get{
			return _progressCallback;
		}
	}

	public void setProgressCallback(System.Action<string ,float> callback){
		_progressCallback = callback;
	}

	//----------------------

	System.Action<string ,AssetBundle> _completeCallback;
	public System.Action<string ,AssetBundle> completeCallback{
		get{
			return _completeCallback;
		}
	}	

	public void setCallback(System.Action<string ,AssetBundle> callback){
		_completeCallback = callback;
	}

}
