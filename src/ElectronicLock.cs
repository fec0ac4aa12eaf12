/*
 * An electronic lock that opens when the Player tool is used on it and blinks a red light for any
 * other tool. Its opened state is stored in message info under "electronicLock" and restored on
 * enable.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 电子锁
/// </summary>
public class ElectronicLock : ClickableUI
{
    /// <summary>
    /// 向上移动的渐隐图片
    /// </summary>
    public Image doorImage;
    /// <summary>
    /// 红灯面板
    /// </summary>
    public GameObject redLightObj;
    /// <summary>
    /// 绿灯面板
    /// </summary>
    public GameObject greenLightObj;
    /// <summary>
    /// 是否正在闪烁
    /// </summary>
    bool isBlink;
    /// <summary>
    /// 电子锁状态消息实体类
    /// </summary>
    CommonMidMsgInfo<bool> electronicLockMidMsgInfo;
    void OnEnable()
    {
        // Disabling the object halts a running RedLightBlink, which would leave isBlink stuck at
        // true, so the flag is cleared on each enable.
        isBlink = false;
        electronicLockMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("electronicLock");
        if (electronicLockMidMsgInfo.key)
        {
            doorImage.gameObject.SetActiveFast(false);
            greenLightObj.SetActiveFast(true);
        }
    }
    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        // Tool drops are ignored while the red light blinks.
        if (isBlink)
        {
            return;
        }
        //如果当前使用的是播放器
        if (toolInfo.id == (int)ToolType.Player)
        {
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Success tone", false);
            greenLightObj.SetActiveFast(true);
            // The door fades out over 1.38 s; only after that is it hidden, the tip shown and the
            // task added.
            doorImage.DOFade(0, 1.38f).SetEase(Ease.Linear).OnComplete(() =>
            {
                doorImage.gameObject.SetActiveFast(false);
                QA.dialogUI.ShowTip("100004_common_192");
                QA.taskMan.AddTaskId((int)TaskList.UsePlyerOnElectronicLock);
            });
            // The open state is stored at once, before the fade ends.
            electronicLockMidMsgInfo.key = true;
        }
        else
        {
            StartCoroutine(RedLightBlink());
            DataUtil.AddTool(1200091);
        }
    }
    /// <summary>
    /// 红灯闪烁
    /// </summary>
    IEnumerator RedLightBlink()
    {
        // Two flashes at 0.38 s steps, 1.52 s in all; isBlink is cleared just before the tip is
        // shown.
        isBlink = true;
        yield return new WaitForSeconds(0.38f);
        redLightObj.SetActiveFast(true);
        yield return new WaitForSeconds(0.38f);
        redLightObj.SetActiveFast(false);
        yield return new WaitForSeconds(0.38f);
        redLightObj.SetActiveFast(true);
        yield return new WaitForSeconds(0.38f);
        redLightObj.SetActiveFast(false);
        isBlink = false;
        QA.dialogUI.ShowTip("100004_common_38");
    }
}
