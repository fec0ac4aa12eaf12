/*
 * Shows one of two watch views, chosen by the index entry of the data passed to Show.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EyeWatchUI : BaseNormalUI
{
    public GameObject normalWathcGo;
    public GameObject fastWathcGo;

    public override void Show(Dictionary<string, string> dict = null)
    {
        if (dict == null || dict.Keys.Count == 0)
        {
            Debug.LogError("Error Data");
            return;
        }

        base.Show(dict);
        
        // A missing index key throws KeyNotFoundException and a non-integer value throws
        // FormatException; 0 shows the normal view, 1 the fast one, and any other value neither.
        int index = int.Parse(dict["index"]);

        normalWathcGo.SetActiveFast(index == 0);
        fastWathcGo.SetActiveFast(index == 1);
    }

}
