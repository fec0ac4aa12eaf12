/*
 * Plays a scripted four-act stage show and then hands control back to the player. Start hooks the
 * dialog UI's speak callbacks and subscribes to TheatherMessage; when the message arrives,
 * gameplay UI is hidden, tape sounds start and FirstArt runs. Each act resets the backgrounds,
 * drops and lifts a numbered screen card, opens the curtains and walks roles through moves, turns
 * and dialog lines. It then closes the curtains and starts the next act from a tween callback.
 * curSpeakRole is shared by the two speak callbacks, and isPerformed is set only when the fourth
 * act ends.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static UnityEngine.EventSystems.EventTrigger;

public class TheaterUp : MonoBehaviour
{
    #region 第二幕
    //舞台
    public GameObject theater;
    //角色
    public TheaterRole zcyRole;
    public TheaterRole zypRole;
    public TheaterRole wyRole;
    public TheaterRole zjjRole;
    public TheaterRole pupuRole;
    //小幕布
    public GameObject rightCurtain;
    public GameObject leftCurtain;

    /// <summary>
    /// These arrows are hidden when the show starts and shown again at the end of the fourth act.
    /// </summary>
    public GameObject moveArrowsObj;
    public GameObject consoleArrowsObj;
    /// <summary>
    /// The echo plate is activated before it drops to the local origin. It is deactivated after it
    /// rises to y 370.
    /// </summary>
    public GameObject echoPlateObj;

    //滚动入口
    public ScrollRect scrollRect;
    /// <summary>
    /// Off-stage side positions; roles are placed here before entering or moved here to exit. Only
    /// localPosition is read.
    /// </summary>
    public Transform rigthTransform;
    public Transform leftTransform;
    /// <summary>
    /// The scroll view and vertical scrolling are turned on once the last curtain call finishes.
    /// </summary>
    public TheaterScrollView theaterScrollView;
    //幕牌列表
    public List<GameObject> screenCardList = new List<GameObject>();
    //幕布背景列表
     public List<GameObject> stageBgList = new List<GameObject>();
    //角色的位置的列表
     public List<Transform> stagePosList = new List<Transform>();

    /// <summary>
    /// Set only in the fourth act's closing tween; OnDisable reads it.
    /// </summary>
    private bool isPerformed;
    #endregion
    //当前正在说话的角色
    private TheaterRole curSpeakRole;

    /// <summary>
    /// Kept so OnDestroy can unsubscribe from the message hub.
    /// </summary>
    private TinyMessageSubscriptionToken token;
    /// <summary>
    /// Dialog ids after which the current speaker does a Crowhop when its line stops.
    /// </summary>
    private List<int> crowhopList = new List<int>
    {
        601173
    };
    /// <summary>
    /// Dialog ids after which the current speaker shakes for 2 seconds when its line stops.
    /// </summary>
    private List<int> shakeList = new List<int>
    {
        601163,
        601175,
        601177,
        601183,
        601184
    };
    /// <summary>
    /// 播放第一幕
    /// </summary>
    private void Start()
    {
        // These handlers stay attached until OnDestroy removes them.
        QA.dialogUI.startSpeakCallback += StartSpeak;
        QA.dialogUI.stopSpeakCallback += StopSpeak;
        // The handler ignores the message's contents and only uses its arrival to start the show.
        token = QA.msgHub.Subscribe<TheatherMessage>((m) =>
        {
            consoleArrowsObj.SetActiveFast(false);
            moveArrowsObj.SetActiveFast(false);
            GameUI.instance.ShowBackpackBtn = false;
            GameController.manager.storyUI.ShowBottom();
            GameController.manager.operatingTipsUI.SetShowState(false);
            // The tape read sound plays once at half volume. Its completion starts the looping
            // bottom noise, which is stopped only at the end of the fourth act.
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Tape read", false, 0.5f, 0, () =>
            {
                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Tape Bottom Noise", true, 0.5f);
            });
            FirstArt();
        });
    }
    /// <summary>
    /// First act: the echo plate drops and rises, card 1 is shown, and the theater zooms in while
    /// zcy and zyp play their scene.
    /// </summary>
    private async void FirstArt()
    {
        ResetBackGround();
        stageBgList[0].SetActiveFast(true);
        SoundManager.instance.AsyncPlayEffect("Music/2 ChapterTwo/Section 3/Mechanical operation", false, 1, 0);
        // Each plate move is a one-second tween, separated by 1.68-second pauses.
        await LowerEchoPlate();
        await UniTask.Delay(TimeSpan.FromSeconds(1.68));
        await RaiseEchoPlate();
        await UniTask.Delay(TimeSpan.FromSeconds(1.68));
        LowerScreenCard(1);
        await UniTask.Delay(TimeSpan.FromSeconds(1.68));
        // The zoom to 1.5 over 2 s is not awaited, so it runs alongside the curtain opening and
        // card 1 rising. Scale returns to 1 only at the end of the fourth act.
        DOTween.To(() => theater.transform.localScale, x => theater.transform.localScale = x, new Vector3(1.5f, 1.5f, 1), 2);
        OpenCurtain();
        RaiseScreenCard(1);
        // The awaited move means the look-around starts only after zcy reaches stagePosList[1],
        // 3.8 s later.
        await zcyRole.AsyncMoveToPos(stagePosList[1].localPosition, 3.8f, Ease.OutQuad);
        await zcyRole.AsyncLookAround();

        await QA.dialogUI.AsyncShowDialog(500381);

        // zyp is set at the right entry and faced inward. Its walk is not awaited, so zcy's turn
        // away and back happen during the 3.8 s entrance.
        zypRole.transform.localPosition = rigthTransform.localPosition;
        zypRole.TurnBack(-1);
        zypRole.MoveToPos(stagePosList[4].localPosition, 3.8f);
        await UniTask.Delay(TimeSpan.FromSeconds(0.68));
        zcyRole.TurnBack(-1, 0.38f);
        await UniTask.Delay(TimeSpan.FromSeconds(0.68));
        await zcyRole.AsyncTurnBack(1, 0.38f);
        await QA.dialogUI.AsyncShowDialog(500382);

        // Both roles walk for 3.8 s at the same time. Only zyp's move is awaited, and zcy's is
        // expected to end together with it.
        zcyRole.MoveToPos(stagePosList[2].localPosition, 3.8f);
        await zypRole.AsyncMoveToPos(stagePosList[3].localPosition, 3.8f);

        await QA.dialogUI.AsyncShowDialog(500383);
        await zypRole.AsyncTurnBack(1, 0.38f);
        await QA.dialogUI.AsyncShowDialog(500384);
        await zypRole.AsyncMoveToPos(stagePosList[4].localPosition, 3.8f);
        await QA.dialogUI.AsyncShowDialog(500385);
        await zypRole.AsyncTurnBack(-1, 0.38f);
        await UniTask.Delay(TimeSpan.FromSeconds(1.2));

        await zypRole.AsyncTurnBack(1, 0.38f);
        await QA.dialogUI.AsyncShowDialog(500386);
        await QA.dialogUI.AsyncShowDialog(500387);

        await zypRole.AsyncTurnBack(-1, 0.38f);
        await zypRole.AsyncMoveToPos(stagePosList[3].localPosition, 3.8f);
        await QA.dialogUI.AsyncShowDialog(500388);
        await zypRole.AsyncTurnBack(1, 0.38f);
        await zypRole.AsyncMoveToPos(rigthTransform.localPosition, 4);
        // The curtain and card 0 both fall over one second. Card 0 covers the stage between acts,
        // and zcy is moved to the left entry while it is down.
        DownCurtain();
        LowerScreenCard(0, () =>
        {
            zcyRole.transform.localPosition = leftTransform.localPosition;
            RaiseScreenCard(0, () =>
            {
                SecondAct();
            });
        });
    }

    /// <summary>
    /// 播第二幕
    /// </summary>
    private async void SecondAct()
    {
        // ResetBackGround hides every card as well. LowerScreenCard activates card 2 again before
        // dropping it.
        ResetBackGround();
        stageBgList[1].SetActiveFast(true);
        LowerScreenCard(2);
        // Moves with a duration of 0 set the starting layout while the card covers the stage.
        zypRole.MoveToPos(rigthTransform.localPosition, 0);
        zypRole.TurnBack(-1);
        wyRole.MoveToPos(stagePosList[2].localPosition, 0);
        // This one-second wait matches the card's one-second drop, so the card is fully down
        // before it rises.
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        RaiseScreenCard(2);
       
        // The scene body runs only after the one-second curtain tween completes, plus a further
        // 1.26 s pause.
        OpenCurtain(async () =>
        {
            await UniTask.Delay(TimeSpan.FromSeconds(1.26));
            await wyRole.AsyncLookAround();
            await QA.dialogUI.AsyncShowDialog(500389);
            await zypRole.AsyncMoveToPos(stagePosList[4].localPosition, 5f);
            await QA.dialogUI.AsyncShowDialog(500390);
            await zypRole.AsyncMoveToPos(stagePosList[3].localPosition, 3);
            await QA.dialogUI.AsyncShowDialog(500391);
            await wyRole.AsyncTurnBack(-1, 0.38f);
            await QA.dialogUI.AsyncShowDialog(500392);
            await wyRole.AsyncTurnBack(1, 0.38f);
            await QA.dialogUI.AsyncShowDialog(500437);
            await zypRole.AsyncTurnBack(1, 0.38f);
            // zyp's exit is not awaited; the curtain waits for wy's 5 s walk to the right edge.
            zypRole.MoveToPos(rigthTransform.localPosition, 3);
            await wyRole.AsyncMoveToPos(rigthTransform.localPosition, 5);

            DownCurtain();
            LowerScreenCard(0, () =>
            {
                RaiseScreenCard(0, () =>
                {
                    ThirdAct();
                });
            });

        });
    }

    /// <summary>
    /// 播第三幕
    /// </summary>
    private async void ThirdAct()
    {
        ResetBackGround();
        stageBgList[1].SetActiveFast(true);
        LowerScreenCard(3);
        wyRole.MoveToPos(stagePosList[1].localPosition, 0);
        zjjRole.MoveToPos(stagePosList[2].localPosition, 0);
        zjjRole.TurnBack(-1);
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        RaiseScreenCard(3);
        // Pads starts at volume 0 and fades linearly to 0.6 over 2 s.
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Pads", false, 0);
        SoundManager.instance.ChangeEffectVolume("Music/2 ChapterTwo/Section 3/Pads", 0.6f, 2f, null, Ease.Linear);

        // This act chains callbacks instead of awaits: the curtain opens, then a 2 s delay, then
        // dialogs 500393 and 500395, then the curtain comes down and the next act starts.
        OpenCurtain(() =>
        {
            Util.DelayExecuteWithSecond(2f, () => 
            {
                QA.dialogUI.ShowDialog(500393, () =>
                {
                    QA.dialogUI.ShowDialog(500395, () =>
                    {
                        DownCurtain();
                        LowerScreenCard(0, () =>
                        {
                            RaiseScreenCard(0, () =>
                            {
                                FourthAct();
                            });
                        });
                    });
                });
            });
        });


    }

    /// <summary>
    /// 播第四幕
    /// </summary>
    private async void FourthAct()
    {
        ResetBackGround();
        // wy is sent to the left entry so it is off stage for this act.
        wyRole.MoveToPos(leftTransform.localPosition, 0);
        stageBgList[2].SetActiveFast(true);
        LowerScreenCard(4);
        zjjRole.MoveToPos(stagePosList[5].localPosition, 0);
       
        pupuRole.MoveToPos(stagePosList[4].localPosition, 0);
        zcyRole.MoveToPos(stagePosList[3].localPosition, 0);
        zcyRole.TurnBack(-1);
        pupuRole.TurnBack(-1);
        zjjRole.TurnBack(1);
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        RaiseScreenCard(4);
        OpenCurtain(async () =>
        {
            await QA.dialogUI.AsyncShowDialog(500397);
            await QA.dialogUI.AsyncShowDialog(500398);
            await QA.dialogUI.AsyncShowDialog(500399);
            // The shake is not awaited. The 2-second delay that follows lets it run its full
            // length.
            zjjRole.SlightlyShaking(2);
            await UniTask.Delay(TimeSpan.FromSeconds(2));
            await QA.dialogUI.AsyncShowDialog(500400);
            await zcyRole.AsyncTurnBack(1, 0.38f);
            await QA.dialogUI.AsyncShowDialog(500401);
            await zcyRole.AsyncTurnBack(-1, 0.38f);
            await QA.dialogUI.AsyncShowDialog(500402);
            await zjjRole.AsyncLookAround();
            await QA.dialogUI.AsyncShowDialog(500403);
            await QA.dialogUI.AsyncShowDialog(500404);
            await QA.dialogUI.AsyncShowDialog(500405);
            await zjjRole.AsyncTurnBack(-1, 0.38f);
        
            // zjj is squashed to 0.65 height over one linear second and then deactivated.
            await DOTween.To(() => zjjRole.transform.localScale, x => zjjRole.transform.localScale = x, new Vector3(1, 0.65f, 1), 1).SetEase(Ease.Linear);
            zjjRole.gameObject.SetActiveFast(false);
            await QA.dialogUI.AsyncShowDialog(500406);
            zcyRole.MoveToPos(stagePosList[6].localPosition, 2);
            await pupuRole.AsyncMoveToPos(stagePosList[3].localPosition, 2);
            await QA.dialogUI.AsyncShowDialog(500407);
            // pupu starts its exit only after its turn completes.
            pupuRole.TurnBack(1, 0.38f, () =>
            {
                pupuRole.MoveToPos(rigthTransform.localPosition, 3.8f);
            });
            // The ending hangs on zcy's 4.5 s exit callback, not on pupu's walk.
            zcyRole.MoveToPos(leftTransform.localPosition, 4.5f, () =>
            {
                DownCurtain();
                LowerScreenCard(0, () =>
                {
                    // The theater zooms back from 1.5 to 1 over 2 s. Player controls, UI, the exit
                    // state and the achievement are restored only when that zoom completes.
                    DOTween.To(() => theater.transform.localScale, x => theater.transform.localScale = x, Vector3.one, 2).OnComplete(() =>
                    {
                        RaiseScreenCard(0);
                        isPerformed = true;
                        moveArrowsObj.SetActiveFast(true);
                        consoleArrowsObj.SetActiveFast(true);
                        GameUI.instance.ShowBackpackBtn = true;
                        GameController.manager.operatingTipsUI.SetShowState(true);
                        QA.interfaceUIMan.SetExitState(true);
                        GameController.manager.storyUI.Hide();
                        SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 3/Tape Bottom Noise");
                        GameController.manager.steamAchi.UnlockAchievements("Tragic Encore");
                    });
                    // These two lines run as soon as card 0 is down, before the zoom-out finishes.
                    theaterScrollView.enabled = true;
                    scrollRect.vertical = true;
                });
            });
        });
    }



    /// <summary>
    /// 设置当前发言角色
    /// </summary>
    /// <param name="info"></param>
    private void SetCurSpeakRole(DialogContentInfo info)
    {
        // Maps the dialog's roleId to a stage role. For roleId 8, 10 or any unlisted id,
        // curSpeakRole is left unchanged. So if zyp spoke last and a roleId 8 line starts, zyp
        // animates again.
        switch (info.roleId)
        {
            case 1://普
                curSpeakRole = zcyRole;
                break;
            case 6://妮
                curSpeakRole = zypRole;
                break;
            case 7:
                curSpeakRole = pupuRole;
                break;
            case 9://王雨
                curSpeakRole = wyRole;
                break;
            case 8:
            case 10:
                break;
            case 11://哲
                curSpeakRole = zjjRole;
                break;

        }
    }

    /// <summary>
    /// 开始说话的时候播
    /// </summary>
    /// <param name="info"></param>
    private void StartSpeak(DialogContentInfo info)
    {
        // Only lines flagged isSpeak choose a speaker and start the mouth animation.
        if (info.isSpeak)
        {
            SetCurSpeakRole(info);
            curSpeakRole?.Speak(2.8f, 0.38f, 0.38f);
        }
    }

    /// <summary>
    ///  停止说话的时候调
    /// </summary>
    /// <param name="info"></param>
    private void StopSpeak(DialogContentInfo info)
    {
        // curSpeakRole stays null until the first speaking line with a mapped roleId.
        if (curSpeakRole == null)
        {
            return;
        }
        curSpeakRole.StopSpeak();
        if (crowhopList.Contains(info.id))
        {
            curSpeakRole.Crowhop(13.8f, 0.38f, 0.38f, null);
        }
        if (shakeList.Contains(info.id))
        {
            curSpeakRole.SlightlyShaking(2);
        }
    }

    /// <summary>
    /// 重置背景物体的显隐
    /// </summary>
    private void ResetBackGround()
    {
        // Hides every background and card. Callers then show one background, and LowerScreenCard
        // reactivates its own card.
        for (int i = 0; i < stageBgList.Count; i++)
        {
            stageBgList[i].SetActiveFast(false);
        }
        for (int i = 0; i < screenCardList.Count; i++)
        {
            screenCardList[i].SetActiveFast(false);
        }
    }

    /// <summary>
    /// 拉开帷幕
    /// </summary>
    private void OpenCurtain(Util.NoneParamFunction callback = null)
    {
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Pull the opening cloth", false);
        
        // Only the left curtain carries the callback. The right curtain's tween has the same
        // one-second length, so both finish together.
        DOTween.To(() => rightCurtain.transform.localScale, x => rightCurtain.transform.localScale = x, new Vector3(0.38f, 1, 1), 1);
        DOTween.To(() => leftCurtain.transform.localScale, x => leftCurtain.transform.localScale = x, new Vector3(0.38f, 1, 1), 1).OnComplete(() =>
        {
            callback?.Invoke();
        });
    }

    /// <summary>
    /// 放下帷幕
    /// </summary>
    private void DownCurtain(Util.NoneParamFunction callback = null)
    {
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Pull the opening cloth", false);
        DOTween.To(() => rightCurtain.transform.localScale, x => rightCurtain.transform.localScale = x, new Vector3(1, 1, 1), 1);
        DOTween.To(() => leftCurtain.transform.localScale, x => leftCurtain.transform.localScale = x, new Vector3(1, 1, 1), 1).OnComplete(() =>
        {
            callback?.Invoke();
        });
    }

    /// <summary>
    /// 提升电子屏
    /// </summary>
    private async UniTask RaiseEchoPlate()
    {
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Curtain lifting and lowering", false);
        // Awaiting the tween holds the caller until the plate reaches y 370. Then the plate is
        // hidden until LowerEchoPlate shows it again.
        await DOTween.To(() => echoPlateObj.transform.localPosition, x => echoPlateObj.transform.localPosition = x, new Vector3(0, 370f, 0), 1);
        echoPlateObj.SetActiveFast(false);
    }

    /// <summary>
    /// 提升屏幕
    /// </summary>
    private void RaiseScreenCard(int id, Util.NoneParamFunction callback = null)
    {
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Curtain lifting and lowering", false);
        // The card rises to y 121 and is deactivated before the callback runs. The next act is
        // chained from that callback.
        DOTween.To(() => screenCardList[id].transform.localPosition, x => screenCardList[id].transform.localPosition = x, new Vector3(0, 121f, 0), 1).OnComplete(() =>
        {
            screenCardList[id].SetActiveFast(false);
            callback?.Invoke();
        });
    }

    /// <summary>
    /// 放下电子屏
    /// </summary>
    private async UniTask LowerEchoPlate()
    {
        echoPlateObj.SetActiveFast(true);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Curtain lifting and lowering", false);
        await DOTween.To(() => echoPlateObj.transform.localPosition, x => echoPlateObj.transform.localPosition = x, Vector3.zero, 1);
    }

    /// <summary>
    /// 放下屏幕
    /// </summary>
    /// <param name="callback"></param>
    private void LowerScreenCard(int id, Util.NoneParamFunction callback = null)
    {
        // The card is activated first so its one-second descent to the local origin can be seen.
        screenCardList[id].SetActiveFast(true);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Curtain lifting and lowering", false);
        DOTween.To(() => screenCardList[id].transform.localPosition, x => screenCardList[id].transform.localPosition = x, Vector3.zero, 1).OnComplete(() =>
        {
            callback?.Invoke();
        });
    }

    /// <summary>
    /// Once the show has finished, each disable adds task 300389.
    /// </summary>
    private void OnDisable()
    {
        if (isPerformed)
        {
            QA.taskMan.AddTaskId(300389);
        }
    }
    /// <summary>
    /// Undoes all three subscriptions made in Start.
    /// </summary>
    private void OnDestroy()
    {
        QA.dialogUI.startSpeakCallback -= StartSpeak;
        QA.dialogUI.stopSpeakCallback -= StopSpeak;
        QA.msgHub.Unsubscribe(token);
    }
}
