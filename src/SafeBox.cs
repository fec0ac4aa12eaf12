/*
 * A safe that, when a tool is used on it, fades in a letter, slides it to letterTarget, then fades
 * the door image in and hides all pages. The moved state is stored under "safeBox", and on a later
 * enable the letter is placed back at its target.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 保险柜
/// </summary>
public class SafeBox : ClickableUI
{
    /// <summary>
    /// 门图标
    /// </summary>
    public Image doorImage;
    /// <summary>
    /// 威胁信
    /// </summary>
    public Image threatingLetter;
    /// <summary>
    /// 信的目标点
    /// </summary>
    public Transform letterTarget;
    /// <summary>
    /// 保险柜消息实体类
    /// </summary>
    CommonMidMsgInfo<bool> safeBoxMidMsgInfo;
    void OnEnable()
    {
        safeBoxMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("safeBox");
        if (safeBoxMidMsgInfo.key)
        {
            threatingLetter.gameObject.SetActiveFast(true);
            // A zero-duration fade sets full alpha at once.
            threatingLetter.DOFade(1f, 0);
            threatingLetter.transform.localPosition = letterTarget.localPosition;
        }
    }
    public override bool SpecialJudge(ToolInfo toolInfo)
    {
        // Once the door image is active, this returns true without consulting the base check.
        if (doorImage.gameObject.activeInHierarchy)
        {
            return true;
        }
        return base.SpecialJudge(toolInfo);
    }
    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        // The whole sequence is a 1.38 s letter fade, a 0.68 s move, a 1.2 s delay and a 1.38 s
        // door fade, about 4.64 s before all pages hide.
        base.ToolUpOperation(toolInfo);
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/bangsdakai", false);
        QA.taskMan.AddTaskId((int)TaskList.GetLetterFromSafeBox);
        // Exit is turned off here, before the animation starts.
        QA.interfaceUIMan.SetExitState(false);
        threatingLetter.gameObject.SetActiveFast(true);
        threatingLetter.DOFade(1f, 1.38f).SetEase(Ease.Linear).OnComplete(() =>
        {
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Release the letter", false);
            MoveLetter();
        });
    }
    /// <summary>
    /// 移动信件
    /// </summary>
    void MoveLetter()
    {
        // Stored before the move starts, so re-enabling mid-animation places the letter at its
        // target.
        safeBoxMidMsgInfo.key = true;
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Insert Envelope", false);
        // Tweens localPosition through getter and setter lambdas to letterTarget's local position.
        DOTween.To(() =>
        {
            return threatingLetter.transform.localPosition;
        }, x =>
        {
            threatingLetter.transform.localPosition = x;
        }, letterTarget.localPosition, 0.68f).SetEase(Ease.Linear).OnComplete(() =>
        {
            doorImage.gameObject.SetActiveFast(true);
            Util.DelayExecuteWithSecond(1.2f, delegate
            {
                doorImage.DOFade(1, 1.38f).OnComplete(() =>
                {
                    QA.interfaceUIMan.HideAllPage();
                });
            });
        });
    }
}
