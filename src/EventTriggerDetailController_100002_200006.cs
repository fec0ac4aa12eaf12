/*
 * Runs the scripted scenes for one group of event ids. HandleEvent first calls the base
 * controller, then matches the id string and stages that scene through shared singletons for
 * sound, player, camera, dialog, UI, pooled objects and tweens. Most cases chain their steps
 * through callbacks, delayed calls, tween completions or async local functions, so HandleEvent
 * returns long before the scene ends. Completion is reported by calling
 * QA.eventTriggerCtrl.FinishEvent with the captured eventId, usually at the end of the chain but
 * in some cases right away. Several cases depend on state left by others: F20 and F21 disable
 * inputs that F22 restores, F10 to F13 and F49 drive the EventStealWatch objects, and F45 hands
 * straight on to F43.
 */
using UnityEngine;
using TempScript;
using DG.Tweening;
using System.Collections.Generic;
using RalnoVik;
using TinyMessenger;
using InControl;
using System.Linq;
using Spine.Unity;
using Cysharp.Threading.Tasks;
using GamePlay.StealWatch;
using UnityEngine.Events;

/// <summary>
/// Handles this event group by overriding HandleEvent. It declares no fields of its own and uses
/// the cameraControl and mainCamera members it does not declare.
/// </summary>
public class EventTriggerDetailController_100002_200006 : EventTriggerBaseDetailController
{
    /// <summary>
    /// base.HandleEvent runs first with the same id, and then the switch picks the case. Every
    /// deferred lambda captures eventId, so a late FinishEvent still reports the id that started
    /// the chain.
    /// </summary>
    public override void HandleEvent(string eventId)
    {
        base.HandleEvent(eventId);
        
        switch (eventId)
        {
            case "F0":
                // Each rain effect goes through the same three steps: PlayEffect with true and 0,
                // a ChangeEffectVolume ramp to 0.4 over 1 second, then RegisterLoopEffect with the
                // same path, volume and time.
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 4/ClapRumble03stereo", true, 0f);
                SoundManager.instance.ChangeEffectVolume("Music/1 ChapterOne/Section 4/ClapRumble03stereo", volume: 0.4f, time: 1f);
                SoundManager.instance.RegisterLoopEffect("Music/1 ChapterOne/Section 4/ClapRumble03stereo", volume: 0.4f, time: 1f);
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 4/UGMC_Heavy Rain and Thunder LOOP", true, 0f);
                SoundManager.instance.ChangeEffectVolume("Music/1 ChapterOne/Section 4/UGMC_Heavy Rain and Thunder LOOP", volume: 0.4f, time: 1f);
                SoundManager.instance.RegisterLoopEffect("Music/1 ChapterOne/Section 4/UGMC_Heavy Rain and Thunder LOOP", volume: 0.4f, time: 1f);
                // The player is hidden and cameraControl is switched off so the camera stays at
                // EventF0CameraPos. Both are undone only in the final dialog callback below.
                PlayerControl.instance.Hide(0f);
                cameraControl.enabled = false;
                mainCamera.transform.position = GameObject.Find("EventF0CameraPos").transform.position;
                // The chirping loop is unregistered and stopped. The clock loop started next is
                // later stopped and unregistered by F1, which also removes the RingingClock icon
                // added below.
                SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/chirping");
                SoundManager.instance.StopEffect("Music/0 Prologue/chirping");
                SoundManager.instance.PlayEffect("Music/0 Prologue/clock", true, 0f);
                // The clock ramps to 0.7 over 24 seconds, and RegisterLoopEffect is given the same
                // target volume and time.
                SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/clock", volume: 0.7f, time: 24);
                SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/clock", true, "", 0f, 0f, 0, 0.7f, 24f);
                GameObject ringingClock = GameObject.Find("RingingClock");
                QA.showIconMan.AddIconItem("Ringing", ringingClock);//添加闹钟图标

                // The wake-up skeleton is faded in and then frozen with timeScale 0. It resumes at
                // timeScale 1 one second after the 5-second delay, which is about 6 seconds after
                // the event starts.
                GameObject eventF0WakeUp = GameObject.Find("EventF0WakeUp").transform.GetChild(0).gameObject;
                Util.FadeInSkeleton(eventF0WakeUp, "shuixing", 0);
                eventF0WakeUp.GetComponent<SkeletonAnimation>().timeScale = 0f;
                Util.DelayExecuteWithSecond(5f, () =>
                {
                    // Inside the 5-second delay several timers start together: the heartbeat loop
                    // (arguments 2 and 3), the skeleton unfreeze after 1 second, a lightning flash
                    // with thunder after 1 second, and the fade from black. The dialog waits for
                    // the fade callback plus one more second.
                    Util.LoopExecuteWithSeconds(2f, 3, () =>
                    {
                        SoundManager.instance.PlayEffect("Music/0 Prologue/heartbeat", false, 0.8f);
                    });
                    Util.DelayExecuteWithSecond(1f, () =>
                    {
                        eventF0WakeUp.GetComponent<SkeletonAnimation>().timeScale = 1f;
                    });
                    Util.DelayExecuteWithSecondsRealtime(1f, () =>
                    {
                        ObjectPool.instance.GetItem("LightningSimulator");
                        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/dalei3");
                    });
                    GameController.manager.sceneLoadingUI.Hide(Color.black, () =>
                    {
                        Util.DelayExecuteWithSecond(1f, () =>
                        {
                            QA.dialogUI.ShowDialog(500114, () =>
                            {
                                // After dialog 500114 closes, the skeleton fades out and the
                                // player appears at EventF0BirthPlaceDesk. Camera control then
                                // returns and the remoteControl battery count is set to 1 before
                                // the event finishes.
                                Util.FadeOutSkeleton(eventF0WakeUp, "", 0.2f);
                                PlayerControl.instance.Show(GameObject.Find("EventF0BirthPlaceDesk").transform.position, -1, 0.5f);
                                cameraControl.enabled = true;
                                DataUtil.GetMidMsgInfo<RemoteControlMidMsgInfo>("remoteControl").batteryCount = 1;
                                QA.eventTriggerCtrl.FinishEvent(eventId);
                            });
                        });
                    }, 4f);
                });
                break;
            case "F1":
                // Undoes the clock state from F0: the icon on RingingClock, the playing effect and
                // its loop registration. FinishEvent is called before the exploration music
                // starts, so completion does not wait for the 5-second volume ramp.
                GameObject ringingClock1 = GameObject.Find("RingingClock");
                QA.showIconMan.RemoveShowIconItem(ringingClock1);
                SoundManager.instance.StopEffect("Music/0 Prologue/clock");
                SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/clock");
                QA.eventTriggerCtrl.FinishEvent(eventId);
                SoundManager.instance.PlayMusic("Music/5 Background/Explore background music");
                SoundManager.instance.ChangeMusicVolume(volume: 1f, time: 5f);
                break;
            case "F2":
                // The lightning flash is a pooled LightningSimulator item plus the dalei3 effect.
                // The same pair appears in F0, F5 and F46.
                ObjectPool.instance.GetItem("LightningSimulator");
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/dalei3");
                PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                // This crossfade pattern recurs throughout the file. ChangeMusicVolume drops the
                // music to 0 over 0.5 seconds, and only its callback switches the track and raises
                // it to 1, so the switch happens at silence.
                SoundManager.instance.ChangeMusicVolume(volume: 0f, time: 0.5f, () =>
                {
                    SoundManager.instance.PlayMusic("Music/5 Background/fox");
                    SoundManager.instance.ChangeMusicVolume(volume: 1f, time: 0.5f);
                });
                // The chain runs fox show, dialog 500284, then fox hide. Only the hide callback
                // restores the exploration music and finishes the event, and FinishEvent runs
                // without waiting for that second crossfade.
                Fox.instance.Show(GameObject.Find("EventF2FoxPosition").transform.position, 1f, 30f, () =>
                {
                    QA.dialogUI.ShowDialog(500284, () =>
                    {
                        Fox.instance.Hide(() =>
                        {
                            SoundManager.instance.ChangeMusicVolume(volume: 0f, time: 1f, () =>
                            {
                                SoundManager.instance.PlayMusic("Music/5 Background/Explore background music");
                                SoundManager.instance.ChangeMusicVolume(volume: 1f, time: 1f);
                            });
                            QA.eventTriggerCtrl.FinishEvent(eventId);
                        });
                    });
                });
                break;
            case "F3":
                // This is an async void local function. HandleEvent calls it just before the break
                // and returns at once, while the steps below run in order across frames. Each
                // await resumes only after its delay, tween or dialog completes.
                async void WakeUpDadSleeping()
                {
                    float waitTime = 0.38f;
                    Vector3 eventF3ZCYMovePos = GameObject.Find("EventF3ZCYMovePos").transform.position;
                    SkeletonAnimation eventF3ZCHSkeletonAnimation = GameObject.Find("EventF3ZCH").transform.GetChild(0)
                        .GetComponent<SkeletonAnimation>();
                    // The absolute x scale is stored so the later flip gives a negative x whatever
                    // the starting sign. For x = -0.8 the stored value is 0.8, and the flip writes
                    // (-0.8, 0.8, 0.8).
                    float eventF3ZCHAbsoluteScale =
                        Mathf.Abs(eventF3ZCHSkeletonAnimation.transform.localScale.x);
                    GameController.manager.storyUI.Show();
                    await UniTask.Delay(System.TimeSpan.FromSeconds(waitTime));
                    Util.FadeInSkeleton(eventF3ZCHSkeletonAnimation.gameObject, "");
                    // This is not awaited. The player's move to EventF3ZCYMovePos starts 1 second
                    // later, while the walk tween below is already running.
                    Util.DelayExecuteWithSecond(1f, () =>
                    {
                        PlayerControl.instance.MoveToPos(eventF3ZCYMovePos);
                    });
                    eventF3ZCHSkeletonAnimation.SetAnimation("walk", true);
                    // Awaiting the DOMove tween through UniTask's DOTween support holds the method
                    // until the 1.5-second linear walk ends. The idle animation and dialog 500116
                    // start only on arrival.
                    await eventF3ZCHSkeletonAnimation.transform
                        .DOMove(GameObject.Find("EventF3ZCHTalkPos").transform.position, 1.5f)
                        .SetEase(Ease.Linear);
                    eventF3ZCHSkeletonAnimation.SetAnimation("idle", true);
                    await GameController.manager.dialogUI.AsyncShowDialog(500116);
                    // y and z take the same absolute value as x, so a non-uniform starting scale
                    // becomes uniform here.
                    eventF3ZCHSkeletonAnimation.transform.localScale =
                        new Vector3(-eventF3ZCHAbsoluteScale, eventF3ZCHAbsoluteScale, eventF3ZCHAbsoluteScale);
                    eventF3ZCHSkeletonAnimation.SetAnimation("walk", true);
                    await eventF3ZCHSkeletonAnimation.transform
                        .DOMove(GameObject.Find("EventF3ZCHMovePos").transform.position, 5.5f)
                        .SetEase(Ease.Linear);
                    Util.FadeOutSkeleton(eventF3ZCHSkeletonAnimation.gameObject, "");
                    // FadeOutSkeleton is not awaited, so this 0.5-second delay is the only gap
                    // between starting the fade and hiding the story UI.
                    await UniTask.Delay(System.TimeSpan.FromSeconds(0.5));
                    GameController.manager.storyUI.Hide();
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }
                WakeUpDadSleeping();
                break;
            case "F5":
                // Here FinishEvent comes first, so the lightning and thunder that follow do not
                // hold up completion.
                QA.eventTriggerCtrl.FinishEvent(eventId);
                ObjectPool.instance.GetItem("LightningSimulator");
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/dalei3");
                break;
            case "F6":
                CameraEffect cameraEffectControl = GameController.manager.cameraEffect;
                // Only the first Beautify component returned for the main camera is changed here,
                // whereas F43 walks the whole list.
                var device = cameraEffectControl.FindCameraBeautify(RalnoVik.CameraType.MAIN_CAMERA)[0];
                device.sharpen = 0f;
                device.chromaticAberrationSmoothing = 10f;
                device.saturate = -2f;
                device.contrast = 0.84f;
                device.brightness = 1.03f;
                device.tintColor = new Color(0.39607844f,0.7058824f,0.9137255f,0.8745098f);
                device.chromaticAberrationIntensity = 0f;
                device.daltonize = 0f;
                // The intensity starts at 0 and the effect is switched on, so the sequence below
                // animates chromatic aberration up from nothing.
                device.chromaticAberration = true;
                //Sequence
                var sequence = DOTween.Sequence();
                // Each Random.Range is evaluated once while the sequence is built, which gives
                // every 0.5-second step a fixed target. Each step starts from the current
                // intensity, so the value wanders from one random target to the next.
                for (int i = 0; i < 8; i++)
                    sequence.Append(DOTween.To(() => device.chromaticAberrationIntensity, (x) => device.chromaticAberrationIntensity = x, Random.Range(0.05f, 0.15f), 0.5f).SetEase(Ease.Linear));
                // Eight 0.5-second steps take 4 seconds, so this ninth step ends at 4.5 seconds
                // and opens dialog 500125 while the sequence keeps playing. Eight more steps (4
                // seconds) and a 2.5-second fade to 0 end the sequence at 11 seconds. FinishEvent
                // waits for the dialog, not for that end.
                sequence.Append(DOTween.To(() => device.chromaticAberrationIntensity, (x) => device.chromaticAberrationIntensity = x, Random.Range(0.01f, 0.025f), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    GameController.manager.dialogUI.ShowDialog(500125, () =>
                    {
                        QA.eventTriggerCtrl.FinishEvent(eventId);
                    });
                }));
                for (int i = 0; i < 8; i++)
                {
                    sequence.Append(DOTween.To(() => device.chromaticAberrationIntensity, (x) => device.chromaticAberrationIntensity = x, Random.Range(0.01f, 0.025f), 0.5f).SetEase(Ease.Linear));
                }
                sequence.Append(DOTween.To(() => device.chromaticAberrationIntensity, (x) => device.chromaticAberrationIntensity = x, 0f, 2.5f).SetEase(Ease.Linear));
                sequence.Play();
                break;
            case "F20":
                // Tab, Escape and the Action4 and View controls are turned off only when GameUI
                // has a layer. F21 repeats this, and F22 turns them back on under the same check.
                if(GameUI.instance.layer != null)
                {
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape ,false);
                    GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, false);
                    GameUI.instance.layer.SetHandleEnableState(InputControlType.View, false);
                }
                // The backpack button hidden here is shown again in F22.
                GameUI.instance.ShowBackpackBtn = false;
                PlayerControl.instance.Hide(0f);
                Transform eventDevilZCYFear = GameObject.Find("EventDevilZCYFear").transform.GetChild(0);
                SkeletonAnimation skeletonAnimation = eventDevilZCYFear.GetComponent<SkeletonAnimation>();
                eventDevilZCYFear.position = PlayerControl.instance.gameObject.transform.position;
                eventDevilZCYFear.gameObject.SetActiveFast(true);
                skeletonAnimation.SetAnimation("ZCYrecedeNO1", false);
                // AnimationStart 3 and AnimationEnd 6 limit the non-looping ZCYrecedeNO1 clip to
                // its window from 3 to 6 seconds, which is 3 seconds of animation.
                skeletonAnimation.AnimationState.GetCurrent(0).AnimationStart = 3f;
                skeletonAnimation.AnimationState.GetCurrent(0).AnimationEnd = 6f;

                Transform enemyTransform = GameObject.Find("EventDevilEnemy").transform.GetChild(0);
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/momchuxian");
                enemyTransform.gameObject.SetActiveFast(true);

                eventDevilZCYFear.transform.DOMove(eventDevilZCYFear.transform.position - new Vector3(3, 0, 0), 2f).SetEase(Ease.Linear);
                Util.DelayExecuteWithSecond(2f, () =>
                {
                    eventDevilZCYFear.gameObject.SetActiveFast(false);
                    PlayerControl.instance.Show(eventDevilZCYFear.transform.position);

                    // FindObjectOfType returns null when no active EventDevilLightning exists, and
                    // in that case the Show call is skipped.
                    EventDevilLightning eventDevilLightning = UnityEngine.Object.FindObjectOfType<EventDevilLightning>();
                    if (eventDevilLightning != null)
                    {
                        eventDevilLightning.Show();
                    }

                    QA.eventTriggerCtrl.FinishEvent(eventId);
                });
                break;
            case "F21":
                // The skip button is hidden now. It is shown again at the end of the dialog
                // callback, and only if a canvas was found.
                SkipCanvas skipCanvas = GameController.manager.FindSkipCanvasAndHideButton(SkipCanvas.SkipType.Lightning);
                QA.taskMan.AddTaskId(300626);
                if(GameUI.instance.layer != null)
                {
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
                    GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, false);
                    GameUI.instance.layer.SetHandleEnableState(InputControlType.View, false);
                }
                // Music fades to 0 over 2 seconds. After the 2-second delay it is stopped, and
                // chaseEnvironment starts and rises to 0.5 over 1 second.
                SoundManager.instance.ChangeMusicVolume(volume: 0f, time:2);
                GameController.manager.sceneLoadingUI.Hide(null, -1, 0f);
                Util.DelayExecuteWithSecondsRealtime(2f, () =>
                {
                    SoundManager.instance.StopMusic();
                    SoundManager.instance.PlayMusic("Music/5 Background/chaseEnvironment", minVolume: 0.01f);
                    SoundManager.instance.ChangeMusicVolume(volume: 0.5f, time: 1f);

                    GameObject Event21CloseDoor = GameObject.Find("ZhuCY_kt_tieTu1_Men2_DJ").gameObject;
                    Event21CloseDoor.SetActiveFast(false);

                    QA.dialogUI.ShowDialog(500123, () =>
                    {
                        QA.eventTriggerCtrl.FinishEvent(eventId);
                        PlayerControl.instance.enableZMove = false;

                        GameObject eventDevilGameEndTransform = GameObject.Find("EventDevilGameEnd").transform.GetChild(0).gameObject;
                        eventDevilGameEndTransform.SetActiveFast(true);

                        // EventDevilEnemy1 to EventDevilEnemy5 are looked up by name, with i
                        // running from 1 to 5 inclusive. A missing name is skipped and the rest
                        // still activate.
                        for (int i = 1; i <= 5; i++)
                        {
                            GameObject event21Enemy = GameObject.Find("EventDevilEnemy" + i);
                            if (event21Enemy != null)
                            {
                                event21Enemy.transform.GetChild(0).gameObject.SetActiveFast(true);
                            }
                        }

                        EventDevilLightning eventDevilLightning = UnityEngine.Object.FindObjectOfType<EventDevilLightning>();
                        if (eventDevilLightning != null)
                        {
                            // Hide runs before Show on the same EventDevilLightning, so it goes
                            // through both calls even if F20 left it shown.
                            eventDevilLightning.Hide();
                            eventDevilLightning.Show();
                        }
                        // Each door's Animator is enabled only when the named door exists. The
                        // three blocks differ only in the name.
                        GameObject Door1 = GameObject.Find("Door1");
                        if (Door1 != null)
                        {
                            Animator Door1Animator = Door1.GetComponent<Animator>();
                            Door1Animator.enabled = true;
                        }
                        GameObject Door2 = GameObject.Find("Door2");
                        if (Door2 != null)
                        {
                            Animator Door2Animator = Door2.GetComponent<Animator>();
                            Door2Animator.enabled = true;
                        }
                        GameObject Door3 = GameObject.Find("Door3");
                        if (Door3 != null)
                        {
                            Animator Door3Animator = Door3.GetComponent<Animator>();
                            Door3Animator.enabled = true;
                        }
                        if (skipCanvas != null)
                        {
                            skipCanvas.ShowButton();
                        }
                    });
                });
                break;
            case "F22":
                GameUI.instance.ShowBackpackBtn = true;
                //检查角落成就：被多笑底色=stick to your guns
                if (DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("hideGhost").key == false)
                {
                    GameController.manager.steamAchi.UnlockAchievements("Stick To Your Guns");
                }
                // Everything after the loading screen shows (2f passed) runs in its callback: the
                // scene load with 101 and 102, the music, FinishEvent, and restoring the four
                // inputs that F20 and F21 disabled.
                GameController.manager.sceneLoadingUI.Show(() =>
                {
                    QA.sceneLoadMan.LoadScene("101", "102");
                    SoundManager.instance.PlayMusic("Music/5 Background/Explore background music", 1f);
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                    if (GameUI.instance.layer != null)
                    {
                        GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, true);
                        GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, true);
                        GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, true);
                        GameUI.instance.layer.SetHandleEnableState(InputControlType.View, true);
                    }
                }, 2f);
                break;
            case "F46":
                ObjectPool.instance.GetItem("LightningSimulator");
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/dalei3");
                // The ghost walks to local x -25 over 5 seconds at a constant rate. On completion
                // it is hidden, dialog 500126 opens with no callback and the event finishes at
                // once, so completion does not wait for the dialog to close.
                GameObject eventF46Ghost = GameObject.Find("EventF46").transform.GetChild(0).gameObject;
                eventF46Ghost.SetActiveFast(true);
                eventF46Ghost.GetComponent<SkeletonAnimation>().AnimationName = "walk-gui";
                eventF46Ghost.transform.DOLocalMoveX(-25, 5).SetEase(Ease.Linear).OnComplete(delegate
                {
                    eventF46Ghost.SetActiveFast(false);
                    QA.dialogUI.ShowDialog(500126);
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                });
                break;
            case "F41":
                // Dialog 500178 opens 1.5 seconds after the event starts, and the event finishes
                // when it closes.
                Util.DelayExecuteWithSecondsRealtime(1.5f, () =>
                {
                    QA.dialogUI.ShowDialog(500178, () =>
                    {
                        QA.eventTriggerCtrl.FinishEvent(eventId);
                    });
                });
                break;
            case "F4":
                GameObject Lantern = GameObject.Find("LightControl").transform.GetChild(0).gameObject;
                Lantern.SetActiveFast(true);

                GameObject eventF4PlayerGo = GameObject.Find("EventF4ZCY").transform.GetChild(0).gameObject;
                Util.FadeInSkeleton(eventF4PlayerGo, "", 0f);

                PlayerControl.instance.Hide(0f);
                break;
            case "F7":
                QA.dialogUI.ShowDialog(500130, () =>
                {
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                });
                break;
            case "F7_2":
                GameController.manager.storyUI.Show();
                Vector3 zchF7_2MovePos = GameObject.Find("F7_2ZCHMovePos").transform.position;
                GameObject eventF40PlayerGo = GameObject.Find("EventF40").transform.GetChild(0).gameObject;
                SkeletonAnimation zchF40Skeleton = eventF40PlayerGo.GetComponent<SkeletonAnimation>();
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/Household Door Slam Basement 02", false, 1f, 0f, () =>
                {
                    zchF40Skeleton.gameObject.SetActiveFast(true);
                    zchF40Skeleton.SetAnimation("walk", true);
                    zchF40Skeleton.transform.DOMove(zchF7_2MovePos, 5f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        zchF40Skeleton.SetAnimation("idle", true);
                        QA.dialogUI.ShowDialog(500131, () =>
                        {
                            QA.dialogUI.ShowDialog(500132, () =>
                            {
                                // The Fade-idle fade lasts 1 second. Only after it ends does the
                                // story UI hide, task 300266 get added and the event finish.
                                Util.FadeOutSkeleton(zchF40Skeleton.gameObject, "Fade-idle", 1f, () =>
                                {
                                    GameController.manager.storyUI.Hide();
                                    QA.taskMan.AddTaskId(300266);
                                    QA.eventTriggerCtrl.FinishEvent(eventId);
                                });

                            });
                        });


                    });
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/knock the Door");
                });
                break;
            case "F10":
                // The virtual joystick is hidden only in Mobile mode. F13 and F49 turn it
                // back on under the same check.
                if (GameController.manager.operatingMode == OperatingMode.Mobile)
                {
                    VirtualJoystickControl.instance.gameObject.SetActiveFast(false);
                }
                // stealSkipCanvas has its button hidden now. The button is shown again after
                // dialog 500171, when the event finishes.
                SkipCanvas stealSkipCanvas = GameController.manager.FindSkipCanvasAndHideButton(SkipCanvas.SkipType.Steal);
                // Four decorations are turned off, each only when found. The watch decoration is
                // hidden again in F13.
                GameObject potatoDecoration = GameObject.Find("ZhuCY_cf_tieTu3_tuDou2_DJ");
                if (potatoDecoration != null)
                {
                    potatoDecoration.SetActiveFast(false);
                }
                GameObject milkBottleDecoration = GameObject.Find("ZhuCY_cf_tieTu3_niuNaiPing_DJ");
                if (milkBottleDecoration != null)
                {
                    milkBottleDecoration.SetActiveFast(false);
                }
                GameObject watchDecoration = GameObject.Find("ZhuCY_cf_tieTu1_shouBiao");
                if (watchDecoration != null)
                {
                    watchDecoration.SetActiveFast(false);
                }
                GameObject doorFrameDecoration = GameObject.Find("ZhuCY_kt2_pian_menKuang");
                if (doorFrameDecoration != null)
                {
                    doorFrameDecoration.SetActiveFast(false);
                }
                GameObject.Find("EventStealWatchPotato").transform.GetChild(0).gameObject.SetActiveFast(true);
                GameObject.Find("EventStealWatchMomWatch").transform.GetChild(0).gameObject.SetActiveFast(true);
                QA.normalUIMan.HidePage(NormalUIType.GameUI);
                GameObject eventStealWatchZCH = GameObject.Find("EventStealWatchZCH").transform.GetChild(0).gameObject;
                eventStealWatchZCH.SetActiveFast(true);
                GameObject watchIconPos = GameObject.Find("WatchPos");
                QA.showIconMan.AddIconItem("Watch", watchIconPos);
                // Camera control is reached with GetComponent on mainCamera and switched off, so
                // the two 2-second tweens below are the only ones setting field of view and
                // position.
                mainCamera.GetComponent<CameraControl>().enabled = false;
                SoundManager.instance.StopMusic();
                Vector3 stealWatchCameraPos = GameObject.Find("EventStealWatchCameraPos").transform.position;
                PlayerControl.instance.gameObject.SetActiveFast(false);
                EventStealWatchZCY eventStealWatchZCY = GameObject.Find("EventStealWatchZCY").GetComponent<EventStealWatchZCY>();
                Util.FadeInSkeleton(eventStealWatchZCY.stealAnimation.gameObject, "");
                eventStealWatchZCY.transform.position = GameObject.Find("EventStealWatchZCYBirthPlace").transform.position;
                // stopUpdate holds EventStealWatchZCY still during the camera move. It is cleared,
                // and ZCH's isStart is set, only after dialog 500171 closes.
                eventStealWatchZCY.stopUpdate = true;
                // The field of view and position tweens both last 2 seconds, but only the position
                // tween's completion opens the dialog.
                DOTween.To(() => mainCamera.fieldOfView, x => mainCamera.fieldOfView = x, 24.17f, 2f);
                DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, stealWatchCameraPos, 2f).OnComplete(() =>
                {
                    QA.dialogUI.ShowDialog(500171, () =>
                    {
                        eventStealWatchZCH.GetComponent<EventStealWatchZCH>().isStart = true;
                        eventStealWatchZCY.GetComponent<EventStealWatchZCY>().stopUpdate = false;
                        QA.eventTriggerCtrl.FinishEvent(eventId);
                        stealSkipCanvas.ShowButton();
                    });
                });
                break;
            case "F11":
                // ZCH is paused in its stand animation and the ZCY agent's speed is set to 0 while
                // the potato moves.
                EventStealWatchZCH.instance.stopUpdate = true;
                EventStealWatchZCH.instance.ShowStandAnim();
                EventStealWatchZCY.instance.SetNavMeshState(true);
                EventStealWatchZCY.instance.navMeshAgent.speed = 0;
                GameObject zchCookPos = GameObject.Find("ZCHCookPos");
                // The icon at ZCHCookPos is removed now and replaced with the Knife icon at the
                // same spot after dialog 500141.
                QA.showIconMan.RemoveShowIconItem(zchCookPos);
                Transform potato = GameObject.Find("EventStealWatchPotato").transform.GetChild(0);
                Vector3 potatoPos = GameObject.Find("EventStealWatchPotatoPos").transform.position;
                //움직임
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/The vegetables are knocked off");
                // The potato moves to EventStealWatchPotatoPos over 0.5 seconds, and the dialog
                // waits for the move to end.
                DOTween.To(() => potato.transform.position, x => potato.transform.position = x, potatoPos, 0.5f).OnComplete(() =>
                {
                    QA.dialogUI.ShowDialog(500141, () =>
                    {
                        QA.showIconMan.AddIconItem("Knife",zchCookPos);
                        EventStealWatchZCH.instance.stopUpdate = false;
                        EventStealWatchZCH.instance.ShowCookAnim();
                        // F11 finishes before F12 is started through eventTriggerCtrl, and the
                        // potato is hidden between the two calls.
                        QA.eventTriggerCtrl.FinishEvent(eventId);
                        potato.gameObject.SetActiveFast(false);
                        QA.eventTriggerCtrl.HandleEventWithId("F12");
                    });
                });


                break;
            case "F12":
                // ZCH pauses and the ZCY object is turned off during the washing scene. Both come
                // back in the last fade-out callback.
                EventStealWatchZCH.instance.stopUpdate = true;
                EventStealWatchZCY.instance.gameObject.SetActiveFast(false);
                // Show uses the current position, and the position is then set to
                // EventStealWatchWashStartPos. The audio listener moves to the player in Show's
                // callback and is switched off again once the walk ends.
                PlayerControl.instance.Show(PlayerControl.instance.transform.position, callBack: () =>
                {
                    PlayerControl.instance.ChangeAudioListener(true);
                });
                PlayerControl.instance.transform.position = GameObject.Find("EventStealWatchWashStartPos").transform.position;
                Vector3 eventStealWatchWashPos = GameObject.Find("EventStealWatchWashPos").transform.position;
                // The walk starts 0.1 seconds later. At its end the wash skeleton fades in and
                // plays beishen once, the washing sound plays, and dialog 500172 opens 6 seconds
                // later.
                Util.DelayExecuteWithSecond(0.1f, () =>
                {
                    PlayerControl.instance.MoveToPos(eventStealWatchWashPos, false, () =>
                    {
                        PlayerControl.instance.Hide(0f);
                        PlayerControl.instance.ChangeAudioListener(false);
                        Transform eventStealWatchWashZCY = GameObject.Find("EventStealWatchWashZCY").transform.GetChild(0);
                        Util.FadeInSkeleton(eventStealWatchWashZCY.gameObject, "");
                        eventStealWatchWashZCY.GetComponent<SkeletonAnimation>().SetAnimation("beishen", false);
                        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/The sound of washing vegetables");
                        Util.DelayExecuteWithSecond(6f, () =>
                        {
                            QA.dialogUI.ShowDialog(500172, () =>
                            {
                                // The steal animation is put back at EventStealWatchZCYBirthPlace
                                // before the ZCY object is turned on again, so it is at that point
                                // when re-enabled.
                                EventStealWatchZCY.instance.stealAnimation.gameObject.transform.position = GameObject.Find("EventStealWatchZCYBirthPlace").transform.position;
                                Util.FadeOutSkeleton(eventStealWatchWashZCY.gameObject, "beishen", 0.6f, () =>
                                {
                                    EventStealWatchZCY.instance.gameObject.SetActiveFast(true);
                                    EventStealWatchZCH.instance.stopUpdate = false;
                                    QA.eventTriggerCtrl.FinishEvent(eventId);
                                });
                            });
                        });
                    });
                });
                break;
            case "F13":
                // Every step below is chained in this order: a 0.1-second delay, the 4-second
                // back-move tween, the player shown at the tween's end point, the player's walk to
                // EventStealWatchZCYBirthPlace, then FinishEvent and the black loading screen.
                GameObject watchPos = GameObject.Find("WatchPos");
                QA.showIconMan.RemoveShowIconItem(watchPos);

                EventStealWatchZCH.instance.stopUpdate = true;
                GameObject watchDecorationF13 = GameObject.Find("ZhuCY_cf_tieTu1_shouBiao");
                if (watchDecorationF13 != null)
                {
                    watchDecorationF13.SetActiveFast(false);
                }
                EventStealWatchZCY.instance.gameObject.SetActiveFast(false);

                Vector3 eventStealWatchZCYBirthPlace = GameObject.Find("EventStealWatchZCYBirthPlace").transform.position;
                Vector3 eventStealWatchZCYBackMovePos = GameObject.Find("EventStealWatchZCYBackMovePos").transform.position;
                Util.DelayExecuteWithSecond(0.1f, () =>
                {
                    GameObject eventStealWatchZCYBackMove = GameObject.Find("EventStealWatchZCYBackMove").transform.GetChild(0).gameObject;
                    Util.FadeInSkeleton(eventStealWatchZCYBackMove, "");
                    eventStealWatchZCYBackMove.transform.DOMove(eventStealWatchZCYBackMovePos, 4).OnComplete(() =>
                    {
                        Util.FadeOutSkeleton(eventStealWatchZCYBackMove, "");
                        PlayerControl.instance.Show(eventStealWatchZCYBackMovePos, -1, 0f, () =>
                        {
                            PlayerControl.instance.ChangeAudioListener(true);
                            PlayerControl.instance.MoveToPos(eventStealWatchZCYBirthPlace, false, () =>
                            {
                                QA.eventTriggerCtrl.FinishEvent(eventId);
                                QA.normalUIMan.ShowPage(NormalUIType.GameUI);
                                // The loading screen callback (1f passed) turns the listener off
                                // and, in Mobile mode, the joystick on. It then loads 105Watch
                                // with 102 and unlocks Goldeneye. F49 runs the same block.
                                GameController.manager.sceneLoadingUI.Show(Color.black, () =>
                                {
                                    PlayerControl.instance.ChangeAudioListener(false);
                                    if (GameController.manager.operatingMode == OperatingMode.Mobile)
                                    {
                                        VirtualJoystickControl.instance.gameObject.SetActiveFast(true);
                                    }
                                    QA.sceneLoadMan.LoadScene("105Watch", "102");
                                    GameController.manager.steamAchi.UnlockAchievements("Goldeneye");
                                }, 1f);
                            });
                        });
                    });
                });
                break;
            case "F49":
                // Reaches the same ending as F13 without the walk back. FinishEvent and the GameUI
                // page come first, and the scene load waits for the loading screen callback.
                EventStealWatchZCH.instance.stopUpdate = true;
                QA.eventTriggerCtrl.FinishEvent(eventId);
                QA.normalUIMan.ShowPage(NormalUIType.GameUI);
                GameController.manager.sceneLoadingUI.Show(Color.black, () =>
                {
                    PlayerControl.instance.ChangeAudioListener(false);
                    if (GameController.manager.operatingMode == OperatingMode.Mobile)
                    {
                        VirtualJoystickControl.instance.gameObject.SetActiveFast(true);
                    }
                    QA.sceneLoadMan.LoadScene("105Watch", "102");
                    GameController.manager.steamAchi.UnlockAchievements("Goldeneye");
                }, 1f);
                break;
            case "F42":
                // The loading screen is shown and hidden with 0 passed as each time. The player's
                // walk to Event42ZCYMoveToDoor starts 1 second after the hide callback.
                QA.taskMan.AddTaskId(300627);
                GameController.manager.sceneLoadingUI.Show(Color.black, () =>
                {
                    GameController.manager.sceneLoadingUI.Hide(() =>
                    {
                        Vector3 target = GameObject.Find("Event42ZCYMoveToDoor").transform.position;
                        Util.DelayExecuteWithSecondsRealtime(1f, () =>
                        {
                            PlayerControl.instance.MoveToPos(target, false, () =>
                            {
                                Util.DelayExecuteWithSecondsRealtime(1f, () =>
                                {
                                    PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f);
                                    // HidePage (with true) runs before ShowPage on the same page
                                    // name, and the event finishes right after both.
                                    GameController.manager.interfaceUIManager.HidePage("ChapterOneWatchEyeGame", null, true);
                                    GameController.manager.interfaceUIManager.ShowPage("ChapterOneWatchEyeGame");
                                    QA.eventTriggerCtrl.FinishEvent(eventId);
                                });
                            });
                        });
                    }, -1, 0f);
                }, 0f);
                break;
            case "F45":
                GameObject eventZCYFishSpine = GameObject.Find("ZCHFish").transform.GetChild(0).gameObject;
                eventZCYFishSpine.SetActiveFast(true);
                // The fish skeleton is activated and registered with envInfo under ZCHFish at its
                // current position.
                GameController.manager.envInfo.RegisterSkeleton("ZCHFish", eventZCYFishSpine.transform.position, "yu", true, 1);
                PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f);
                // Two nested delays of 3 and 2 seconds put the story UI and dialog 500133 at about
                // 5 seconds after the event starts.
                Util.DelayExecuteWithSecondsRealtime(3f, () =>
                {
                    Util.DelayExecuteWithSecondsRealtime(2f, () =>
                    {
                        GameController.manager.storyUI.Show();
                        QA.dialogUI.ShowDialog(500133, () =>
                        {
                            QA.dialogUI.ShowDialog(500135, () =>
                            {
                                GameController.manager.storyUI.Hide();
                                QA.eventTriggerCtrl.FinishEvent(eventId);
                                // F43 is run by calling this controller's HandleEvent directly
                                // rather than through eventTriggerCtrl, so base.HandleEvent also
                                // runs again with F43. F45 has already been finished by then.
                                HandleEvent("F43");
                            });
                        });
                    });
                });
                break;
            case "F43":
                // disablePlayerMove and the hidden GameUI page last until the loading screen
                // callback at the very end, which clears the flag and shows the page again.
                GameController.manager.disablePlayerMove = true;
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/openLock");
                GameController.manager.normalUIManager.HidePage(NormalUIType.GameUI);
                Util.DelayExecuteWithSecondsRealtime(2f, () =>
                {
                    List<BeautifyEffect.Beautify> componentList = GameController.manager.cameraEffect.FindCameraBeautify(RalnoVik.CameraType.MAIN_CAMERA);
                    // Bloom is switched on for every main-camera Beautify component. Only in
                    // Mobile mode is bloomIntensity also tweened to 3.39 over 3 seconds.
                    for (int i = 0; i < componentList.Count; i++)
                    {
                        componentList[i].bloom = true;
                    }
                    if (GameController.manager.operatingMode == OperatingMode.Mobile)
                    {
                        for (int i = 0; i < componentList.Count; i++)
                        {
                            // index copies i on each pass because a for loop shares one variable
                            // across iterations. Without it, every getter and setter would read i
                            // after the loop, equal to Count, and index past the end of the list.
                            int index = i;
                            DOTween.To(() => componentList[index].bloomIntensity,
                                x => componentList[index].bloomIntensity = x,
                                3.39f, 3).SetEase(Ease.Linear);
                        }
                    }
                    Light FinishedLight = GameObject.Find("FinishedLight").GetComponent<Light>();
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/sbzhuc");
                    // Counting from the 2-second delay, the light ramps to intensity 180 over 3
                    // seconds, then waits 2 more. The black loading screen therefore starts about
                    // 7 seconds into the event, and 2.65f is passed with its callback.
                    FinishedLight.DOIntensity(180, 3).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        Util.DelayExecuteWithSecondsRealtime(2f, () =>
                        {
                            GameController.manager.sceneLoadingUI.Show(Color.black, () =>
                            {
                                QA.eventTriggerCtrl.FinishEvent(eventId);
                                GameController.manager.storyUI.Hide();
                                GameController.manager.disablePlayerMove = false;
                                // All effects are stopped and every loop registration is cleared
                                // before WaitForLoadScene is called with 102 and 106.
                                SoundManager.instance.StopAllEffect();
                                SoundManager.instance.UnRegisterAllLoopEffect();
                                GameController.manager.normalUIManager.ShowPage(NormalUIType.GameUI);
                                QA.sceneLoadMan.WaitForLoadScene("102", "106");
                            }, 2.65f);
                        });
                    });

                });
                break;
            case "F44":
                async void HandleFoxAppear()
                {
                    // DataUtil.ClearTool runs first. The crossfade to zjchsbgm (1.2 seconds down,
                    // 1.2 up) is not awaited, so dialog 500794 opens while it plays.
                    DataUtil.ClearTool();
                    SoundManager.instance.ChangeMusicVolume(volume: 0f, time: 1.2f, () =>
                    {
                        SoundManager.instance.PlayMusic("Music/5 Background/zjchsbgm");
                        SoundManager.instance.ChangeMusicVolume(volume: 1f, time: 1.2f);
                    });
                    
                    await QA.dialogUI.AsyncShowDialog(500794);
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }
                HandleFoxAppear();
                break;
            case "F47":
                // The interlude page is opened and the event finished in the same call, without
                // waiting on the page.
                QA.interfaceUIMan.ShowPage("ChapterOneLittleWhiteBoatInterlude");
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            case "F48":
                async void HandleFoxDialog()
                {
                    // The fox is scaled to 1.8 for this scene and set to 1.6 at the end. The
                    // position read here comes from EventF48FoxPos.
                    Vector3 eventF3ZCYMovePos = GameObject.Find("EventF48FoxPos").transform.position;
                    Fox.instance.transform.localScale = new Vector3(1.8f,1.8f,1.8f);
                    GameController.manager.storyUI.Show();
                    SoundManager.instance.ChangeMusicVolume(volume: 0f, time: 0.5f, () =>
                    {
                        SoundManager.instance.PlayMusic("Music/5 Background/fox");
                        SoundManager.instance.ChangeMusicVolume(volume: 1f, time: 0.5f);
                    });
                    // Show, the two dialogs and hide are awaited in turn, so each starts only
                    // after the previous one completes.
                    await Fox.instance.AsyncShow(eventF3ZCYMovePos, -1, -1);
                    await QA.dialogUI.AsyncShowDialog(500286);
                    await QA.dialogUI.AsyncShowDialog(500287);
                    await Fox.instance.AsyncHide();
                    // The crossfade back is not awaited, so the story UI hides, the scale resets
                    // and the event finishes while the music is still fading.
                    SoundManager.instance.ChangeMusicVolume(volume: 0f, time: 0.5f, () =>
                    {
                        SoundManager.instance.PlayMusic("Music/5 Background/Explore background music");
                        SoundManager.instance.ChangeMusicVolume(volume: 1f, time: 0.5f);
                    });
                    GameController.manager.storyUI.Hide();
                    Fox.instance.transform.localScale = new Vector3(1.6f,1.6f,1.6f);
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }
                HandleFoxDialog();
                break;
            default:
                break;
        }
    }
}
