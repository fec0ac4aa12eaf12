/*
 * Tracks coroutines running on GameController.manager by string key, so they can be stopped by
 * name or all at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CoroutineManager
{
    public Dictionary<string, Coroutine> coroutineDict = new Dictionary<string, Coroutine>();

    public void TryToRemove(string key)
    {
        if (!coroutineDict.ContainsKey(key))
        {
            return;
        }
        GameController.manager.StopCoroutine(coroutineDict[key]);
        coroutineDict.Remove(key);
    }

    public void StopAllCoroutine()
    {
        // Keys are copied first because TryToRemove deletes entries, which would break enumeration
        // of the live key collection.
        List<string> keyList = coroutineDict.Keys.ToList<string>();
        for (int i = keyList.Count - 1; i >= 0; i--)
        {
            TryToRemove(keyList[i]);
        }
    }
}
