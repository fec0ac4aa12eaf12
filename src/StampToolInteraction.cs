/*
 * Reacts to inventory tools dropped on it. The stamp tool shows the combined stamp sprite, waits
 * 1.2 s, fades it out over 1.2 s, then adds task 300607, hides itself and runs the callback that
 * StampAlbum set. The five other listed ids show a tip and are passed to DataUtil.AddTool; any
 * other id does nothing.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class StampToolInteraction : ClickableUI
{
    public Sprite totalStampSprite;
    public Image interactionImage;

    private Util.NoneParamFunction callback;

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        if (toolInfo.id == 1200105)
        {
            interactionImage.sprite = totalStampSprite;

            Util.DelayExecuteWithSecond(
                1.2f,
                () =>
                {
                    interactionImage
                        .DOFade(0, 1.2f)
                        .SetEase(Ease.Linear)
                        .OnComplete(() =>
                        {
                            QA.taskMan.AddTaskId(300607);
                            gameObject.SetActiveFast(false);

                            callback?.Invoke();
                        });
                }
            );

            // The flag is set at once, before the fade, so saved state already counts the tool as
            // used while the animation is still running.
            var stampAlbumMidMsgInfo = GameController.manager.midMsgInfoDict["stampAlbum"] as StampAlbumMidMsgInfo;
            stampAlbumMidMsgInfo.hasUsedTool = true;
        }
        else if (toolInfo.id == 1200080 || toolInfo.id == 1200081 || toolInfo.id == 1200083 || toolInfo.id == 1200089 || toolInfo.id == 1200097)
        {
            QA.dialogUI.ShowTip("100004_common_265");
            DataUtil.AddTool(toolInfo.id);
        }
    }

    //设置点击函数
    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }
}
