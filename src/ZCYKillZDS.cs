/*
 * Runs a timed click QTE over a paused Spine stab animation, then plays one of several stab
 * endings chosen from the plot branch and the QTE result. OnEnable resets the progress fills and
 * blocks Escape. Start freezes the skeleton on "judao-1" and shows dialog 500691; when that dialog
 * closes, an 8-second single-click QTE starts and the ending is scheduled for 8 seconds later.
 * While the QTE runs, Update scrubs the frozen animation toward the QTE percent and drives the
 * timer, progress and smoke visuals. Each ending plays "zhadao-1" or "zhadao-2", fades in a blood
 * image, usually shows a dialog, then hides page "ChapterFourKillZDS" under the loading screen and
 * raises event O10_1, O10_2 or O10_3. isQTEEnd and testNumber are the state shared between the QTE
 * callbacks, the ending branches and Update.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using DG.Tweening;

public class ZCYKillZDS : MonoBehaviour
{
    public SkeletonGraphic killZDSSkeletonGrapics;
    /// <summary>
    /// Once true, Update still refreshes the fills and smoke but returns before touching the
    /// animation. It is set by the QTE's second callback, by the Success branch and by the fallback
    /// after the ending branches.
    /// </summary>
    private bool isQTEEnd;
    /// <summary>
    /// Length in seconds of "judao-1", read in Start. Update maps CurPercent 0–100 onto
    /// 0..totalTime.
    /// </summary>
    private float totalTime;
    /// <summary>
    /// Counts seconds while the QTE runs, is reset to 0 on every click, and is wrapped back by 5
    /// whenever it passes 5.
    /// </summary>
    private float noClickTimer;
    /// <summary>
    /// Becomes true only after dialog 500691 closes; until then Update returns early, after
    /// refreshing the fills.
    /// </summary>
    private bool startQTE;
    public Button downImage;
    public GameObject pcClickImage;
    public GameObject consoleClickImage;
    /// <summary>
    /// Filled with Timer / 8 every frame, matching the 8 seconds passed to the QTE.
    /// </summary>
    public Image timeScheduleImage;
    /// <summary>
    /// Filled with CurPercent / 100 every frame.
    /// </summary>
    public Image clickScheduleImage;
    /// <summary>
    /// Only set in the Success branch, to the fraction reached at the 8-second mark.
    /// </summary>
    public Image clickScheduleImage1;
    /// <summary>
    /// Scaled to one and faded to opaque white after a heavy stab ("zhadao-2").
    /// </summary>
    public Image bigBloodImage;
    /// <summary>
    /// Scaled to one and faded to opaque white after a light stab ("zhadao-1").
    /// </summary>
    public Image smallBloodImage;
    /// <summary>
    /// Its fill is tweened in the Success branch, and Update uses that fill to place the smoke.
    /// </summary>
    public Image blackBloodImage;
    /// <summary>
    /// The width of this rect times blackBloodImage's fill gives the smoke's x offset from -280.
    /// </summary>
    public RectTransform blackImageRect;

    public Transform b_SmokeTrans;
    public GameObject b_SmokeObj;

    /// <summary>
    /// Holds the QTE percent as a 0–1 fraction captured at the 8-second mark, for example
    /// CurPercent 73 → 0.73. The Success branch overwrites it, to 1 or by adding 0.5, and compares
    /// it with 0.99 to choose a heavy or light stab.
    /// </summary>
    private float testNumber=0;


    /// <summary>
    /// Assigned only once the base UI layer can be found under this transform.
    /// </summary>
    KeystrokeLayer layer;


    private void OnEnable()
    {
        // The layer lookup and SetExitState(false, layer) are passed to Util.DelayExecuteByMono
        // together with a check that FindBaseUILayer returns non-null, so they wait on the layer
        // being found instead of running straight away.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            QA.interfaceUIMan.SetExitState(false, layer);
        }, () =>
        {
            return null != KeystrokeManager.FindBaseUILayer(transform);
        });

        // Clears the end flag, the click timer and all three fills, so each enable starts the bars
        // from 0.
        Reset();
        QA.operatingTipsUI.SetShowState(false);
        if (null != GameUI.instance.layer)
        {
            // Escape stays disabled during this scene; EventTriggerScene turns it back on when the
            // player enters its trigger.
            GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
        }
    }

    private void Reset()
    {
        isQTEEnd = false;
        noClickTimer = 0;
        timeScheduleImage.fillAmount = 0;
        clickScheduleImage.fillAmount = 0;
        clickScheduleImage1.fillAmount = 0;
    }

    private void Start()
    {
        // A time scale of 0 freezes the skeleton, so the animation only moves when Update shifts
        // AnimationStart and AnimationEnd by hand.
        killZDSSkeletonGrapics.timeScale = 0;
        killZDSSkeletonGrapics.AnimationState.Event += KillZDSAnimationEventFinish;
        killZDSSkeletonGrapics.AnimationState.SetAnimation(0, "judao-1", false);
        // Setting both start and end to 0 holds "judao-1" on its first frame until the QTE moves
        // them.
        killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart = 0;
        killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationEnd = 0;
        // The duration is read from the skeleton data rather than from the track, giving the full
        // clip length for Update's percent-to-time mapping.
        totalTime = killZDSSkeletonGrapics.skeletonDataAsset.GetAnimationStateData().SkeletonData.FindAnimation("judao-1").Duration;
        GameController.manager.qteUI.singleClickQTEUI.ConfigData("001");
        
        // Closing dialog 500691 is what starts everything else: the QTE flag, the 8-second result
        // timer and the QTE display.
        QA.dialogUI.ShowDialog(500691, ()=> {
            startQTE = true;
            // The 8-second delay matches the 8 given to singleClickQTEUI.Show, so the result is
            // read when the QTE time is up.
            Util.DelayExecuteWithSecond(8, () => {

                testNumber = GameController.manager.qteUI.singleClickQTEUI.CurPercent / 100f;
                // Fail ending: after 0.5 s, CurPercent is tweened down by 30 over 3 s, and the
                // value it lands on picks the outcome. For example, 40 → 10 gives a light stab and
                // O10_2, while 25 → -5 is clamped to 0 and gives dialog 500689 and O10_1.
                if (QA.plotBranchMan.GetEnding(false, true) == KillType.Fail)
                {
                    Debug.LogError("纯善");
                    float endPercent = GameController.manager.qteUI.singleClickQTEUI.CurPercent - 30;

                    Util.DelayExecuteWithSecond(0.5f, () =>
                    {
                        DOTween.To(() => GameController.manager.qteUI.singleClickQTEUI.CurPercent, (x) =>
                        {
                            GameController.manager.qteUI.singleClickQTEUI.CurPercent = x;
                        }, endPercent, 3).OnComplete(() =>
                        {
                            // endPercent can be negative, so the value is clamped at 0 first. The
                            // two checks that follow are then exclusive: above 0 leads to a stab,
                            // exactly 0 leads to the no-stab path.
                            if (GameController.manager.qteUI.singleClickQTEUI.CurPercent <= 0)
                            {
                                GameController.manager.qteUI.singleClickQTEUI.CurPercent = 0;
                            }
                            if (GameController.manager.qteUI.singleClickQTEUI.CurPercent > 0)
                            {
                                SoundManager.instance.PlayEffect("Music/4 ChapterFinal/Knife");
                                killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart = 0;
                                killZDSSkeletonGrapics.AnimationState.SetAnimation(0, "zhadao-1", false);
                                SoundManager.instance.PlayEffect("Music/4 ChapterFinal/Knife");
                                // Returning the time scale to 1 lets the newly set "zhadao-1" play
                                // at normal speed instead of staying frozen.
                                killZDSSkeletonGrapics.timeScale = 1;

                                // The blood starts fading in 2 s after the stab begins, and its
                                // dialog waits for the 3 s colour fade to finish.
                                Util.DelayExecuteWithSecond(2, () =>
                                {
                                    smallBloodImage.gameObject.transform.DOScale(new Vector3(1, 1, 1), 5);
                                    smallBloodImage.DOColor(new Color(1, 1, 1, 1), 3).OnComplete(() =>
                                    {
                                        QA.dialogUI.ShowDialog(500692,() =>
                                        {
                                            // The page is hidden and the next event raised inside
                                            // the loading screen's callback, so the switch happens
                                            // behind it.
                                            GameController.manager.sceneLoadingUI.Show(() =>
                                            {
                                                QA.interfaceUIMan.HidePage("ChapterFourKillZDS");
                                                QA.eventTriggerCtrl.HandleEventWithId("O10_2");
                                            });
                                        });
                                    });
                                });
                            }

                            if (GameController.manager.qteUI.singleClickQTEUI.CurPercent <= 0)
                            {
                                Debug.LogError("纯善结局");
                                QA.dialogUI.ShowDialog(500689, () =>
                                {
                                    GameController.manager.sceneLoadingUI.Show(() =>
                                    {
                                        QA.interfaceUIMan.HidePage("ChapterFourKillZDS");
                                        QA.eventTriggerCtrl.HandleEventWithId("O10_1");
                                    });
                                });
                            }
                        });
                    });
                }

                // Commonly ending, decided on the percent at the 8-second mark. Exactly 0 gives
                // dialog 500692 and O10_1. Above 99% gives a heavy stab and O10_3. Any other value
                // gives a light stab and O10_2. For example, 100 → 1.0 is heavy, while 99 → 0.99
                // is not above 0.99 and so is light.
                if (QA.plotBranchMan.GetEnding(false, true) == KillType.Commonly)
                {
                    Debug.LogError("一般");
                    if (GameController.manager.qteUI.singleClickQTEUI.CurPercent == 0)
                    {
                        QA.dialogUI.ShowDialog(500692, () =>
                        {
                            GameController.manager.sceneLoadingUI.Show(() =>
                            {
                                QA.interfaceUIMan.HidePage("ChapterFourKillZDS");
                                QA.eventTriggerCtrl.HandleEventWithId("O10_1");
                            });
                        });
                    }
                    else if (GameController.manager.qteUI.singleClickQTEUI.CurPercent / 100f != 0)
                    {
                        if (GameController.manager.qteUI.singleClickQTEUI.CurPercent / 100f > 0.99f)
                        {
                            Debug.LogError("一般重刀");
                            killZDSSkeletonGrapics.AnimationState.SetAnimation(0, "zhadao-2", false);
                            SoundManager.instance.PlayEffect("Music/4 ChapterFinal/Knife");
                            killZDSSkeletonGrapics.timeScale = 1;

                            Util.DelayExecuteWithSecond(2, () =>
                            {
                                // AnimationStart is reset 2 s after the stab, together with the
                                // start of the blood fade.
                                killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart = 0;
                                bigBloodImage.gameObject.transform.DOScale(new Vector3(1, 1, 1), 3);
                                bigBloodImage.DOColor(new Color(1, 1, 1, 1), 3).OnComplete(() =>
                                {
                                    QA.dialogUI.ShowDialog(500696, () =>
                                    {
                                        GameController.manager.sceneLoadingUI.Show(() =>
                                        {
                                            QA.interfaceUIMan.HidePage("ChapterFourKillZDS");
                                            QA.eventTriggerCtrl.HandleEventWithId("O10_3");
                                        });
                                    });
                                });
                            });
                        }
                        else
                        {
                            Debug.LogError("一般轻刀");
                            killZDSSkeletonGrapics.AnimationState.SetAnimation(0, "zhadao-1", false);
                            SoundManager.instance.PlayEffect("Music/4 ChapterFinal/Knife");
                            killZDSSkeletonGrapics.timeScale = 1;

                            Util.DelayExecuteWithSecond(2, () =>
                            {
                                killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart = 0;
                                smallBloodImage.gameObject.transform.DOScale(new Vector3(1, 1, 1), 5);
                                smallBloodImage.DOColor(new Color(1, 1, 1, 1), 5).OnComplete(() =>
                                {
                                    QA.dialogUI.ShowDialog(500692, () =>
                                    {
                                        GameController.manager.sceneLoadingUI.Show(() =>
                                        {
                                            QA.interfaceUIMan.HidePage("ChapterFourKillZDS");
                                            QA.eventTriggerCtrl.HandleEventWithId("O10_2");
                                        });
                                    });
                                });
                            });
                        }
                    }
                }

                // Success ending: at 50% or more, the black blood fills to 1 and testNumber
                // becomes 1, so the heavy stab follows. Below 50%, testNumber gains 0.5 and the
                // fill tweens to that value; for example, 30% → 0.3 + 0.5 = 0.8, which gives a
                // light stab.
                if (QA.plotBranchMan.GetEnding(false, true) == KillType.Success)
                {


                    Debug.LogError("纯恶");
                    if (GameController.manager.qteUI.singleClickQTEUI.CurPercent >= 50)
                    {
                        // The reached fraction is shown on the second bar before testNumber is
                        // overwritten below.
                        clickScheduleImage1.fillAmount = testNumber;
                        b_SmokeObj.SetActiveFast(true);
                        // Tweening this fill moves the smoke across in Update over the 3 s; once
                        // it finishes, both progress bars fade out.
                        blackBloodImage.DOFillAmount(1, 3f).OnComplete(() =>
                            {
                                clickScheduleImage.DOColor(new Color(1, 1, 1, 0), 2);
                                clickScheduleImage1.DOColor(new Color(1, 1, 1, 0), 2);
                            });
                        // Stops Update from scrubbing the current track while the stab animation
                        // replaces it.
                        isQTEEnd = true;
                        testNumber = 1;
                        SoundManager.instance.PlayEffect("Music/ChapterFour/409/Stabbed hard");
                        Util.DelayExecuteWithSecond(2, () =>
                        {
                            // testNumber was just set to 1, so this heavy-stab path is the one
                            // taken here.
                            if (testNumber > 0.99f)
                            {
                                Debug.LogError("纯恶重刀");
                                killZDSSkeletonGrapics.AnimationState.SetAnimation(0, "zhadao-2", false);
                                SoundManager.instance.PlayEffect("Music/4 ChapterFinal/Knife");
                                killZDSSkeletonGrapics.timeScale = 1;

                                Util.DelayExecuteWithSecond(2, () =>
                                {
                                    killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart = 0;
                                    bigBloodImage.gameObject.transform.DOScale(new Vector3(1, 1, 1), 3);
                                    bigBloodImage.DOColor(new Color(1, 1, 1, 1), 3).OnComplete(() =>
                                    {
                                        QA.dialogUI.ShowDialog(500696, () =>
                                        {
                                            GameController.manager.sceneLoadingUI.Show(() =>
                                            {
                                                QA.interfaceUIMan.HidePage("ChapterFourKillZDS");
                                                QA.eventTriggerCtrl.HandleEventWithId("O10_3");
                                            });
                                        });
                                    });
                                });
                            }
                            else
                            {
                                Debug.LogError("纯恶轻刀");
                                killZDSSkeletonGrapics.AnimationState.SetAnimation(0, "zhadao-1", false);
                                SoundManager.instance.PlayEffect("Music/4 ChapterFinal/Knife");
                                killZDSSkeletonGrapics.timeScale = 1;

                                Util.DelayExecuteWithSecond(2, () =>
                                {
                                    killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart = 0;
                                    smallBloodImage.gameObject.transform.DOScale(new Vector3(1, 1, 1), 5);
                                    smallBloodImage.DOColor(new Color(1, 1, 1, 1), 5).OnComplete(() =>
                                    {
                                        QA.dialogUI.ShowDialog(500692,() =>
                                        {
                                            GameController.manager.sceneLoadingUI.Show(() =>
                                            {
                                                QA.interfaceUIMan.HidePage("ChapterFourKillZDS");
                                                QA.eventTriggerCtrl.HandleEventWithId("O10_2");
                                            });
                                        });
                                    });
                                });
                            }
                            
                            
                        });
                    }
                    else
                    {
                        // The pre-bonus fraction is shown first, then 0.5 is added; the heavy or
                        // light choice waits for the 3 s fill tween to finish.
                        clickScheduleImage1.fillAmount = testNumber;

                        testNumber += 0.5f;
                        b_SmokeObj.SetActiveFast(true);
                        blackBloodImage.DOFillAmount(testNumber, 3f).OnComplete(() =>
                        {
                            clickScheduleImage.DOColor(new Color(1, 1, 1, 0), 2);
                            clickScheduleImage1.DOColor(new Color(1, 1, 1, 0), 2);
                            if (testNumber > 0.99f)
                            {
                                // Unlike the other heavy-stab paths, this one goes straight to the
                                // loading screen after the blood fade, without a dialog.
                                Debug.LogError("狐狸重刀");
                                killZDSSkeletonGrapics.AnimationState.SetAnimation(0, "zhadao-2", false);
                                SoundManager.instance.PlayEffect("Music/4 ChapterFinal/Knife");
                                killZDSSkeletonGrapics.timeScale = 1;

                                Util.DelayExecuteWithSecond(2, () =>
                                {
                                    killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart = 0;
                                    bigBloodImage.gameObject.transform.DOScale(new Vector3(1, 1, 1), 5);
                                    bigBloodImage.DOColor(new Color(1, 1, 1, 1), 5).OnComplete(() =>
                                    {
                                        GameController.manager.sceneLoadingUI.Show(() =>
                                        {
                                            QA.interfaceUIMan.HidePage("ChapterFourKillZDS");
                                            QA.eventTriggerCtrl.HandleEventWithId("O10_3");
                                        });
                                    });
                                });
                            }
                            else
                            {
                                Debug.LogError("狐狸轻刀");
                                killZDSSkeletonGrapics.AnimationState.SetAnimation(0, "zhadao-1", false);
                                SoundManager.instance.PlayEffect("Music/4 ChapterFinal/Knife");
                                killZDSSkeletonGrapics.timeScale = 1;

                                Util.DelayExecuteWithSecond(2, () =>
                                {
                                    killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart = 0;
                                    smallBloodImage.gameObject.transform.DOScale(new Vector3(1, 1, 1), 5);
                                    smallBloodImage.DOColor(new Color(1, 1, 1, 1), 5).OnComplete(() =>
                                    {
                                        QA.dialogUI.ShowDialog(500692, () =>
                                        {
                                            GameController.manager.sceneLoadingUI.Show(() =>
                                            {
                                                QA.interfaceUIMan.HidePage("ChapterFourKillZDS");
                                                QA.eventTriggerCtrl.HandleEventWithId("O10_2");
                                            });
                                        });
                                    });
                                });
                            }
                        });
                        
                        
                        SoundManager.instance.PlayEffect("Music/ChapterFour/409/Stabbed hard");
                    }
                    // Returning here skips the fallback below, which the Fail and Commonly
                    // branches still reach.
                    return;
                }
                // Runs right after the Fail and Commonly branches have scheduled their delayed
                // work, and for any other ending value. It stops the scrubbing and lets "judao-1"
                // play at normal speed up to 1.34 s, until a scheduled stab replaces it.
                isQTEEnd = true;
                killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationEnd = 1.34f;
                killZDSSkeletonGrapics.timeScale = 1;

            });
            // An 8-second single-click QTE. The first callback given runs per click; the second
            // sets isQTEEnd.
            GameController.manager.qteUI.singleClickQTEUI.Show(8, null, null, () => 
            {
                // Resetting to scale 1 before each pulse stops rapid clicks from stacking the 1.2
                // scale-up.
                downImage.transform.localScale = Vector3.one;
                downImage.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.1f).OnComplete(() =>
                {
                    downImage.transform.localScale = Vector3.one;
                });
                // Each click restarts the idle count.
                noClickTimer = 0;
            }, () => 
            {
                isQTEEnd = true;
            }, ClickQTEType.None);

        }); 
    }

    /// <summary>
    /// Subscribed in Start to the skeleton's Spine events; it takes no action on them.
    /// </summary>
    public void KillZDSAnimationEventFinish(TrackEntry trackEntry, Spine.Event e)
    {
    }

    void Update()
    {
        // Runs every frame, even before the QTE starts and after it ends. For example, Timer 4 →
        // fill 0.5.
        timeScheduleImage.fillAmount = GameController.manager.qteUI.singleClickQTEUI.Timer / 8;
        clickScheduleImage.fillAmount = GameController.manager.qteUI.singleClickQTEUI.CurPercent / 100;

        
        // The smoke's x follows the black blood fill: with a rect width of 560 and a fill of 0.5,
        // x = -280 + 280 = 0.
        b_SmokeTrans.localPosition = new Vector3(-280, 0, 0) +  new Vector3(blackImageRect.rect.width* blackBloodImage.fillAmount,0,0);

        if (isQTEEnd || !startQTE)
        {
            return;
        }

        if (startQTE)
        {
            noClickTimer += Time.deltaTime;
        }

        // Subtracting 5, rather than resetting to 0, keeps the overshoot past 5 seconds.
        if (noClickTimer > 5)
        {
            noClickTimer -= 5;
        }

        // The click prompt is re-chosen every frame, so switching between console and PC input
        // swaps the prompt mid-QTE.
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            consoleClickImage.SetActiveFast(true);
            pcClickImage.SetActiveFast(false);
        }
        else
        {
            pcClickImage.SetActiveFast(true);
            consoleClickImage.SetActiveFast(false);
        }

        // Maps the percent to animation time; for example, CurPercent 50 with totalTime 2 gives
        // 1.0 s.
        float nowTime = GameController.manager.qteUI.singleClickQTEUI.CurPercent / 100 * totalTime;
        // Start and end move by the same step and both began at 0, so they stay equal and the
        // frozen skeleton holds one pose that creeps toward nowTime. Forward steps are 0.003 per
        // frame and backward steps 0.005, about 0.18 s and 0.3 s of animation per second at 60
        // fps, each clamped to 0..totalTime.
        if (!Mathf.Approximately(killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart, nowTime))
        {
            if (nowTime > killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart)
            {
                killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart = Mathf.Clamp(killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart + 0.003f, 0, totalTime);

                killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationEnd = Mathf.Clamp(killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationEnd + 0.003f, 0, totalTime);
            }
            else
            {
                killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart = Mathf.Clamp(killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationStart - 0.005f, 0, totalTime);
                killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationEnd = Mathf.Clamp(killZDSSkeletonGrapics.AnimationState.GetCurrent(0).AnimationEnd - 0.005f, 0, totalTime);
            }
        }
    }
}
