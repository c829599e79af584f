/*
 * Defines a reference-counted wrapper for loaded asset bundles and a family of load operations
 * that can be yielded from a coroutine, because MoveNext keeps returning true until IsDone reports
 * completion. The simulation variants are done at once: one has nothing to load, and the other
 * hands back an object given at construction. The manifest operation drives the full asset load
 * through its base Update. Once the request has finished, it publishes the result as
 * AssetBundleManager.AssetBundleManifestObject and returns false to stop further updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Loaded assetBundle contains the references count which can be used to
//       unload dependent assetBundles automatically.
public class LoadedAssetBundle
{
	public AssetBundle m_AssetBundle;
	public int m_ReferencedCount;
	
	public LoadedAssetBundle(AssetBundle assetBundle)
	{
		m_AssetBundle = assetBundle;
		// A new wrapper starts at one reference, which stands for the load that created it.
		m_ReferencedCount = 1;
	}
}



//------------------------------------LOADING OPERATIONS-------------------------------------

public abstract class AssetBundleLoadOperation : IEnumerator
{
	public object Current { get { return null; } }
	/// <summary>
	/// A coroutine that yields this operation is resumed each frame until IsDone returns true.
	/// </summary>
	public bool MoveNext() { return !IsDone(); }
	public void Reset() {}
	
	abstract public bool Update();
	abstract public bool IsDone();
}

public class AssetBundleLoadLevelSimulationOperation : AssetBundleLoadOperation
{
	public AssetBundleLoadLevelSimulationOperation()
	{
		
	}
	
	public override bool Update()
	{
		return false;
	}
	
	public override bool IsDone()
	{
		return true;
	}
}

public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
{
	public abstract T GetAsset<T>() where T : UnityEngine.Object;
}

public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
{
	Object m_SimulatedObject;
	
	public AssetBundleLoadAssetOperationSimulation (Object simulatedObject)
	{
		m_SimulatedObject = simulatedObject;
	}

	public override T GetAsset<T>()
	{
		// The as cast yields null when the stored object is not of type T, instead of throwing.
		return m_SimulatedObject as T;
	}

	public override bool Update()
	{
		return false;
	}

	public override bool IsDone()
	{
		return true;
	}
}

public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
{
	public AssetBundleLoadManifestOperation (string bundleName, string assetName, System.Type type)
		: base(bundleName, assetName, type)
	{

	}
	
	public override bool Update ()
	{
		base.Update();

		// Until the request exists and reports finished, true is returned so the caller keeps
		// updating; the manifest is published exactly once, on the finishing call.
		if (m_Request != null && m_Request.isDone)
		{
			AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
			return false;
		}
		else
			return true;
	}
}
