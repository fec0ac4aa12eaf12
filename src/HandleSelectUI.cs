/*
 * Holds one row of cursor positions and moves the virtual mouse onto the chosen one. While this
 * object is enabled, the virtual mouse is shown and locked; on disable, it is hidden and unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using InControl;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.EventSystems;
using UnityEngine.Video;

public class HandleSelectUI : MonoBehaviour
{
    public bool enable = true;

    public List<GameObject> posGoList;

    public int index = 0;

    private void OnEnable()
    {
        QA.virtualMouseUI.SetShowState(true);
        QA.virtualMouseUI.SetLockState(true);
    }

    public void Active(int activeIndex = 0)
    {
        // Out-of-range requests stay on the row: 5 with 3 positions becomes 2.
        index = Mathf.Clamp(activeIndex, 0, posGoList.Count - 1);
        QA.virtualMouseUI.SetPosition(posGoList[index]);
    }

    public void SelectNext()
    {
        // Wraps from the last position to the first.
        index = (index + 1) % posGoList.Count;
        QA.virtualMouseUI.SetPosition(posGoList[index]);
    }

    public void SelectPrevious()
    {
        // Adding Count keeps the result non-negative: from 0 with 3 positions it wraps to 2.
        index = (index - 1 + posGoList.Count) % posGoList.Count;
        QA.virtualMouseUI.SetPosition(posGoList[index]);
    }

    private void OnDisable()
    {
        QA.virtualMouseUI.SetShowState(false);
        QA.virtualMouseUI.SetLockState(false);
    }
}
