/*
 * Plays a scripted dining-table scene in one of two variants and reports whether it ended well.
 * OnEnable picks the variant from the current section, subscribes to the dialog UI's speak start
 * and stop events, and calls Show; StartSoundEffect then fades in from a black mask and hands off
 * to Day02Step1 or Day03Step1. Each step starts the next from dialog-close callbacks,
 * sound-completion callbacks, tween completions and realtime delays, so the order of the scene
 * lives entirely in these nested callbacks. Both variants end in ClosePrefab, which passes a bool
 * to the callback stored by Show and hides the page.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DinningTableTalkController : MonoBehaviour {
    
    /// <summary>
    /// CurSpeakRole uses zhuRole while the back view is active and zhuRoleFront while the front
    /// view is active; the other two roles are used in both views.
    /// </summary>
    public DinningRole puRole;
    public DinningRole yanRole;
    public DinningRole zhuRole;
    public DinningRole zhuRoleFront;
    public CanvasGroup puCanvasGroup;
    public CanvasGroup yanCanvasGroup;
    public CanvasGroup zhuCanvasGroup;
    public Image zhuLeftHandImage;
    /// <summary>
    /// Read by index: yanCups and puCups need at least two entries, with [0] faded out and [1]
    /// faded in to swap them.
    /// </summary>
    public List<Image> yanCups;
    public List<Image> puCups;
    /// <summary>
    /// YanPuDrinkEat fades indices 0 to 3, so this list needs at least four entries.
    /// </summary>
    public List<Image> shaomais;
    /// <summary>
    /// Full-screen cover: alpha 1 hides the scene and alpha 0 shows it, and most steps snap it with
    /// zero-duration fades.
    /// </summary>
    public Image maskImage;
    public CanvasGroup backCanvasGroup;
    /// <summary>
    /// Driven only by SetZhuBack: alpha 0 while isZhuBack is true and alpha 1 once it is false.
    /// </summary>
    public CanvasGroup frontCanvasGroup;
    /// <summary>
    /// Its "_BlurIntensity" property is tweened up during the opening steps and snapped back to 0
    /// by Show and at the end of Day02Step5.
    /// </summary>
    public Material zhuMaterial;
    [Header("六峰山相关")]
    public Image zdsImage;
    /// <summary>
    /// ZDSKill moves this down and fades it out.
    /// </summary>
    public CanvasGroup fallImage;
    public CanvasGroup liufengshanCanvasGroup;

    /// <summary>
    /// Set only by StartSpeak when a line is spoken; StopSpeak acts on whichever role was set last.
    /// </summary>
    private DinningRole curSpeakRole;
    /// <summary>
    /// Read by CurSpeakRole when a line starts, so a view switch later in that line does not change
    /// who speaks.
    /// </summary>
    private bool isZhuBack = true;
    /// <summary>
    /// Stored by Show and invoked by ClosePrefab with true for success or false for failure.
    /// </summary>
    private Util.BoolParamFunction dialogResultCallback;
    private DinningTalkEnum dinningTalkEnum;
    private KeystrokeLayer layer;
    /// <summary>
    /// Its key counts failed DAY03 endings, and the OnEnable result handler reads and increments
    /// it.
    /// </summary>
    private CommonMidMsgInfo<int> dinningTableTalkInfo;

    /// <summary>
    /// Dialog content ids whose end returns to the back view 0.6 s later.
    /// </summary>
    private List<int> backList = new List<int>
    {
        600560,
        600567
    };

    /// <summary>
    /// Dialog content ids whose start returns to the back view 0.6 s later.
    /// </summary>
    private List<int> startBackList = new List<int>
    {
        600590,
        600607
    };
    
    /// <summary>
    /// Dialog content ids whose end switches to the front view 0.6 s later with a 0.3 s fade.
    /// </summary>
    private List<int> frontList = new List<int>
    {
        600551,
        600564
    };
    
    /// <summary>
    /// Ids added to this list and the next two make StopSpeak set the current speaker's expression
    /// with a 0.15 s tween.
    /// </summary>
    private List<int> changeToWatchList = new List<int>
    {
        
    };
    
    private List<int> changeToNormalList = new List<int>
    {
        
    };
    
    private List<int> changeToAfraidList = new List<int>
    {
        
    };

    /// <summary>
    /// DAY03 is the default, and only section 200002 selects DAY02. In the result handler, DAY02
    /// acts only on success by firing event C17. DAY03 failure removes task 10320, increments the
    /// stored key and fires D20, and it unlocks an achievement once the key reaches 2. For example,
    /// a first failure moves the key from 0 to 1 and unlocks nothing, and a second moves it to 2
    /// and unlocks. DAY03 success unlocks a different achievement.
    /// </summary>
    private void OnEnable() {
        dinningTableTalkInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<int>>("dinningTableTalk");
        layer = KeystrokeManager.FindBaseUILayer(transform);
        QA.interfaceUIMan.SetExitState(false, layer);
        dinningTalkEnum = DinningTalkEnum.DAY03;
        if (GameController.manager.envInfo.curSection == 200002) {
            dinningTalkEnum = DinningTalkEnum.DAY02;
        }

        // These handlers are added on every enable, so OnDisable must remove them or they would
        // stack and fire twice on the next visit.
        QA.dialogUI.startSpeakCallback += StartSpeak;
        QA.dialogUI.stopSpeakCallback += StopSpeak;
        
        SoundManager.instance.PlayMusic("Music/1 ChapterOne/Section 2/ylppzcyduihua", 0.15f);
        
        // Show stores this lambda, and ClosePrefab calls it once the scene ends.
        Show(dinningTalkEnum, result => {
            SoundManager.instance.StopMusic();
            SoundManager.instance.StopEffect("Music/0 Prologue/chirping");
            if (dinningTalkEnum == DinningTalkEnum.DAY02) {
                if (result) {
                    QA.eventTriggerCtrl.HandleEventWithId("C17");
                }
            } else {
                if (!result) {
                    QA.taskMan.RemoveTask(10320);
                    dinningTableTalkInfo.key++;
                    if (dinningTableTalkInfo.key >= 2) {
                        GameController.manager.steamAchi.UnlockAchievements("Mood Killer");
                    }
                    QA.eventTriggerCtrl.HandleEventWithId("D20");
                } else {
                    GameController.manager.steamAchi.UnlockAchievements("Fragmented Memories");
                }
            }
        });
        
        // A new keystroke layer is pushed here, and OnDisable pops it.
        QA.keystrokeMan.PushNewKeystorkeLayer(transform.name, false);
        QA.operatingTipsUI.SetShowState(false);
    }
    
    /// <summary>
    /// Undoes OnEnable: unsubscribes the speak handlers, pops the pushed keystroke layer, shows the
    /// operating tips again and removes the base layer found on enable.
    /// </summary>
    private void OnDisable() {
        QA.dialogUI.startSpeakCallback -= StartSpeak;
        QA.dialogUI.stopSpeakCallback -= StopSpeak;

        QA.keystrokeMan.PopTopKeystorkeLayer();
        QA.operatingTipsUI.SetShowState(true);
        QA.keystrokeMan.RemoveLayer(layer);
    }
    
    /// <summary>
    /// Zero-duration tweens snap the blur to 0 and hide the front layer, so each run starts from
    /// the back view with no blur whatever the previous run left behind. StartSoundEffect then runs
    /// the intro and chooses the day's first step.
    /// </summary>
    public void Show(DinningTalkEnum dinningTalkEnum, Util.BoolParamFunction dialogResultCallback) {
        this.dialogResultCallback = dialogResultCallback;
        this.dinningTalkEnum = dinningTalkEnum;
        zhuMaterial.DOFloat(0, "_BlurIntensity", 0).SetEase(Ease.Linear);
        SetZhuBack(true);
        GameController.manager.cameraEffect.PlayNoise(0.21f);
        StartSoundEffect();
    }

    /// <summary>
    /// The 13 s zoom to 1.1 and the blur ramp to 1.8 run alongside the dialogs and are not awaited.
    /// After dialog 500238 both side roles look for 3.5 s, then return to normal with blinking
    /// restarted at staggered 0.6 s and 1 s offsets. Dialog 500239 follows a second later, and 3 s
    /// after it closes the eating and drinking animation leads into Day03Step2.
    /// </summary>
    public void Day03Step1() {
        backCanvasGroup.transform.DOScale(1.1f, 13).SetEase(Ease.Linear);
        zhuMaterial.DOFloat(1.8f, "_BlurIntensity", 13).SetEase(Ease.Linear);
        QA.dialogUI.ShowDialog(500238, () => {
            yanRole.StopBlink();
            puRole.StopBlink();
            yanRole.ChangeState(RoleStatusEnum.WATCH, 0.8f);
            puRole.ChangeState(RoleStatusEnum.WATCH, 0.8f);
            Util.DelayExecuteWithSecondsRealtime(3.5f, () => {
                Util.DelayExecuteWithSecondsRealtime(0.6f, () => {
                    yanRole.RandomBlink();
                });
                Util.DelayExecuteWithSecondsRealtime(1f, () => {
                    puRole.RandomBlink();
                });
                yanRole.ChangeState(RoleStatusEnum.NORMAL, 0.8f);
                puRole.ChangeState(RoleStatusEnum.NORMAL, 0.8f);
                Util.DelayExecuteWithSecondsRealtime(1f, () => {
                    QA.dialogUI.ShowDialog(500239, () => {
                        puRole.ChangeState(RoleStatusEnum.NORMAL, 0.8f);
                        Util.DelayExecuteWithSecondsRealtime(3, () => {
                            YanPuDrinkEat(Day03Step2);
                        });
                    });
                });
            });
        });
    }

    /// <summary>
    /// Holds both choices of DAY03. Only the answer checked as {1} continues; any other answer goes
    /// to Fail, which ends the scene with false. Before the first question PuPuTel removes one
    /// role, and the front view fades in over 0.15 s. The second question comes only after the
    /// whole ZDSKill sequence has called back.
    /// </summary>
    private void Day03Step2() {
        Util.DelayExecuteWithSecondsRealtime(1f, () => {
            zhuRoleFront.ChangeState(RoleStatusEnum.NORMAL, 0f);
            QA.dialogUI.ShowDialog(500240, () => {
                PuPuTel(() => {
                    SetZhuBack(false, 0.15f);
                    QA.dialogUI.ShowDialog(500241, () => {
                        if (!QA.dialogUI.IsAnswerCorrect(new List<int>{1})) {
                            Fail();
                            return;
                        }
                        ZDSKill(() => {
                            QA.dialogUI.ShowDialog(500245, () => {
                                if (!QA.dialogUI.IsAnswerCorrect(new List<int>{1})) {
                                    Fail();
                                    return;
                                }
                                Day03Step3();
                            });
                        }); 
                    });
                });
            });
        });
    }

    /// <summary>
    /// The two sounds start together with the camera fail effect. When that effect calls back, the
    /// mask snaps to black and two sounds play one after the other, and ClosePrefab(false) runs
    /// only when the second one finishes, so the length of the ending depends on those clips.
    /// </summary>
    private void Fail() {
        SoundManager.instance.PlayEffect("Music/0 Prologue/tinnitus", false, 0.3f, 0);
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Whine Feedback 01short", false, 0.3f, 0);
        GameController.manager.cameraEffect.DiningTalkBlurMovieFailEffect(() => {
            maskImage.DOFade(1, 0).OnComplete(() => {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/openLock", false, 1, 0, () => {
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/ZCHfootstepshome1", false, 1f, 0, () => {
                        ClosePrefab(false);
                    });
                });
            });
        });
    }

    /// <summary>
    /// PuPuBack first restores the role removed in Day03Step2. After the last dialog both side
    /// roles fade out, and 2 s later the mask darkens over 3 s. Meanwhile chairMove2 starts at the
    /// same moment as the chairs chain, and ClosePrefab(true) runs 0.5 s after the door sound
    /// finishes.
    /// </summary>
    private void Day03Step3() {
        PuPuBack(() => {
            Util.DelayExecuteWithSecondsRealtime(1f, () => {
                yanRole.ChangeState(RoleStatusEnum.WATCH, 0.8f);
                Util.DelayExecuteWithSecondsRealtime(1, () => {
                    QA.dialogUI.ShowDialog(500246, () => {
                        puRole.ChangeState(RoleStatusEnum.AFRAID, 0.8f);
                        Util.DelayExecuteWithSecondsRealtime(1, () => {
                            QA.dialogUI.ShowDialog(500247, () => {
                                puRole.ChangeState(RoleStatusEnum.NORMAL, 0.8f);
                                QA.dialogUI.ShowDialog(500248, () => {
                                    Util.DelayExecuteWithSecondsRealtime(1f, () => {
                                        puCanvasGroup.DOFade(0, 0.38f).SetEase(Ease.Linear);
                                        yanCanvasGroup.DOFade(0, 0.5f).SetEase(Ease.Linear);
                                        Util.DelayExecuteWithSecondsRealtime(2, () => {
                                            maskImage.DOFade(1, 3);        
                                        });
                                        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/chairs", false, 1, 0, () => {
                                            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/ppdiminuendo", false, 1, 0, () => {
                                                Util.DelayExecuteWithSecondsRealtime(0.5f, () => {
                                                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/colse door 020", false, 0.5f, 0, () => {
                                                        Util.DelayExecuteWithSecondsRealtime(0.5f, () => {
                                                            ClosePrefab(true);
                                                        });
                                                    });
                                                });
                                            });
                                        });
                                        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/chairMove2", false, 1, 0);
                                    });
                                });
                            });
                        });
                    });
                });
            });
        });
    }

    /// <summary>
    /// Hands four callbacks to the camera tilt-shift effect. The last one waits 1 s and then calls
    /// callback, which is how Day03Step2 learns the sequence is over. The second-to-last ramps the
    /// looping breathing sound down to 0 instead of stopping it.
    /// </summary>
    private void ZDSKill(Util.NoneParamFunction callback) {
        SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/chirping", 0, 3);
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/Whine Feed145", false, 1, 0);
        GameController.manager.cameraEffect.DinningBlurTiltShiftEffect(() => {
            SoundManager.instance.PlayEffect("Music/0 Prologue/Little white boat", false, 1, 0);
            liufengshanCanvasGroup.DOFade(1, 2).SetEase(Ease.Linear);
        }, () => {
            // Started looping at volume 0 and raised to 1 over 3 s, so it fades in rather than
            // starting at full volume.
            SoundManager.instance.PlayEffect("Music/0 Prologue/USBDiver Breathing In Air 51", true, 0, 0);
            SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/USBDiver Breathing In Air 51", 1, 3);
            // This dialog has no close callback and is closed by AutoFinishDialog after 3.2 s
            // rather than by the player.
            QA.dialogUI.ShowDialog(500243);
            Util.DelayExecuteWithSecondsRealtime(3.2f, () => {
                QA.dialogUI.AutoFinishDialog(true);
            });
            // The move to y = -798 takes 0.5 s, and the 0.1 s fade starts at 0.4 s, so the image
            // is fully faded just as it reaches the end of the move.
            fallImage.GetComponent<RectTransform>().DOLocalMoveY(-798f, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                
            });
            Util.DelayExecuteWithSecondsRealtime(0.4f, () => {
                fallImage.DOFade(0, 0.1f);
            });
        }, () => {
            SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/USBDiver Breathing In Air 51", 0, 3);
            liufengshanCanvasGroup.DOFade(0, 1).SetEase(Ease.Linear);
        }, () => {
            Util.DelayExecuteWithSecondsRealtime(1f, () => {
                callback?.Invoke();
            });
        });
    }

    /// <summary>
    /// Uses the same 13 s zoom and blur opening as DAY03, then plays the PuHitYan timeline and
    /// starts Day02Step2 1 s after it calls back.
    /// </summary>
    public void Day02Step1() {
        backCanvasGroup.transform.DOScale(1.1f, 13).SetEase(Ease.Linear);
        zhuMaterial.DOFloat(1.8f, "_BlurIntensity", 13).SetEase(Ease.Linear);
        QA.dialogUI.ShowDialog(500228, () => {
            PuHitYan(() => {
                Util.DelayExecuteWithSecondsRealtime(1f, Day02Step2);
            });
        });
    }

    /// <summary>
    /// delayTime is the fade duration, not a wait, so the default 0 switches the view instantly.
    /// true hides the front layer, and false shows it.
    /// </summary>
    private void SetZhuBack(bool isZhuBack, float delayTime = 0) {
        this.isZhuBack = isZhuBack;
        frontCanvasGroup.DOFade(this.isZhuBack ? 0 : 1, delayTime).SetEase(Ease.Linear);
    }
    
    /// <summary>
    /// Snaps zhuRoleFront to normal, then after dialog 500229 PuPuTel removes one role, and
    /// Day02Step3 starts 2 s after it calls back.
    /// </summary>
    public void Day02Step2() {
        zhuRoleFront.ChangeState(RoleStatusEnum.NORMAL, 0);
        QA.dialogUI.ShowDialog(500229, () => {
            PuPuTel(() => {
                Util.DelayExecuteWithSecondsRealtime(2, Day02Step3);
            });
        });
    }

    /// <summary>
    /// Reverses the opening over 15 s by bringing the scale back to 1 and the blur to 0. YanDrink
    /// is started without waiting for it, and its cup swap runs alongside the 1 s delay before
    /// dialog 500231. After that dialog, PuPuBack restores the role and Day02Step4 follows.
    /// </summary>
    private void Day02Step3() {
        zhuRoleFront.ChangeState(RoleStatusEnum.NORMAL, 0.8f);
        backCanvasGroup.transform.DOScale(1f, 15).SetEase(Ease.Linear);
        zhuMaterial.DOFloat(0, "_BlurIntensity", 15).SetEase(Ease.Linear);
        QA.dialogUI.ShowDialog(500230, () => {
            YanDrink(() => {
                
            });
            Util.DelayExecuteWithSecondsRealtime(1f, () => {
                QA.dialogUI.ShowDialog(500231, () => {
                    PuPuBack(() => {
                        Util.DelayExecuteWithSecondsRealtime(1f, Day02Step4);
                    });
                });
            });
        });
    }

    /// <summary>
    /// A fixed-timing run of dialogs 500232, 500233 and 500235 with puRole switching between watch
    /// and normal between them, then Day02Step5 1.05 s after the last one closes.
    /// </summary>
    private void Day02Step4() {
        zhuRoleFront.ChangeState(RoleStatusEnum.NORMAL, 0);
        Util.DelayExecuteWithSecondsRealtime(0.48f, () => {
            QA.dialogUI.ShowDialog(500232, () => {
                Util.DelayExecuteWithSecondsRealtime(1.8f, () => {
                    puRole.ChangeState(RoleStatusEnum.WATCH, 0.8f);
                    Util.DelayExecuteWithSecondsRealtime(2, () => {
                        QA.dialogUI.ShowDialog(500233, () => {
                            puRole.ChangeState(RoleStatusEnum.NORMAL, 0.8f);
                            Util.DelayExecuteWithSecondsRealtime(2, () => {
                                QA.dialogUI.ShowDialog(500235, () => {
                                    puRole.ChangeState(RoleStatusEnum.NORMAL, 0.8f);
                                    Util.DelayExecuteWithSecondsRealtime(1.05f, Day02Step5);
                                });
                            });
                        });
                    });
                });
            });
        });
    }

    /// <summary>
    /// The DAY02 ending, and no DAY02 step calls Fail, so the result here is always true. Inside
    /// the blur movie effect, an 8 s zoom toward 1.4 is kept in tweener so it can be killed after 2
    /// s and replaced by a 0.2 s jump to 1.6. Without the Kill both tweens would drive the scale at
    /// once.
    /// </summary>
    private void Day02Step5() {
        SoundManager.instance.PlayEffect("Music/0 Prologue/tinnitus", false, 0.3f, 0);
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Vanishing microgravity", false, 1, 0);
        GameController.manager.cameraEffect.DiningTalkBlurMovieEffect(() => {
            var tweener = backCanvasGroup.transform.DOScale(1.4f, 8).SetEase(Ease.Linear);
            zhuMaterial.DOFloat(3.5f, "_BlurIntensity", 8).SetEase(Ease.Linear);
            Util.DelayExecuteWithSecondsRealtime(2, () => {
                tweener.Kill();
                backCanvasGroup.transform.DOScale(1.6f, 0.2f).SetEase(Ease.Linear);
            });
            GameController.manager.cameraEffect.DiningTalkEffect(() => {
                // Behind the instant black mask the scene is reset: scale back to 1, both side
                // roles hidden, and the cup swap undone with [0] shown and [1] hidden. The mask
                // then clears 5 s later, which is 1 s plus 4 s.
                maskImage.DOFade(1, 0);
                backCanvasGroup.transform.DOScale(1, 0);
                yanRole.gameObject.SetActiveFast(false);
                puRole.gameObject.SetActiveFast(false);
                yanCups[0].DOFade(1, 0);
                yanCups[1].DOFade(0, 0);
                Util.DelayExecuteWithSecondsRealtime(1, () => {
                    SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/chirping", 0.2f, 2);
                    Util.DelayExecuteWithSecondsRealtime(4, () => {
                        zhuMaterial.DOFloat(0, "_BlurIntensity", 0);
                        maskImage.DOFade(0, 0).SetEase(Ease.Linear).OnComplete(() => {
                            Util.DelayExecuteWithSecondsRealtime(4, () => {
                                QA.dialogUI.ShowDialog(500236, () => {
                                    ClosePrefab(true);
                                });
                            });
                        });
                    });
                });
            });
        });
    }

    /// <summary>
    /// The result callback runs before the page is hidden, so the handler set in OnEnable fires its
    /// events while this page is still up.
    /// </summary>
    private void ClosePrefab(bool result) {
        dialogResultCallback?.Invoke(result);
        QA.interfaceUIMan.HidePage("ChapterOneDinningTalk");
    }

    /// <summary>
    /// The mask snaps to black, then chairMove2 plays at once with chairs 0.5 s behind it. When
    /// chairMove2 ends, the pour and a second chairMove2 play, and 3.2 s later the ceramic sound
    /// plays at volume 3. Once that finishes, the mask fades out over 2 s, and 0.38 s after the
    /// fade the day's first step starts.
    /// </summary>
    private void StartSoundEffect() {
        maskImage.DOFade(1, 0).SetEase(Ease.Linear);
        Util.DelayExecuteWithSecondsRealtime(0.5f, () => {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/chairs", false, 1, 0);
        });
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/chairMove2", false, 1, 0, () => {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Pour Coke", false, 1, 0);
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/chairMove2", false, 1, 0);
            Util.DelayExecuteWithSecondsRealtime(3.2f, () => {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Move Ceramic On Wood 01", false, 3, 0, () => {
                    SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/chirping", 0.2f, 2);
                    maskImage.DOFade(0, 2).SetEase(Ease.Linear).OnComplete(() => {
                        Util.DelayExecuteWithSecondsRealtime(0.38f, () => {
                            // Anything other than DAY02 falls through to the DAY03 script.
                            if (dinningTalkEnum == DinningTalkEnum.DAY02) {
                                Day02Step1();
                                return;
                            }
                            Day03Step1();
                        });
                    });
                });
            });
        });
    }

    /// <summary>
    /// All five timers start at the same moment, so the delays are absolute times, not gaps. puRole
    /// turns afraid at 0.5 s, its hand animation starts at 2.2 s, yanRole turns afraid at 3.8 s,
    /// puRole returns to normal at 6.5 s and yanRole at 6.6 s. callback fires 1.5 s after that, at
    /// 8.1 s.
    /// </summary>
    private void PuHitYan(Util.NoneParamFunction callback) {
        Util.DelayExecuteWithSecondsRealtime(0.5f, () => {
            puRole.ChangeState(RoleStatusEnum.AFRAID, 0.8f);
        });
        Util.DelayExecuteWithSecondsRealtime(2.2f, () => {
            // The animator is enabled before Play, so the clip can run on an animator that is
            // otherwise left disabled.
            puRole.rightHandAnimator.enabled = true;
            puRole.rightHandAnimator.Play("pupuHitYan");
        });
        Util.DelayExecuteWithSecondsRealtime(6.5f, () => {
            puRole.ChangeState(RoleStatusEnum.NORMAL, 0.8f);
        });
        Util.DelayExecuteWithSecondsRealtime(3.8f, () => {
            yanRole.ChangeState(RoleStatusEnum.AFRAID, 0.8f);
        });
        Util.DelayExecuteWithSecondsRealtime(6.6f, () => {
            yanRole.ChangeState(RoleStatusEnum.NORMAL, 0.8f);
            Util.DelayExecuteWithSecondsRealtime(1.5f, callback);
        });
    }
    
    /// <summary>
    /// The sound chain runs in the background while the lines after it hide the role at once.
    /// Blinking stops, the eyes snap to alpha 0 and the canvas fades out over 1 s. callback fires 2
    /// s after the phone sound starts, not when it ends, because that clip has no completion
    /// callback.
    /// </summary>
    private void PuPuTel(Util.NoneParamFunction callback) {
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/chairs", false, 1, 0, () => {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/ppdiminuendo", false, 0.5f, 0, () => {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/ppchairs", false, 1, 0, () => {
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/ppphone", false, 1, 0);
                    Util.DelayExecuteWithSecondsRealtime(2, () => {
                        callback?.Invoke();
                    });
                });
            });
        });
        // The eyes are hidden directly so that blinking cannot show them again while the canvas is
        // fading, and PuPuBack turns them back on.
        puRole.StopBlink();
        for (int i = 0; i < puRole.eyeList.Count; i++) {
            puRole.eyeList[i].DOFade(0, 0);
        }
        puCanvasGroup.DOFade(0, 1).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Cup [0] fades out over 1 s, and 3 s later cup [1] fades in over 1 s, so callback fires about
    /// 4 s after the call.
    /// </summary>
    private void YanDrink(Util.NoneParamFunction callback) {
        yanCups[0].DOFade(0, 1).SetEase(Ease.Linear);
        Util.DelayExecuteWithSecondsRealtime(3, () => {
            yanCups[1].DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                callback?.Invoke();
            });
        });
    }

    /// <summary>
    /// The food fades out first, with one item over 2 s and the rest over 1 s. At 4 s both cup
    /// pairs swap, and callback fires 1 s after yanCups[1] finishes fading in, about 6 s after the
    /// call.
    /// </summary>
    private void YanPuDrinkEat(Util.NoneParamFunction callback) {
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/eat", false, 0.6f, 0);
        shaomais[0].DOFade(0, 1).SetEase(Ease.Linear);
        shaomais[1].DOFade(0, 2).SetEase(Ease.Linear);
        shaomais[2].DOFade(0, 1).SetEase(Ease.Linear);
        shaomais[3].DOFade(0, 1).SetEase(Ease.Linear);
        Util.DelayExecuteWithSecondsRealtime(4, () => {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/drink", false, 0.6f, 0);
            puCups[0].DOFade(0, 1).SetEase(Ease.Linear);
            puCups[1].DOFade(1, 1).SetEase(Ease.Linear);
            yanCups[0].DOFade(0, 1).SetEase(Ease.Linear);
            yanCups[1].DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                Util.DelayExecuteWithSecondsRealtime(1f, () => {
                    callback?.Invoke();
                });
            });
        });
    }

    /// <summary>
    /// Undoes PuPuTel: after the crescendo clip finishes, the canvas fades in over 1 s, then the
    /// eyes snap back to alpha 1. callback is invoked directly, so it must not be null.
    /// </summary>
    private void PuPuBack(Util.NoneParamFunction callback) {
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/ppCrescend", false, 0.5f, 0, () => {
            puCanvasGroup.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() => {
                for (int i = 0; i < puRole.eyeList.Count; i++) {
                    puRole.eyeList[i].DOFade(1, 0);
                }
                callback();
            });
        });
    }

    /// <summary>
    /// Runs when each dialog line starts. The speaking role is chosen and animated only for lines
    /// with isSpeak set. The checks on specific content ids then switch views or expressions. Ids
    /// in startBackList return to the back view after 0.6 s.
    /// </summary>
    private void StartSpeak(DialogContentInfo info) {
        if (info.isSpeak) {
            CurSpeakRole(info);
            curSpeakRole.Speak();
        }

        if (info.id == 600602 || info.id == 600595) {
            SetZhuBack(true);
        }

        if (info.id == 600581) {
            puRole.ChangeState(RoleStatusEnum.WATCH, 0.8f);
        }

        if (info.id == 600567) {
            zhuRoleFront.ChangeState(RoleStatusEnum.AFRAID, 0.8f);
        }

        if (startBackList.Contains(info.id)) {
            Util.DelayExecuteWithSecondsRealtime(0.6f, () => {
                SetZhuBack(true);
            });
        }
    }
    
    /// <summary>
    /// Runs when each dialog line ends and applies the id-based view and expression changes.
    /// StopSpeak is called for every line, including lines without isSpeak, so it falls on the role
    /// chosen by the most recent spoken line.
    /// </summary>
    private void StopSpeak(DialogContentInfo info) {
        if (frontList.Contains(info.id)) {
            Util.DelayExecuteWithSecondsRealtime(0.6f, () => {
                SetZhuBack(false, 0.3f);
            });
        }

        if (backList.Contains(info.id)) {
            Util.DelayExecuteWithSecondsRealtime(0.6f, () => {
                SetZhuBack(true);
            });
        }

        if (changeToWatchList.Contains(info.id)) {
            curSpeakRole.ChangeState(RoleStatusEnum.WATCH, 0.15f);
        }
        
        if (changeToNormalList.Contains(info.id)) {
            curSpeakRole.ChangeState(RoleStatusEnum.NORMAL, 0.15f);
        }
        
        if (changeToAfraidList.Contains(info.id)) {
            curSpeakRole.ChangeState(RoleStatusEnum.AFRAID, 0.15f);
        }
        curSpeakRole.StopSpeak();
    }

    /// <summary>
    /// roleId 1 picks between the two zhu roles by the current view, 5 and 7 pick the two side
    /// roles, and any other id keeps the previous speaker.
    /// </summary>
    private void CurSpeakRole(DialogContentInfo info) {
        if (info.roleId == 1) {
            curSpeakRole = isZhuBack ? zhuRole : zhuRoleFront;
        } else if (info.roleId == 5) {
            curSpeakRole = yanRole;
        } else if (info.roleId == 7) {
            curSpeakRole = puRole;
        }
    }
}
