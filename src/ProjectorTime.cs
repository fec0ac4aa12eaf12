/*
 * Shows a list of time strings and moves a selector to a chosen row, reporting that row's index to
 * a ProjectorConfirm. The RectTransform's height is split into timeCount equal rows. Select
 * animates the move first and reports the index only after the tween completes.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProjectorTime : BasePointer
{
    public ProjectorConfirm projector;
    public Text[] timeTextArr;
    int timeCount = 4;

    private RectTransform rectTrans;
    private float timeHeight;

    void Start () {
        rectTrans = GetComponent<RectTransform>();
        // For example, a height of 400 gives 100 per row.
        timeHeight = rectTrans.rect.height / timeCount;
    }
    
    public void SetText(List<string> timeList)
    {
        for (int i = 0; i < timeTextArr.Length; i++)
        {
            if (i < timeList.Count)
            {
                timeTextArr[i].text = timeList[i];
            }
            else
            {
                // Slots beyond the list are blanked.
                timeTextArr[i].text = "";
            }
        }
    }

    public async void Select(int timeIndex)
    {
        // Covers Select being called before Start has run.
        if (rectTrans == null) {
            rectTrans = GetComponent<RectTransform>();
            timeHeight = rectTrans.rect.height / timeCount;
        }
        // For example, index 2 with 100-unit rows targets y = 250, the middle of the third row.
        await rectTrans.DOAnchorPos(new Vector2(rectTrans.anchoredPosition.x, (timeIndex + 0.5f) * timeHeight), 0.2f).SetEase(Ease.Linear);
        projector.SetTimeIndex(timeIndex);
    }
}
