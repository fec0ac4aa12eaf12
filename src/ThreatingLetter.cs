/*
 * Plays a handwritten letter scene. When enabled, it fills the title image and then runs a chain
 * of dialogs: closing each dialog writes out the next group of content images and opens the
 * following dialog. After the third group, closing is allowed from either action button or the
 * mouse. Closing fades the paper out and the envelope in, hides all pages, moves an item to the
 * backpack and triggers event "K2". OnDisable removes the input layer and the dialog subscription.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine.Events;

public class ThreatingLetter : MonoBehaviour
{
    public Image title;
    public List<Image> content1;
    public List<Image> content2;
    public List<Image> content3;

    public Image envelopeImage;
    public CanvasGroup letterPaperImage;
    public Button closeBtn;

    KeystrokeLayer layer;
    string str = "";
    /// <summary>
    /// Fill duration is width times 0.005 seconds; for example, a 200 unit wide image fills in 1
    /// second.
    /// </summary>
    private float fillAmountShowTime = 0.005f;
    private string[] message;
    /// <summary>
    /// Set on the first close, so repeated close input while the closing animation runs is ignored.
    /// </summary>
    private bool canClick = false;
    private UnityAction<int> callback;
    public void OnEnable()
    {
        closeBtn.interactable = false;
        GameController.manager.operatingTipsUI.SetShowState(false);
        // The three handlers all check closeBtn.interactable, so input does nothing until the last
        // content group has been written.
        layer = QA.keystrokeMan.PushNewKeystorkeLayer(this.name, false);
        layer.RegisterHandle(InControl.InputControlType.Action2, null, (InControl.InputControl inputControl) =>
        {
            if (closeBtn.interactable)
            {
                ClickCloseBtn();
            }
        });
        layer.RegisterHandle(InControl.InputControlType.Action3, null, (InControl.InputControl inputControl) =>
        {
            if (closeBtn.interactable)
            {
                ClickCloseBtn();
            }
        });
        layer.RegisterMouse(0, () =>
        {
            if (closeBtn.interactable)
            {
                ClickCloseBtn();
            }
        });
        Letter();
    }

    private async void ClickCloseBtn()
    {
        //async close ui
        if (!canClick)
        {
            canClick = true;
            // Not awaited, so the paper fade runs alongside the 1.5 second envelope fade.
            letterPaperImage.DOFade(0, 1.5f).SetEase(Ease.Linear);
            await envelopeImage.DOFade(1, 1.5f).SetEase(Ease.Linear);
            await UniTask.Delay(System.TimeSpan.FromSeconds(1));
            await QA.interfaceUIMan.AsyncHideAllPage();
            Util.MoveToBackpack(GameObject.Find("EventK1ZcyBack").transform, 1200085, true);
            QA.eventTriggerCtrl.HandleEventWithId("K2");
        }
    }

    private async void Letter()
    {
        // Kept in a field so OnDisable can unsubscribe this same delegate.
        callback = new UnityAction<int>(OnDialogClosed);
        QA.dialogUI.closeSpeakcallback += callback;
        await title.DOFillAmount(1, GetShowTime(title)).SetEase(Ease.Linear);
        QA.dialogUI.ShowDialog(500739);
    }
    /// <summary>
    /// Any other dialog id is ignored, so only these three ids advance the letter.
    /// </summary>
    private async void OnDialogClosed(int id)
    {
        if (id == 500739)
        {
            await DialogUICallBack(content1);
            QA.dialogUI.ShowDialog(500740);
        }
        else if(id == 500740)
        {
            await DialogUICallBack(content2);
            QA.dialogUI.ShowDialog(500741);
        }
        else if(id == 500741)
        {
            await DialogUICallBack(content3);
            closeBtn.interactable = true;
        }
    }

    private async UniTask DialogUICallBack(List<Image> targetContent)
    {
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Write", true);
        // Images fill one after another, each for a time proportional to its width.
        for (int i = 0; i < targetContent.Count; i++)
        {
            await targetContent[i].DOFillAmount(1, GetShowTime(targetContent[i])).SetEase(Ease.Linear);
        }
        SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 2/Write");
    }

    private float GetShowTime(Image target)
    {
        return target.GetComponent<RectTransform>().rect.width * fillAmountShowTime;
    }
            
    private void OnDisable()
    {
        QA.dialogUI.closeSpeakcallback -= callback;
        GameController.manager.operatingTipsUI.SetShowState(true);
        QA.keystrokeMan.RemoveLayer(layer);
    }
}
