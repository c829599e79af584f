using UnityEngine;
using System.Collections.Generic;

// The part of the asset bundle manager that the load operations use: the manifest and the loaded bundles.
public class AssetBundleManager
{
	public static AssetBundleManifest AssetBundleManifestObject;
	public static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();

	public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
	{
		error = null;
		LoadedAssetBundle bundle;
		m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
		return bundle;
	}
}

public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
{
	string m_AssetBundleName;
	string m_AssetName;
	System.Type m_Type;
	protected AssetBundleRequest m_Request = null;

	public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type)
	{
		m_AssetBundleName = bundleName;
		m_AssetName = assetName;
		m_Type = type;
	}

	public override T GetAsset<T>()
	{
		return IsDone() ? m_Request.asset as T : null;
	}

	// Asks for the asset once its bundle is loaded; true while it waits for the bundle.
	public override bool Update()
	{
		if (m_Request != null)
			return false;
		string error;
		LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out error);
		if (bundle == null)
			return true;
		m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
		return false;
	}

	public override bool IsDone()
	{
		return m_Request != null && m_Request.isDone;
	}
}
