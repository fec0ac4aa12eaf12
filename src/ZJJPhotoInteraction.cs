/*
 * Places a photo when a tool is used on this object. The debris image fades in, the background
 * sprite changes, then the debris fades out while the photo fades in, and this object deactivates.
 * The done state lives in the record stored under "zjjPhoto", which OnEnable reads to rebuild the
 * end state instantly.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ZJJPhotoInteraction : ClickableUI
{
    #region Field

    public Image zjjPhoto, zjjPhotoDebris, background;
    public Sprite backgroundSprite;
    private CommonMidMsgInfo<bool> zjjPhotoMidMsgInfo;
    #endregion

    #region Callback

    private void OnEnable()
    {
        zjjPhotoMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("zjjPhoto");
        if (zjjPhotoMidMsgInfo.key)
        {
            zjjPhotoDebris.gameObject.SetActiveFast(false);
            zjjPhoto.gameObject.SetActiveFast(true);
            background.sprite = backgroundSprite;
            // A zero duration sets the photo to full alpha immediately.
            zjjPhoto.DOFade(1, 0).SetEase(Ease.Linear);
            gameObject.SetActiveFast(false);
        }
    }

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Zjjtie");

        QA.dialogUI.ShowTip("100004_common_227", null);
        PlayAnim();
        // Set right after PlayAnim starts. PlayAnim is not awaited, so the record is true before
        // the animation ends.
        zjjPhotoMidMsgInfo.key = true;

        QA.msgHub.Publish<ChorusMessage>(new ChorusMessage());
        GameController.manager.envInfo.HandleUsed(id, QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId, true);
    }

    private async void PlayAnim()
    {
        await zjjPhotoDebris.DOFade(1, 1).SetEase(Ease.Linear);
        await UniTask.Delay(TimeSpan.FromSeconds(0.68));
        background.sprite = backgroundSprite;
        zjjPhotoDebris.DOFade(0, 1).OnComplete(() =>
        {
            zjjPhotoDebris.gameObject.SetActiveFast(false);
            // Task 300540 is what lets ChorusPhoto show its selection group.
            QA.taskMan.AddTaskId(300540);
        });
        zjjPhoto.gameObject.SetActiveFast(true);
        zjjPhoto.DOFade(1, 1);
        gameObject.SetActiveFast(false);
    }
    #endregion
}
