/*
 * Loads a fixed set of encrypted asset bundles from StreamingAssets when the first instance wakes.
 * It then serves typed assets by path from those bundles or from Resources, caching each result by
 * path. That instance persists across scene loads, and any later copy destroys itself. Destroying
 * the component closes its bundle streams, unloads its bundles together with the objects loaded
 * from them, and empties the cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    public static ResourceManager instance;
    /// <summary>
    /// Streams passed to AssetBundle.LoadFromStream are kept open here, because a bundle loaded
    /// from a stream reads from it while it stays loaded.
    /// </summary>
    public List<FileStream> fileStreamList;
    public bool initFinish = false;
    private List<string> assetBundleNameList;
    public Dictionary<string, AssetBundle> assetBundleDict;
    private Dictionary<string, UnityEngine.Object> resDict;

    public ResourceManager()
    {
        fileStreamList = new List<FileStream>();
        List<string> _assetBundleNameList = new List<string>();
        _assetBundleNameList.Add("Animation");
        _assetBundleNameList.Add("Art");
        _assetBundleNameList.Add("Fonts");
        _assetBundleNameList.Add("Movie");
        _assetBundleNameList.Add("Music");
        _assetBundleNameList.Add("Prefab");
        _assetBundleNameList.Add("Scenes");
        _assetBundleNameList.Add("Sprite");
        _assetBundleNameList.Add("Textures");
        assetBundleNameList = _assetBundleNameList;
        assetBundleDict = new Dictionary<string, AssetBundle>();
        resDict = new Dictionary<string, UnityEngine.Object>();
    }

    private void Awake()
    {
        // Only the first instance loads bundles and survives scene changes; any other instance
        // found later is destroyed.
        if (instance == null)
        {
            instance = this;
            Init();
            DontDestroyOnLoad(this.gameObject);
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnDestroy()
    {
        Clear();
    }

    private void Clear()
    {
        UnloadAll();
        resDict.Clear();
    }

    private void Init()
    {
        foreach (var item in assetBundleNameList)
        {
            // The Scenes bundle is skipped, so a path starting with "Scenes" falls through to
            // Resources.Load in GetResourceByFullPath.
            if (item.ToLower() == "scenes")
            {
                continue;
            }
            // Each bundle file sits at StreamingAssets/AssetBundle/<lowercase name> and is read
            // through EncryptStream rather than a plain FileStream.
            EncryptStream es = new EncryptStream(Path.Combine(Application.streamingAssetsPath, "AssetBundle", item.ToLower()), FileMode.Open, FileAccess.Read);
            AssetBundle sb = AssetBundle.LoadFromStream(es);
            if (!assetBundleDict.ContainsKey(item))
            {
                assetBundleDict[item] = sb;
            }
            if (!fileStreamList.Contains(es))
                fileStreamList.Add(es);
            initFinish = true;
        }
    }

    /// <summary>
    /// Loads from the bundle named by the path's first folder (e.g. "Prefab/Local/GameController"
    /// from Prefab), else from Resources, and caches the result by path.
    /// </summary>
    public T GetResource<T>(string path) where T : UnityEngine.Object
    {
        return GetResourceByFullPath<T>(path.Split('/')[0], path);
    }

    public T GetResourceByFullPath<T>(string folder, string fullPath) where T : UnityEngine.Object
    {
        // A cached entry is used only if it is a T and is not null or destroyed; otherwise the
        // asset is loaded again and the cache entry is replaced.
        if (resDict.TryGetValue(fullPath, out UnityEngine.Object cached) && cached is T cachedRes && cachedRes != null)
        {
            return cachedRes;
        }
        T res = null;
        foreach (var item in assetBundleDict)
        {
            // Folder names match bundle keys regardless of case, so "prefab/x" and "Prefab/x" both
            // search the Prefab bundle.
            if (string.Equals(item.Key, folder, StringComparison.OrdinalIgnoreCase))
                res = item.Value.LoadAsset<T>(fullPath);
        }
        // If no bundle matched or the bundle lacks the asset, Resources is tried with the same
        // full path.
        if (res == null)
            res = Resources.Load<T>(fullPath);
        // A null result is cached too, but the check above ignores null entries, so a missing
        // asset is looked up again on every call.
        resDict[fullPath] = res;
        return res;
    }

    public void UnloadAll()
    {
        for (int i = 0; i < fileStreamList.Count; i++)
        {
            fileStreamList[i].Close();
        }
        fileStreamList.Clear();
        foreach (var item in assetBundleDict)
        {
            // Unload(true) also destroys objects already loaded from each bundle, so references to
            // them, including those in resDict, then compare equal to null.
            item.Value.Unload(true);
        }
        assetBundleDict.Clear();
    }
}
