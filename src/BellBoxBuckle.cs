/*
 * Opens the bell box when a tool is used on the buckle. It records task 300382 at once, fades this
 * object's CanvasGroup to zero over one second, then records 300643, refreshes tips, hides the
 * cover and shows a tip.
 */
using DG.Tweening;
using UnityEngine;

public class BellBoxBuckle : ClickableUI
{
    #region Field

    public GameObject boxClose;
    #endregion

    #region Callback

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);

        QA.taskMan.AddTaskId(300382);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/To cut something");
        GetComponent<CanvasGroup>().DOFade(0, 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            QA.taskMan.AddTaskId(300643);
            QA.msgHub.Publish<RefreshTipUIMessage>(new RefreshTipUIMessage());
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Electrical boxopen");
            boxClose.SetActiveFast(false);
            QA.dialogUI.ShowTip("100003_common_69", null);
        });
    }

    #endregion
}
