/*
 * Shows only the tip object whose list index equals the current operating mode's integer value,
 * refreshed every frame. SetShowState changes only the CanvasGroup alpha, so the objects keep
 * being switched while invisible; a CanvasGroup must sit on the same object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class OperatingTipsUI : MonoBehaviour
{
    public List<GameObject> operatingTipsGoList;
    private CanvasGroup canvasGroup;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    private void Update()
    {
        for (int i = 0; i < operatingTipsGoList.Count; i++)
        {
            operatingTipsGoList[i].SetActiveFast(i == (int)GameController.manager.operatingMode);
        }
    }

    public void SetShowState(bool state)
    {
        canvasGroup.alpha = state ? 1 : 0;
    }
}
