/*
 * Each time it is enabled, hides every mascot object, then shows entry 0 when the current section
 * is 200011 and entries 2 and 4 in any other section.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Mascot : ClickableUI
{
    public List<GameObject> mascotGameObjectList = new List<GameObject>();
    /// <summary>
    /// 丢失财物按钮
    /// </summary>
    public GameObject LostPropertyClick;

    private void OnEnable()
    {
        ResetMascotImage();
        if (GameController.manager.envInfo.curSection == 200011)
        {
            mascotGameObjectList[0].SetActiveFast(true);
        }
        else
        {
            // This branch needs at least five entries in the list.
            mascotGameObjectList[2].SetActiveFast(true);
            mascotGameObjectList[4].SetActiveFast(true);
        }
    }
    /// <summary>
    /// 重置吉祥物外形
    /// </summary>
    private void ResetMascotImage()
    {
        for (int i = 0; i < mascotGameObjectList.Count; i++)
        {
            mascotGameObjectList[i].SetActiveFast(false);
        }
    }
}
