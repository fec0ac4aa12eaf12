/*
 * Shows a towel on the mirror that reacts to one click, and only once the wash-basin task for the
 * current section exists. That click blocks exit and fades the towel out over 0.8 seconds, then
 * runs the SetContent callback and hides the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Towel : ClickableUI
{
    public Image towel;

    public Image towelShadow;

    private Util.NoneParamFunction callback;

    //是否第一次点击毛巾
    private bool isFirst = true;

    protected override void Start()
    {
        base.Start();

        // Starts hidden when both the task of article 800141's feedback and this towel's own
        // feedback task are already done.
        if (QA.taskMan.HasTaskId(QA.articleMan.GetCurFeedback(800141).taskId) && QA.taskMan.HasTaskId(QA.articleMan.GetCurFeedback(id).taskId))
        {
            gameObject.SetActiveFast(false);
            towelShadow.gameObject.SetActiveFast(false);
        }
    }

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();

        if (QA.taskMan.HasTaskId(GetOpenWashBasinTaskId()) && isFirst)
        {
            isFirst = false;
            towelShadow.gameObject.SetActiveFast(false);
            QA.interfaceUIMan.SetExitState(false);

            DOTween.ToAlpha(() => towel.color, x => towel.color = x, 0f, 0.8f).SetUpdate(true).OnComplete(() =>
            {
                callback?.Invoke();
                gameObject.SetActiveFast(false);
            });
        }
    }

    /// <summary>
    /// Returns the same ids as Mirror.GetWashBasinTaskId, and 0 outside chapter 100002, where the
    /// click then depends on HasTaskId(0).
    /// </summary>
    private int GetOpenWashBasinTaskId()
    {
        if (GameController.manager.envInfo.curChapter != 100002)
            return 0;
        switch (GameController.manager.envInfo.curSection)
        {
            case 200001:
                return 300132;
            case 200002:
                return 300148;
            case 200004:
                return 300168;
            case 200005:
                return 300187;
            case 200006:
                return 300209;
            default:
                return 0;
        }
    }

    public void SetContent(Util.NoneParamFunction callback)
    {
        this.callback = callback;
    }
}
