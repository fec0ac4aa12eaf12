/*
 * Drives a TV and set-top-box puzzle page where the player enters three values in order. Each
 * correct value moves currentstatus from None to Three and moves the blinking light to the next
 * group. While isEnd is true, the dialog callbacks StartSpeak and StopSpeak drive the talking
 * animation, the glitch shader and the no-signal sequence. Reaching Three runs the ending once,
 * guarded by isClose: it clears isEnd, replays dialog 500533 and records a task. On a later
 * enable, that task sends OnEnable down a restore branch instead of the puzzle setup.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 第三章的DVD
/// </summary>
public class ChapterThreeDVD : MonoBehaviour
{
    [Header("当前机顶盒灯")]
    public BlinkLight lightGroup1;
    public BlinkLight lightGroup2;
    public BlinkLight lightGroup3;
    [Header("电视无信号")]
    public GameObject nosignalObj;
    [Header("点击事件")]
    public DVDBtn dVDBtn;
    [Header("电视机动画")]
    public FrameAnimation2D speakAnimator;
    [Header("雪花屏")]
    public GameObject snowflakesObj;
    public DVDBtn dvdBtn;
    public Material dvdImageGlitch;
    /// <summary>
    /// 第一次点击的时候弹出提示
    /// </summary>
    CommonMidMsgInfo<bool> firstClick;
    /// <summary>
    /// 当前状态
    /// </summary>
    public NewDVDStatus currentstatus;
    /// <summary>
    /// Stays true until the ending sequence starts; while true, StartSpeak and StopSpeak react to
    /// dialog lines, and once false they ignore them.
    /// </summary>
    bool isEnd = true;
    /// <summary>
    /// Set once the ending is scheduled, so later calls in state Three do not schedule it again.
    /// </summary>
    bool isClose;
    /// <summary>
    /// Expected values for states None, One and Two, read by index in CheckAnswer.
    /// </summary>
    List<int> answerList = new List<int>() {
        11,
        16,
        5
    };
    async void OnEnable()
    {
        // The flag comes from stored message info, so the one-time tip stays shown-once across
        // re-enables.
        this.firstClick = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>(nameof(firstClick));
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/TV on", false);
        // 如果读档前是坏结局D，那么还原状态
        if (QA.taskMan.HasTaskId((int)TaskList.LeaveWithに奈の) == true)
        {
            speakAnimator.gameObject.SetActiveFast(true);
            speakAnimator.times = -1;
            speakAnimator.Play();
            await QA.dialogUI.AsyncShowDialog(500533);
            QA.interfaceUIMan.HideAllPage();
        }
        else
        {
            //注册播放看视频的回调
            QA.dialogUI.startSpeakCallback += StartSpeak;
            QA.dialogUI.stopSpeakCallback += StopSpeak;
            // 第一次进来的情况
            OpenTV();
            // Clears the glitch keywords so the screen starts clean, then syncs the button and
            // starts the light for the current state.
            Glitch(false);
            dVDBtn.SetState(currentstatus);
            // With a null callback this only moves the light; in state Three it stops group 3 and
            // the null callback is skipped.
            Blink(null);
        }
        // The second callback shows a tip only the first time it runs and records that in
        // firstClick.
        dvdBtn.SetContent(CheckAnswer, () => {
            if (firstClick.key==false)
            {
                QA.dialogUI.ShowTip("100003_common_125");
                firstClick.key = true;
            }
        });
    }
    async void OpenTV()
    {
        // Skips the intro when dialog 500533 is already in the finished list, so the TV does not
        // replay it.
        if (GameController.manager.envInfo.finishedDialogIdList.Contains(500533))
        {
            return;
        }
        // Exit and operating tips stay hidden until StopSpeak or the no-signal tip turns them back
        // on.
        QA.interfaceUIMan.SetExitState(false);
        GameController.manager.operatingTipsUI.SetShowState(false);
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        QA.dialogUI.ShowDialog(500533, null);
    }
    /// <summary>
    /// 验证机顶盒答案
    /// </summary>
    void CheckAnswer()
    {
        // The checks run one after another, so each call compares CurValue with the expected value
        // for the current state. For example, from None a value of 11 moves to One; the One check
        // then compares 11 with 16 and stops. A wrong value leaves the state unchanged.
        if (currentstatus == NewDVDStatus.None)
        {
            if (dVDBtn.CurValue == answerList[0])
            {
                this.currentstatus = NewDVDStatus.One;
                dvdBtn.topText1.text = answerList[0].ToString();
                dVDBtn.SetState(currentstatus);
            }
        }
        if (currentstatus == NewDVDStatus.One)
        {
            if (dVDBtn.CurValue == answerList[1])
            {
                this.currentstatus = NewDVDStatus.Two;
                dvdBtn.topText2.text = answerList[1].ToString();
                dVDBtn.SetState(currentstatus);
            }
        }
        if (currentstatus == NewDVDStatus.Two)
        {
            if (dVDBtn.CurValue == answerList[2])
            {
                // The final step has no SetState call, but UpdateUI below still receives the new
                // state.
                this.currentstatus = NewDVDStatus.Three;
                dvdBtn.topText3.text = answerList[2].ToString();
            }
        }
        // Blink moves the light to the group for the new state; its callback runs only when the
        // state is Three.
        Blink(delegate
        {
            if (!isClose)
            {
                // Ending: after 1 s it shows the story UI, slides the page down to y -137, clears
                // isEnd so the speak callbacks go quiet, loops the talking animation and replays
                // dialog 500533. When that dialog ends, a loading screen hides this page and
                // records the task that OnEnable checks.
                Util.DelayExecuteWithSecond(1f, delegate
                {
                    GameController.manager.storyUI.Show();
                    this.transform.DOLocalMove(new Vector3(0, -137, 0), 0.5f, false);
                    isEnd = false;
                    Glitch(false);
                    speakAnimator.gameObject.SetActiveFast(true);
                    speakAnimator.times = -1;
                    speakAnimator.Play();
                    QA.dialogUI.ShowDialog(500533, delegate
                    {
                        GameController.manager.sceneLoadingUI.Show(delegate
                        {
                            QA.interfaceUIMan.HidePage(nameof(ChapterThreeDVD));
                            GameController.manager.sceneLoadingUI.Hide();
                            GameController.manager.storyUI.Hide();
                            QA.taskMan.AddTaskId((int)TaskList.LeaveWithに奈の);
                        });
                    });
                });
                // Set at once, before the delayed ending runs, so a second call within that second
                // cannot schedule it again.
                isClose = true;
            }
        });
        dVDBtn.UpdateUI(currentstatus);
    }
    /// <summary>
    /// 仅播放灯光动画
    /// </summary>
    void Blink(UnityAction callback)
    {
        if (currentstatus == NewDVDStatus.None)
        {
            lightGroup1.StartBlink();
        }
        if (currentstatus == NewDVDStatus.One)
        {
            lightGroup1.StopBlink();
            lightGroup2.StartBlink();
        }
        if (currentstatus == NewDVDStatus.Two)
        {
            lightGroup2.StopBlink();
            lightGroup3.StartBlink();
        }
        if (currentstatus == NewDVDStatus.Three)
        {
            lightGroup3.StopBlink();
            callback?.Invoke();
        }
    }
    /// <summary>
    /// 开始播放回调
    /// </summary>
    /// <param name="info"></param>
    void StartSpeak(DialogContentInfo info)
    {
        if (isEnd)
        {
            if (info.id == (int)DialogContentID.DVDSectionTwoFriend1)
            {
                speakAnimator.gameObject.SetActiveFast(true);
                speakAnimator.times = -1;
                speakAnimator.Play();
            }
            // When the second friend line starts, the dialog is finished automatically and the TV
            // cuts out: snow for 0.5 s, then the no-signal image and sound. After another 1 s a
            // tip appears, and closing it slides the page back to the origin and re-enables exit.
            if (info.id == (int)DialogContentID.DVDSectionTwoFriend2 && isEnd)
            {
                QA.dialogUI.AutoFinishDialog();
                speakAnimator.Stop();
                speakAnimator.gameObject.SetActiveFast(false);
                snowflakesObj.SetActiveFast(true);
                Util.DelayExecuteWithSecond(.5f, delegate
                {
                    snowflakesObj.SetActiveFast(false);
                    nosignalObj.SetActiveFast(true);
                    SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/No signal", false);
                    Util.DelayExecuteWithSecond(1f, delegate
                    {
                        QA.dialogUI.ShowTip("100004_common_208", delegate
                        {
                            this.transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f, false);
                            QA.interfaceUIMan.SetExitState(true);
                        });
                    });
                });
            }
        }
    }
    /// <summary>
    /// 结束播放回调
    /// </summary>
    /// <param name="info"></param>
    void StopSpeak(DialogContentInfo info)
    {
        if (isEnd)
        {
            // The end of the first friend line turns the glitch on; the start of the second line,
            // handled in StartSpeak, replaces the picture with snow and no signal.
            if (info.id == (int)DialogContentID.DVDSectionTwoFriend1)
            {
                Glitch(true);
            }
            if (info.id == (int)DialogContentID.DVDSectionTwoFriend2)
            {
                // One second after the second friend line ends, hides the talking animation and
                // restores the exit and operating tips that OpenTV hid.
                Util.DelayExecuteWithSecond(1f, delegate
                {
                    speakAnimator.gameObject.SetActiveFast(false);
                    speakAnimator.Stop();
                    QA.interfaceUIMan.SetExitState(true);
                    GameController.manager.operatingTipsUI.SetShowState(true);
                });
            }
        }
    }
    /// <summary>
    /// Glitch闪屏
    /// </summary>
    /// <param name="isShow"></param>
    void Glitch(bool isShow)
    {
        // Both shader keywords are switched together, turning those effects on or off on the
        // dvdImageGlitch material.
        var ls_oGlitchKey = new string[] { "CHROMABERR_ON", "GLITCH_ON" };
        foreach (var key in ls_oGlitchKey)
        {
            if(isShow)
            {
                this.dvdImageGlitch.EnableKeyword(key);
            }
            else
            {
                this.dvdImageGlitch.DisableKeyword(key);
            }
        }
    }
    private void OnDisable()
    {
        // Removes the handlers added in OnEnable so a hidden page does not react to later dialog
        // lines.
        QA.dialogUI.startSpeakCallback -= StartSpeak;
        QA.dialogUI.stopSpeakCallback -= StopSpeak;
    }
}
