/*
 * Game-over page that shows only the child in objList whose name equals the "type" entry of its
 * data and hides the rest. A keystroke layer is pushed while the page is enabled.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : BaseNormalUI
{
    public List<GameObject> objList;

    KeystrokeLayer layer;
    void OnEnable()
    {
        layer = QA.keystrokeMan.PushNewKeystorkeLayer(this.transform.name, false);
    }
    void OnDisable()
    {
        QA.keystrokeMan.RemoveLayer(layer);
    }

    public override void Show(Dictionary<string, string> dict = null)
    {
        base.Show(dict);
        // Null or empty data logs and returns after base.Show, leaving children as they were; a
        // dictionary without "type" throws KeyNotFoundException.
        if (dict == null || dict.Keys.Count == 0)
        {
            Debug.LogError("Error Data");
            return;
        }

        base.Show(dict);
        var type = dict["type"];
        for (int i = 0; i < objList.Count; i++)
        {
            objList[i].SetActiveFast(objList[i].name == type);
        }
    }
}
