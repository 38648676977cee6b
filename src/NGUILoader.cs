/*
 * Loads one NGUI asset bundle from the decompressed bundle folder and passes it to callbacks
 * queued with SetCallBack. SetResName must be called before Start runs, because Start builds the
 * file path from it.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;


public class NGUILoader : RefCountFileLoader
{
	string m_resName;
	
	private OnGUILoaded fnOnGUILoaded;
	public delegate void OnGUILoaded(AssetBundle ab);
	
	public void SetCallBack(OnGUILoaded callback)
	{
		// Before the bundle exists, callbacks are chained together; after it exists, each new
		// callback runs at once.
		if(m_assetBundle == null){
			fnOnGUILoaded += callback;
		}else if(callback != null){
			callback(m_assetBundle);
		}
	}
	
	public IEnumerator Start()
	{
		// For example, resName "Shop" gives
		// NGUI_BUNDLES_DECOMPRESS_PATH/Shop/Shop.ASSETBUNDLE_SUFFIX.
		String path = String.Format("{0}/{1}/{2}.{3}", GameUtils.NGUI_BUNDLES_DECOMPRESS_PATH, m_resName , m_resName, GameUtils.ASSETBUNDLE_SUFFIX);

		if(File.Exists(path))
		{
			m_assetBundle = AssetBundle.CreateFromFile(path);
			if(null != m_assetBundle)
			{
				// Waits one frame before firing the callbacks. If the file is missing or cannot be
				// opened, the callbacks are never called.
				yield return null;
				BundleIsLoaded(m_assetBundle);
			}
			else
			{
				HNDebug.LogError(String.Format("Create {0} failed", path));
			}
		}
		else
		{
			HNDebug.LogError(String.Format("Load {0} failed, not exists", path));
		}
	}

	public override void Update(){}

	public void SetResName(string resName){
		m_resName = resName;
		relativePath = "NGUI/" + resName;
	}
		
	private void BundleIsLoaded(AssetBundle bundle)
	{
		if(fnOnGUILoaded != null)
		{
			fnOnGUILoaded(m_assetBundle);
			// Cleared after firing, so each queued callback runs only once.
			fnOnGUILoaded = null;
		}
	}

	public UnityEngine.Object GetNGUIPrefabObject(string name)
	{
		if(m_assetBundle == null)
			return null;

		UnityEngine.Object r = m_assetBundle.Load(name, typeof(GameObject));
		if(r == null)
			Debug.LogError("[GetNGUIPrefabObject null] " + name);
		return r;
	}
}
