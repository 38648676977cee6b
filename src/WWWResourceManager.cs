using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads the interface prefabs (from a GUI asset bundle when its unpacked file is there,
/// otherwise from Resources) and the duel items and weapon textures, which it keeps until they
/// are unloaded by their suffix. A GUI bundle stays loaded until UnloadUI has been called once
/// for each load that counted. Callbacks run in the next frame, as a finished load would.
/// </summary>
public class WWWResourceManager : MonoBehaviour
{
	public enum TextureType
	{
		WEAPON_MAIN,
		_3D,
		_Bullet_3D,
		WeaponItem3DTexture
	}

	public delegate void OnDuelItemInStoreLoaded(GameObject prefab);

	public static readonly string DuelItemSubfix = "@duelitem";
	public static readonly string DuleItemInstoreSubfix = "@duelitem_store";
	public static readonly string BulletTextureSubfix = "@bullettexture";
	private static readonly string WeaponTextureSubfix = "@weapontexture";

	private static WWWResourceManager instance;

	private readonly Dictionary<string, RefCountFileLoader> guiLoaders = new Dictionary<string, RefCountFileLoader>();
	private readonly Dictionary<string, UnityEngine.Object> resources = new Dictionary<string, UnityEngine.Object>();
	private readonly List<Action> pendingCallbacks = new List<Action>();

	public static WWWResourceManager Instance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("WWWResourceManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<WWWResourceManager>();
		}
		return instance;
	}

	void Update()
	{
		Action[] callbacks = pendingCallbacks.ToArray();
		pendingCallbacks.Clear();
		foreach (Action callback in callbacks)
		{
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	#region GUI bundles
	public bool HasGuiAssetBundle(string name)
	{
		return guiLoaders.ContainsKey(name);
	}

	/// <summary>
	/// Counts one load when the bundle is not loaded yet; a loaded bundle is handed over as it is.
	/// </summary>
	public void LoadNGUIResources(string name, NGUILoader.OnGUILoaded callback)
	{
		RefCountFileLoader loader;
		if (!guiLoaders.TryGetValue(name, out loader))
		{
			loader = CreateGUILoader(name);
			loader.AddRef();
		}
		HandOver(loader, callback);
	}

	/// <summary>
	/// Always counts one load, so the bundle outlives an UnloadUI made by its first user.
	/// </summary>
	public void LoadNGUIResourcesWithRef(string name, NGUILoader.OnGUILoaded callback)
	{
		RefCountFileLoader loader;
		if (!guiLoaders.TryGetValue(name, out loader))
		{
			loader = CreateGUILoader(name);
		}
		loader.AddRef();
		HandOver(loader, callback);
	}

	public void UnloadUI(string name)
	{
		RefCountFileLoader loader;
		if (!guiLoaders.TryGetValue(name, out loader))
		{
			return;
		}
		loader.DelRef();
		if (loader.GetRef() <= 0)
		{
			guiLoaders.Remove(name);
			loader.DestroyLoader();
		}
	}

	public GameObject GetNGUIPrefab(string bundleName, string prefabName)
	{
		RefCountFileLoader loader;
		NGUILoader bundle = guiLoaders.TryGetValue(bundleName, out loader) ? loader as NGUILoader : null;
		UnityEngine.Object prefab = bundle != null
			? bundle.GetNGUIPrefabObject(prefabName)
			: Resources.Load(bundleName + "/" + prefabName, typeof(GameObject));
		return prefab as GameObject;
	}

	/// <summary>
	/// Takes the prefab from the first of these bundles that is loaded.
	/// </summary>
	public GameObject GetNGUIPrefab(string[] bundleNames, string prefabName)
	{
		foreach (string bundleName in bundleNames)
		{
			if (HasGuiAssetBundle(bundleName))
			{
				return GetNGUIPrefab(bundleName, prefabName);
			}
		}
		return bundleNames.Length > 0 ? GetNGUIPrefab(bundleNames[0], prefabName) : null;
	}

	private RefCountFileLoader CreateGUILoader(string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = transform;
		RefCountFileLoader loader;
		string bundlePath = string.Format("{0}/{1}/{1}.{2}", GameUtils.NGUI_BUNDLES_DECOMPRESS_PATH, name, GameUtils.ASSETBUNDLE_SUFFIX);
		if (File.Exists(bundlePath))
		{
			NGUILoader bundleLoader = go.AddComponent<NGUILoader>();
			bundleLoader.SetResName(name);
			loader = bundleLoader;
		}
		else
		{
			loader = go.AddComponent<RefCountFileLoader>();
		}
		guiLoaders[name] = loader;
		return loader;
	}

	private void HandOver(RefCountFileLoader loader, NGUILoader.OnGUILoaded callback)
	{
		NGUILoader bundleLoader = loader as NGUILoader;
		if (bundleLoader != null)
		{
			bundleLoader.SetCallBack(callback);
		}
		else if (callback != null)
		{
			pendingCallbacks.Add(() => callback(null));
		}
	}
	#endregion

	#region Duel items and weapon textures
	public void LoadDuelItem(string slug, string weaponSlug, bool owner, DuelItemLoader.OnDuelItemLoaded callback)
	{
		string path = "DuelItem/" + ItemUtils.GetPrefabName(slug, weaponSlug, owner);
		GameObject prefab = LoadResource(path, DuelItemSubfix, typeof(GameObject)) as GameObject;
		pendingCallbacks.Add(() => callback(prefab, slug, weaponSlug, owner));
	}

	public void LoadDuelItemInStoreView(string name, OnDuelItemInStoreLoaded callback)
	{
		GameObject prefab = LoadResource("Store/" + name, DuleItemInstoreSubfix, typeof(GameObject)) as GameObject;
		pendingCallbacks.Add(() => callback(prefab));
	}

	public void LoadWeaponTexture(string name, TextureType type, WeaponTextureLoader.OnTextureLoaded callback)
	{
		bool bullet = type == TextureType._Bullet_3D || type == TextureType.WeaponItem3DTexture;
		Texture texture = LoadResource(WeaponUtils.DUEL_WEAPON_TEXTURE_FLODER + name, bullet ? BulletTextureSubfix : WeaponTextureSubfix, typeof(Texture)) as Texture;
		pendingCallbacks.Add(() => callback(texture));
	}

	/// <summary>
	/// Forgets every kept resource loaded under this suffix.
	/// </summary>
	public void UnloadAllResource(string subfix)
	{
		foreach (string key in resources.Keys.Where(k => k.EndsWith(subfix)).ToList())
		{
			resources.Remove(key);
		}
	}

	private UnityEngine.Object LoadResource(string path, string subfix, Type type)
	{
		string key = path + subfix;
		UnityEngine.Object asset;
		if (!resources.TryGetValue(key, out asset) || asset == null)
		{
			asset = Resources.Load(path, type);
			if (asset == null && type == typeof(Texture))
			{
				asset = new Texture2D(2, 2) { name = Path.GetFileName(path) };
			}
			resources[key] = asset;
		}
		return asset;
	}
	#endregion
}
