using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses GameObjects per key. A miss instantiates the prefab FilePath.objectPoolPath + key under
/// the pool, which survives scene loads, so pooled objects (and the coroutines on them) do too.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance;

    private Dictionary<string, List<GameObject>> poolDict = new Dictionary<string, List<GameObject>>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Returns an active object; enabling it restarts whatever its OnEnable starts.
    /// </summary>
    public GameObject GetItem(string key)
    {
        GameObject go = null;
        if (poolDict.TryGetValue(key, out List<GameObject> list))
        {
            // Objects destroyed while out of the pool (e.g. under a UI that was unloaded) compare
            // equal to null and are dropped.
            while (go == null && list.Count > 0)
            {
                go = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
        }

        if (go == null)
        {
            go = Instantiate(QA.resourceMan.GetResource<GameObject>(FilePath.objectPoolPath + key), transform);
        }

        go.SetActiveFast(true);
        return go;
    }

    public void ReturnToPool(GameObject go, string key)
    {
        if (!poolDict.TryGetValue(key, out List<GameObject> list))
        {
            list = new List<GameObject>();
            poolDict[key] = list;
        }

        go.SetActiveFast(false);
        go.transform.SetParent(transform, false);
        // Some callers can return the same object twice; it is kept once so it is never handed out
        // to two users.
        if (!list.Contains(go))
        {
            list.Add(go);
        }
    }
}
