/*
 * Holds a download's byte count, total size and progress fraction.
 */
using UnityEngine;

public class BundleDownloadInfo {

	public int totalSize;
	public int downloaded;
	public float progress;	

	public BundleDownloadInfo(int _bytesDownloaded, int _size , float _progress){
		totalSize = _size;
		downloaded = _bytesDownloaded;
		progress = _progress;
	}
}
