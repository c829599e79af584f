/*
 * Drives BundleDownLoadManager through a lazily created singleton. LoadAllPackage installs its own
 * handlers, queues each bundle and forwards progress and completion to its own subscribers.
 */
using UnityEngine;
using System.Collections.Generic;

public class BundleManager{

	static BundleManager _instance = null;
	public static BundleManager instance{
		get{
			if(_instance == null){
				_instance = new BundleManager();
				_instance.Init();
			}

			return _instance;
		}
	}

	private void Init(){
		Debug.Log("BundleManager");

	}

	private List<BundleInfo>packageList;

	public System.Action<float, int, int> progressHandler;
	public System.Action allCompleteHandler;

	public void LoadAllPackage(List<BundleInfo> list){

		BundleDownLoadManager.instance.allCompleteHandler = AllBundleComplete;
		BundleDownLoadManager.instance.progressHandler = UpdateDownloadInfo;

		packageList = list;
		foreach(BundleInfo ap in packageList){
			BundleDownLoadManager.instance.DownloadBundle(ap);
		}
		// DownloadBundle already starts the first entry, so this call only matters when nothing is
		// running.
		BundleDownLoadManager.instance.Run();
	}

	/// <summary>
	/// Needs LoadAllPackage first for packageList. Each matching entry is requested again under
	/// packageName, so a stored bundle comes back from the cache.
	/// </summary>
	public void LoadPackage(string packageName,System.Action<string, AssetBundle> callback){
		foreach(BundleInfo ap in packageList){

			if(ap.URL.StartsWith(packageName) ){
				
				BundleInfo info = new BundleInfo(packageName, ap.version , callback);
				BundleDownLoadManager.instance.DownloadBundle(info);
			}
		}

	}

	void UpdateDownloadInfo(float progress, int current , int total){
		if(progressHandler != null){
			progressHandler(progress, current, total);
		}
	}

	void AllBundleComplete(){
		if(allCompleteHandler != null){
			allCompleteHandler();
		}

		// Both handlers are cleared after the batch, so a later batch needs new subscribers.
		progressHandler = null;
		allCompleteHandler = null;
	}

	public void ClearCache(){
		BundleDownLoadManager.instance.ClearCache();
	}
}
