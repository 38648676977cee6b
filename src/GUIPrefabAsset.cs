/*
 * Keeps one persistent GameObject per GUI bundle name, each carrying a component that downloads
 * and holds an asset bundle. CreateResouce registers the holder, the LoadResource coroutine fills
 * it, GetPrefab reads from it, and Release schedules its teardown for the next Update.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUIPrefabAsset : MonoBehaviour
{
    protected string m_strName;
    protected string m_strPath;
    protected WWW m_www;
    private bool m_bIsReadyToUnload;

    protected AssetBundle m_assetBundle;

    private static Dictionary<string, GUIPrefabAsset> s_AssetMap = new Dictionary<string, GUIPrefabAsset>();
    /// <summary>
    /// Does nothing when the name is already registered, so repeated calls keep the first holder.
    /// The GameObject is named after the key, and Release removes the entry by that name.
    /// </summary>
    public static void CreateResouce(string name)
    {
        if (s_AssetMap.ContainsKey(name))
        {
            return;
        }

        GameObject obj = new GameObject(name);
        GameObject.DontDestroyOnLoad(obj);
        s_AssetMap[name] = obj.AddComponent<GUIPrefabAsset>();
        s_AssetMap[name].m_strName = name;
    }

    public static GUIPrefabAsset GetResouce(string name)
    {
        if (s_AssetMap.ContainsKey(name))
        {
            return s_AssetMap[name];
        }

        return null;
    }

    void Start()
    {
    }

    public IEnumerator LoadResource()
    {
        string path = "NGUI" + "/" + m_strName + "/" + m_strName + HNResource.AssetBundleSuffix;

        m_strPath = ResourceManager.GetNGUIFileInStreamingAssetsOrPersisten(path);
        m_www = new WWW(m_strPath); 
            
        yield return m_www;

        if (m_www.error != null)
        {
            Debug.LogError(m_www.error);
        }

        // The bundle is read even after a logged error; callers check IsReady after the coroutine
        // to see whether a bundle was obtained.
        m_assetBundle = m_www.assetBundle;

        yield return null;
    }

    public bool IsReady()
    {
        return m_assetBundle != null;
    }

    public AssetBundle GetAssetBundle()
    {
        return m_assetBundle;
    }

    public GameObject GetPrefab(string name)
    {
        // Requires a loaded bundle; calling this before IsReady is true dereferences null.
        UnityEngine.Object obj = m_assetBundle.Load(name);
        if (obj != null)
        {
            return obj as GameObject;
        }

        return null;
    }

    public void Release()
    {
        // Unloading is deferred to Update, which unloads the bundle along with its loaded objects,
        // disposes the download and destroys the holder.
        m_bIsReadyToUnload = true;
        s_AssetMap.Remove(name);
    }

    void Update()
    {
        if (m_bIsReadyToUnload)
        {
            if (m_assetBundle != null)
            {
                m_assetBundle.Unload(true);
            }
            m_assetBundle = null;

            if (m_www != null)
            {
                m_www.Dispose();
            }
            m_www = null;

            Destroy(gameObject);
        }
    }
}
