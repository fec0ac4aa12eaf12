/*
 * Runs a four-round argument scene. Each round plays an opening dialog, then either shows three
 * answer choices at once or waits for the confute button. That button reveals the choices and, 0.5
 * seconds later, an 8-second countdown. Picking a choice changes curScore, plays the injured
 * animations and camera effects, and chains follow-up dialogs back into EnterNextQuestion; the
 * last round chains into CheckResult instead. OnEnable binds controller input to a keystroke layer
 * that moves the shared selectedItem cyclically through selectionItemList, and Update moves the
 * timer marker, the smoothed score bar and the scrolling background every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;
using System.Collections;
using System;
using DG.Tweening;
using TinyMessenger;
using InControl;

//当小狐狸撒谎时，将会有8秒钟的选择时间
public class ChapterFourFoxLie : MonoBehaviour
{
    public GameObject scoreParent;
    public Image scoreImage;
    public GameObject timeParent;
    public Image timeImage;
    public Transform timeImageTrans;
    public RectTransform timeImageRect;
    public Button confuteBtn;
    public RawImage img;
    /// <summary>
    /// Static, so every instance shares one current selection; the Action1 handler clicks it, and
    /// the Command and Vertical handlers move it.
    /// </summary>
    public static SelectionItem selectedItem;//当前被选中的UI

    public Image maskImage;
    public List<SelectionItem> selectionItemList;
    public GameObject bloodObj;
    public Image lieImage;

    /// <summary>
    /// Starts at the midpoint, 16 of 32. The round deltas in ShowQuestion reach at most 16+3+5+3+5
    /// = 32 and at least 16-3-5-3-5 = 0, and CheckResult needs strictly more than 16.
    /// </summary>
    private int curScore = 16;
    /// <summary>
    /// Denominator for the score bar only; CheckResult never reads it. Each countdown timeout adds
    /// 5, so a ratio of 16/32 = 0.5 drops to 16/37, about 0.43.
    /// </summary>
    private int totalScore = 32;
    /// <summary>
    /// Countdown length in seconds, and also the divisor that turns remaining time into the timer
    /// fill.
    /// </summary>
    private float totalTime = 8;
    /// <summary>
    /// Starts at -1 so the first EnterNextQuestion raises it to 0. It indexes dialogIdList,
    /// showConfuteList and selectionIdList in parallel.
    /// </summary>
    private int questionIndex = -1;
    /// <summary>
    /// One opening dialog per round; its Count of 4 is where EnterNextQuestion stops, and Count - 1
    /// marks the last round for the timeout path.
    /// </summary>
    private List<int> dialogIdList = new List<int>() { 500814, 500815, 500816, 500817 };
    private SkeletonAnimation huliDissBodySkeletonData;
    private SkeletonAnimation huliDissPawSkeletonData;
    private KeystrokeLayer layer;

    async void OnEnable()
    {
        // Each deferred block pairs an action with a predicate that tests for the object the
        // action needs, so the skeleton lookups and the input bindings wait on those objects being
        // found.
        Util.DelayExecuteByMono(this, () =>
        {
            // Cached for HideSelection, which switches both skeletons to injured and back to idle.
            huliDissBodySkeletonData = Util.Find<SkeletonAnimation>("huli-diss-body_SkeletonData", -1);
            huliDissPawSkeletonData = Util.Find<SkeletonAnimation>("huli-diss-paw_SkeletonData", -1);
        }, () => 
        {
            return Util.Find<SkeletonAnimation>("huli-diss-body_SkeletonData", -1) != null;
        });

        // Cast from the shared message dictionary entry "plotBranch"; the cast throws if the entry
        // has another type. CheckResult writes the chosen branch into it.
        plotBranchInfoMidMsgInfo = (PlotBranchInfoMidMsgInfo)GameController.manager.midMsgInfoDict["plotBranch"];

        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            QA.interfaceUIMan.SetExitState(false, layer);
            GameController.manager.operatingTipsUI.SetShowState(false);

            // Only the second handler slot is used. The confute button takes priority while it is
            // active; otherwise the highlighted choice is clicked, and with nothing selected
            // nothing happens.
            layer.RegisterHandle(InputControlType.Action1, null, (inputControl) =>
            {
                if (confuteBtn.gameObject.activeInHierarchy)
                {
                    confuteBtn.onClick.Invoke();
                }
                else if (selectedItem != null)
                {
                    selectedItem.ClickSelf();
                }
            });

            // Only the first handler slot is used. A positive value steps forward and anything
            // else steps back, wrapping around: with 3 items, index 2 goes to (2+1)%3 = 0 and
            // index 0 goes to (0-1+3)%3 = 2. With nothing selected, forward picks the first item
            // and back picks the last.
            layer.RegisterHandle(InputControlType.Command, ((InputControl inputControl) =>
            {
                if(inputControl.Value > 0)
                {
                    if(selectedItem != null)
                    {
                        var index = (selectionItemList.IndexOf(selectedItem) + 1) % selectionItemList.Count;

                        selectedItem = selectionItemList[index];
                    }
                    else
                    {
                        selectedItem = selectionItemList[0];
                    }
                }
                else
                {
                    if(selectedItem != null)
                    {
                        // Count is added before the modulo because C# % keeps the sign, so (0-1)%3
                        // would give -1 and an invalid index.
                        var index = (selectionItemList.IndexOf(selectedItem) - 1 + selectionItemList.Count) % selectionItemList.Count;

                        selectedItem = selectionItemList[index];
                    }
                    else
                    {
                        selectedItem = selectionItemList[selectionItemList.Count - 1];
                    }
                }
            }), null);

            // The Vertical axis repeats the same wrap-around stepping: the first delegate steps
            // forward and the second steps back.
            layer.RegisterAxis("Vertical", () =>
            {
                if (selectedItem != null)
                {
                    var index = (selectionItemList.IndexOf(selectedItem) + 1) % selectionItemList.Count;

                    selectedItem = selectionItemList[index];
                }
                else
                {
                    selectedItem = selectionItemList[0];
                }
            }, () =>
            {
                if (selectedItem != null)
                {
                    var index = (selectionItemList.IndexOf(selectedItem) - 1 + selectionItemList.Count) % selectionItemList.Count;

                    selectedItem = selectionItemList[index];
                }
                else
                {
                    selectedItem = selectionItemList[selectionItemList.Count - 1];
                }
            }, null);
        }, () =>
        {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        });

        await SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/bfgbfg21");
    }

    private void Start()
    {
        // EnterNextQuestion below runs right away, while this 2-second mask fade is still going;
        // the camera gather and the confute listener are only set up when the fade completes.
        maskImage.DOFade(0, 2).OnComplete(() =>
        {
            GameController.manager.cameraEffect.PlayGather(0.3f, 0.4f, 0, RalnoVik.CameraType.UI_CAMERA);

            // The click hides the button, reveals timer and score, and shows the choices
            // immediately; the countdown is scheduled 0.5 seconds later.
            confuteBtn.onClick.AddListener(() =>
            {
                confuteBtn.gameObject.SetActiveFast(false);
                timeParent.gameObject.SetActiveFast(true);
                scoreParent.gameObject.SetActiveFast(true);

                SoundManager.instance.PlayEffect("Music/4 ChapterFinal/hkjj21");
                Util.DelayExecuteWithSecond(0.5f, () =>
                {
                    // Rechecked after the delay. A choice made within those 0.5 seconds has
                    // already set answered, so no countdown starts for a round that is over.
                    if (showConfuteList[questionIndex] && !answered)
                    {
                        timeCoroutine = StartCoroutine(StartCountDown());
                        SoundManager.instance.PlayEffect("Music/4 ChapterFinal/timess", true);
                    }
                });
                ShowQuestion();
            });
        });

        EnterNextQuestion();
    }

    private List<System.Object> argsList;
    /// <summary>
    /// Rounds 1 and 3 (true) wait for the confute button and get the countdown. Rounds 0 and 2 show
    /// their choices as soon as the opening dialog closes and have no time limit.
    /// </summary>
    private List<bool> showConfuteList = new List<bool>() { false, true, false, true };
    /// <summary>
    /// Ends a round: it blocks further clicks, sets answered and stops the countdown. The chosen
    /// item flies off and carries the callback, while every other item hides. Passing -1, as the
    /// timeout does, matches no item, so all choices hide, the callback goes unused and no injured
    /// animation or camera effect plays.
    /// </summary>
    private void HideSelection(int selectIndex, Util.NoneParamFunction callback = null)
    {
        for (int i = 0; i < selectionItemList.Count; i++)
        {
            selectionItemList[i].GetComponent<Image>().raycastTarget = false;
        }

        // Read by the delayed check in the confute listener, so a late countdown cannot start once
        // a choice is made.
        answered = true;

        if(timeCoroutine != null)
        {
            StopCoroutine(timeCoroutine);
        }

        for (int i = 0; i < selectionItemList.Count; i++)
        {
            if (i == selectIndex)
            {
                SoundManager.instance.PlayEffect("Music/4 ChapterFinal/hkjj21");
                selectionItemList[i].Fly(callback);

                huliDissBodySkeletonData.SetAnimation("injured", false);

                AddCameraEffect();
                timeParent.SetActiveFast(false);
                huliDissPawSkeletonData.SetAnimation("injured", false);

                // Both skeletons go back to idle one second after the hit.
                Util.DelayExecuteWithSecond(1, () => 
                {
                    huliDissBodySkeletonData.SetAnimation("idle");
                    huliDissPawSkeletonData.SetAnimation("idle");
                });
            }
            else
            {
                selectionItemList[i].Hide();
            }
        }
    }

    private void AddCameraEffect()
    {
        // The shake clears itself in its completion callback, removing shake from both cameras.
        // The double-image effect is removed by a separate one-second timer.
        GameController.manager.cameraEffect.PlayShake(2, RalnoVik.CameraType.UI_CAMERA, () =>
        {
            GameController.manager.cameraEffect.RemoveShake(RalnoVik.CameraType.BOTH);
        });

        GameController.manager.cameraEffect.PlayDoubleImage(1, -0.02f, -0.0137f, -0.02f, RalnoVik.CameraType.UI_CAMERA);

        Util.DelayExecuteWithSecond(1, () =>
        {
            GameController.manager.cameraEffect.RemoveDoubleImage(RalnoVik.CameraType.UI_CAMERA);
        });
    }

    /// <summary>
    /// Hides blood, lie image, timer and all choices; choices reappear only through the Show calls
    /// at the end of ShowQuestion.
    /// </summary>
    private void Reset()
    {
        bloodObj.SetActiveFast(false);
        lieImage.gameObject.SetActiveFast(false);

        timeParent.SetActiveFast(false);

        for (int i = 0; i < selectionItemList.Count; i++)
        {
            selectionItemList[i].gameObject.SetActiveFast(false);
        }
    }

    /// <summary>
    /// Advances to the next round: resets visuals, refills the timer, clears answered and plays the
    /// round's opening dialog. Past the last round it returns right after Reset, leaving everything
    /// hidden; the chapter ends through CheckResult, reached from the round-3 handlers and the
    /// last-round timeout.
    /// </summary>
    private void EnterNextQuestion()
    {
        Reset();

        timeImage.fillAmount = 1;
        answered = false;

        questionIndex++;
        if (questionIndex >= dialogIdList.Count)
        {
            return;
        }

        QA.dialogUI.ShowDialog(dialogIdList[questionIndex], () =>
        {
            // Runs when the opening dialog closes. Rounds with a confute step show the button and
            // wait for it; the others show their choices directly.
            confuteBtn.gameObject.SetActiveFast(showConfuteList[questionIndex]);
            if (showConfuteList[questionIndex] == false)
            {
                ShowQuestion();
            }
        });

        // Restores the raycast targets that HideSelection turned off at the end of the previous
        // round.
        for (int i = 0; i < selectionItemList.Count; i++)
        {
            selectionItemList[i].GetComponent<Image>().raycastTarget = true;
        }
    }

    /// <summary>
    /// Localisation keys for the three choices of each round, indexed by questionIndex; the key
    /// 100005_dialog_251 recurs in rounds 1, 2 and 3.
    /// </summary>
    private List<List<string>> selectionIdList = new List<List<string>>()
    {
        new List<string>(){ "100005_dialog_223", "100005_dialog_228", "100005_dialog_233" },
        new List<string>(){ "100005_dialog_242", "100005_dialog_247", "100005_dialog_251" },
        new List<string>(){ "100005_dialog_262", "100005_dialog_251", "100005_dialog_272" },
        new List<string>(){ "100005_dialog_287", "100005_dialog_293", "100005_dialog_251" },
    };
    /// <summary>
    /// Kept so HideSelection can stop the countdown when a choice is made.
    /// </summary>
    private Coroutine timeCoroutine;
    private bool answered;

    /// <summary>
    /// Drains totalTime by the frame delta after each frame and mirrors it in the timer fill, so
    /// after 2 of 8 seconds the fill is 6/8 = 0.75. The loop exits once the time drops below zero.
    /// A timeout counts as no answer: all choices hide, totalScore grows by 5 while curScore stays,
    /// and one second later a dialog leads on.
    /// </summary>
    private IEnumerator StartCountDown()
    {
        float curTime = totalTime;

        while (curTime >= 0)
        {
            yield return new WaitForEndOfFrame();
            curTime -= Time.deltaTime;
            timeImage.fillAmount = curTime / totalTime;
        }

        timeParent.gameObject.SetActiveFast(false);
        HideSelection(-1);
        totalScore += 5;

        Util.DelayExecuteWithSecond(1, () =>
        {
            // Index 3 equals Count - 1, so a timeout there shows the final dialog and CheckResult
            // instead of advancing.
            if(questionIndex == dialogIdList.Count - 1)
            {
                QA.dialogUI.ShowDialog(500840, () =>
                {
                    CheckResult();
                });
                return;
            }

            QA.dialogUI.ShowDialog(500833, () =>
            {
                EnterNextQuestion();
            });
        });
    }

    /// <summary>
    /// Binds each of the three choices to a handler for the current round, then shows them with
    /// localised text. Every handler changes curScore first and then calls HideSelection with its
    /// own index; its follow-up dialogs run from the chosen item's Fly callback. Deltas by round: 0
    /// is +3, +3, -3; 1 is +5, -3, -5; 2 is -3, -3, +3; 3 is +5, -3, -5.
    /// </summary>
    private void ShowQuestion()
    {
        scoreParent.gameObject.SetActiveFast(true);

        switch (questionIndex)
        {
            case 0:
                selectionItemList[0].SetContent(() =>
                {
                    curScore += 3;
                    HideSelection(0, () =>
                    {
                        QA.dialogUI.ShowDialog(500827, () =>
                        {
                            EnterNextQuestion();
                        });
                    });
                });

                selectionItemList[1].SetContent(() =>
                {
                    curScore += 3;
                    HideSelection(1, () =>
                    {
                        QA.dialogUI.ShowDialog(500828, () =>
                        {
                            EnterNextQuestion();
                        });
                    });
                });

                selectionItemList[2].SetContent(() =>
                {
                    curScore -= 3;
                    HideSelection(2, () =>
                    {
                        QA.dialogUI.ShowDialog(500829, () =>
                        {
                            EnterNextQuestion();
                        });
                    });
                });
                break;
            case 1:
                selectionItemList[0].SetContent(() =>
                {
                    curScore += 5;
                    HideSelection(0, () =>
                    {
                        QA.dialogUI.ShowDialog(500830, () =>
                        {
                            EnterNextQuestion();
                        });
                    });
                });

                // This choice, like the same one in round 3, plays the lie effect before its two
                // dialogs.
                selectionItemList[1].SetContent(() =>
                {
                    curScore -= 3;
                    HideSelection(1, () =>
                    {
                        ShowLieEffect(() =>
                        {
                            QA.dialogUI.ShowDialog(500831, () =>
                            {
                                QA.dialogUI.ShowDialog(500842, () =>
                                {
                                    EnterNextQuestion();
                                });
                            });
                        });
                    });
                }); 

                selectionItemList[2].SetContent(() =>
                {
                    curScore -= 5;
                    HideSelection(2, () =>
                    {
                        QA.dialogUI.ShowDialog(500832, () =>
                        {
                            EnterNextQuestion();
                        });
                    });
                });
                break;
            case 2:
                selectionItemList[0].SetContent(() =>
                {
                    curScore -= 3;
                    HideSelection(0, () =>
                    {
                        QA.dialogUI.ShowDialog(500834, () =>
                        {
                            EnterNextQuestion();
                        });
                    });
                });
                selectionItemList[1].SetContent(() =>
                {
                    curScore -= 3;
                    HideSelection(1, () =>
                    {
                        QA.dialogUI.ShowDialog(500835, () =>
                        {
                            EnterNextQuestion();
                        });
                    });
                });
                selectionItemList[2].SetContent(() =>
                {
                    curScore += 3;
                    HideSelection(2, () =>
                    {
                        QA.dialogUI.ShowDialog(500836, () =>
                        {
                            EnterNextQuestion();
                        });
                    });
                });
                break;
            // Round 3 is the last, so every choice here ends in CheckResult rather than
            // EnterNextQuestion.
            case 3:
                selectionItemList[0].SetContent(() =>
                {
                    curScore += 5;
                    HideSelection(0, () =>
                    {
                        QA.dialogUI.ShowDialog(500837, () =>
                        {
                            CheckResult();
                        });
                    });
                });
                selectionItemList[1].SetContent(() =>
                {
                    curScore -= 3;
                    HideSelection(1, () =>
                    {
                        ShowLieEffect(() =>
                        {
                            QA.dialogUI.ShowDialog(500838, () =>
                            {
                                QA.dialogUI.ShowDialog(500841, () =>
                                {
                                    CheckResult();
                                });
                            });
                        });
                    });
                });
                selectionItemList[2].SetContent(() =>
                {
                    curScore -= 5;
                    HideSelection(2, () =>
                    {
                        QA.dialogUI.ShowDialog(500839, () =>
                        {
                            CheckResult();
                        });
                    });
                });
                break;
        }

        // Shows one item per key of the round (three), so selectionItemList needs at least three
        // entries, matching the fixed indices 0 to 2 bound above.
        for (int i = 0; i < selectionIdList[questionIndex].Count; i++)
        {
            selectionItemList[i].Show(I18NManager.instance.GetText(selectionIdList[questionIndex][i]));
        }
    }

    /// <summary>
    /// Blood appears at once. One second later the lie image appears at ten times its size and
    /// shrinks to normal over 0.5 seconds, then stays for 3 more seconds. After that both are
    /// hidden and the callback runs, about 4.5 seconds in all.
    /// </summary>
    private void ShowLieEffect(Util.NoneParamFunction callback)
    {
        bloodObj.SetActiveFast(true);

        // Scaled while still hidden by Reset, so it is already at ten times its size when it
        // becomes active.
        lieImage.transform.localScale = new Vector3(10, 10, 10);
        SoundManager.instance.PlayEffect("Music/4 ChapterFinal/jkin11");
        Util.DelayExecuteWithSecond(1, () =>
        {
            lieImage.gameObject.SetActiveFast(true);
            DOTween.To(() => lieImage.transform.localScale, x => lieImage.transform.localScale = x, Vector3.one, 0.5f).OnComplete(() =>
            {
                Util.DelayExecuteWithSecond(3, () => 
                {
                    lieImage.gameObject.SetActiveFast(false);
                    bloodObj.SetActiveFast(false);

                    callback?.Invoke();
                });
            });
        });
    }

    /// <summary>
    /// Picks the ending from curScore alone: above 16 takes the first branch, and 16 or below takes
    /// the second. For example, +3, +5, -3, -3 gives 18 and the first branch, while +3, a timeout,
    /// -3 and a timeout stay at 16 and take the second. Each branch shows its dialog, then fires
    /// its event, unlocks its achievement and stores the flag. It hides this page one second after
    /// showing the loading screen.
    /// </summary>
    private void CheckResult()
    {
        if (curScore > 16)
        {
            QA.dialogUI.ShowDialog(500819, () =>
            {
                QA.eventTriggerCtrl.HandleEventWithId("O7_2");
                Debug.LogError("善");
                GameController.manager.steamAchi.UnlockAchievements("Turn Over A New Leaf");

                // Written to both the plot branch manager's info and the record fetched in
                // OnEnable; the other branch writes false to both.
                QA.plotBranchMan.info.isGoodAndEvil = true;
                plotBranchInfoMidMsgInfo.plotBranchInfo.isGoodAndEvil = true;

                GameController.manager.sceneLoadingUI.AsyncShow();

                Util.DelayExecuteWithSecond(1, () =>
                {
                    QA.interfaceUIMan.HidePage("ChapterFourFoxLie");
                    GameController.manager.sceneLoadingUI.AsyncHide();
                });
            });
        }
        else
        {
            QA.dialogUI.ShowDialog(500820, () =>
            {
                QA.eventTriggerCtrl.HandleEventWithId("O7_1");
                Debug.LogError("饿");
                GameController.manager.steamAchi.UnlockAchievements("A New Man");

                QA.plotBranchMan.info.isGoodAndEvil = false;
                plotBranchInfoMidMsgInfo.plotBranchInfo.isGoodAndEvil = false;

                GameController.manager.sceneLoadingUI.AsyncShow();

                Util.DelayExecuteWithSecond(1, () =>
                {
                    QA.interfaceUIMan.HidePage("ChapterFourFoxLie");
                    GameController.manager.sceneLoadingUI.AsyncHide();
                });
            });
        }
    }

    private PlotBranchInfoMidMsgInfo plotBranchInfoMidMsgInfo;

    /// <summary>
    /// The timer marker follows the fill edge: at fill 1 it sits at x = -321 plus the full bar
    /// width, and at fill 0 it sits at -321. The score bar eases toward curScore/totalScore,
    /// closing roughly a sixth of the gap per frame at 60 frames per second.
    /// </summary>
    private void Update()
    {
        Debug.LogError(curScore);

        //倒计时条一直缩小
        timeImageTrans.localPosition = new Vector3(-321, 0, 0) + new Vector3(timeImageRect.rect.width * timeImage.fillAmount, 0, 0);
        //右侧选项分数条变化
        scoreImage.fillAmount = Mathf.Lerp(scoreImage.fillAmount, (float)curScore / totalScore, Time.deltaTime * 10);

        MoveBg();
    }

    /// <summary>
    /// Scrolls the raw image's UV offset horizontally at a rate equal to its own world x position
    /// per second. At x = 0.2 the texture shifts 0.2 UV units each second; at x = 0 it stands
    /// still.
    /// </summary>
    private void MoveBg()
    {
        img.uvRect = new Rect(img.uvRect.position + new Vector2(img.transform.position.x, 0) * Time.deltaTime, img.uvRect.size);
    }
}
