/*
 * Shows a scrolling news ticker whose headline text is localized from a key. It listens to dialog
 * line starts and, on one line, replaces the station logo with a chosen news item while the ticker
 * scrolls back.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TVNews : MonoBehaviour
{
    public List<GameObject> TVnewsList = new List<GameObject>();
    public Text newsDetailText;
    public Text newsDetailText2;
    public Image TVStationImage;
    public ScrollRect scrollRect;
    public Mask mask;
    public CanvasGroup canvasGroup;

    private int TVNewsId; // 当前设置的新闻id

    void OnEnable()
    {
        DialogUI dialogUI = QA.dialogUI;
        dialogUI.startSpeakCallback = (UnityEngine.Events.UnityAction<DialogContentInfo>) System.Delegate.Combine(
            dialogUI.startSpeakCallback, new UnityEngine.Events.UnityAction<DialogContentInfo>(StartSpeak));
    }

    void OnDisable()
    {
        DialogUI dialogUI = QA.dialogUI;
        dialogUI.startSpeakCallback = (UnityEngine.Events.UnityAction<DialogContentInfo>)System.Delegate.Remove(
            dialogUI.startSpeakCallback, new UnityEngine.Events.UnityAction<DialogContentInfo>(StartSpeak));

        // Disabling resets the scroll, unhooks the dialog listener and kills both tickers' tweens
        // by their ids.
        scrollRect.horizontalNormalizedPosition = 0;
        DOTween.Kill("Forward");
        DOTween.Kill("Backwards");
    }

    /// <summary>
    /// Both text fields get the same localized headline. The scroll to 1 takes 2000 s per loop,
    /// repeats forever on unscaled time and carries the id "Forward" so OnDisable can kill it.
    /// </summary>
    public void ShowTVNews(string TVNewsTitle, int TVNewsId = -1)
    {
        TVStationImage.gameObject.SetActiveFast(true);
        newsDetailText.text = I18NManager.instance.GetText(TVNewsTitle);
        newsDetailText2.text = I18NManager.instance.GetText(TVNewsTitle);

        DOTween.To(() => scrollRect.horizontalNormalizedPosition, 
            x => scrollRect.horizontalNormalizedPosition = x,
            1, 2000).SetLoops(-1).SetUpdate(true).SetId("Forward");

        // The default -1 keeps the previously stored news id.
        if (TVNewsId != -1)
        {
            this.TVNewsId = TVNewsId;
        }
    }

    private void StartSpeak(DialogContentInfo info)
    {
        if (info.id == 600839)
        {
             DOTween.To(() => scrollRect.horizontalNormalizedPosition,
                                 x => scrollRect.horizontalNormalizedPosition = x,
                                 0, 2000).SetUpdate(true).SetId("Backwards");

            TVStationImage.gameObject.SetActiveFast(false);
            TVnewsList[TVNewsId].SetActiveFast(true);
        }
    }
}
