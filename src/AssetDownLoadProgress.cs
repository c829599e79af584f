/*
 * Component holding a download progress bar, a byte-count label and a bundle request list.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetDownLoadProgress : MonoBehaviour {

    public UIProgressBar progress;
    public UILabel downloadBytes;
    List<BundleInfo> requestList;

    public void UpdateDownloadInfo(float progress)
    {

    }
}
