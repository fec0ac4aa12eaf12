/*
 * Runs the prologue's scripted events by id. HandleEvent logs the id, calls the base handler and
 * then switches on the id string. Each branch chains sounds, camera tweens, dialogs, Spine
 * skeletons and scene loads through timers and completion callbacks. Every handled id ends in
 * QA.eventTriggerCtrl.FinishEvent with the same id: some branches call it at once, others only at
 * the end of their callback chain. Loop sounds started in one branch, such as the clock, the
 * chopping and the pressure pot, are stopped and unregistered in later ones. A7 lives in its own
 * async method and keeps its coroutine handle in the class field.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.AI;
using DG.Tweening;
using Vector3 = UnityEngine.Vector3;
using Spine.Unity;
using InControl;
using Spine;
using Cysharp.Threading.Tasks;

using Random = UnityEngine.Random;
using System.Collections.Generic;
using TempScript;
using UnityEngine.Rendering;
using UnityEngine.Events;
using UB.Simple2dWeatherEffects.Standard;
using static SoundManager;

/// <summary>
/// Prologue觸發Event觸發行為
/// </summary>
public class EventTriggerDetailController_100001_200003 : EventTriggerBaseDetailController
{

    /// <summary>
    /// Handle for the coroutine that A7 starts from ShowEvent7LightEffect on
    /// GameController.manager. A7's final move callback stops it and sets it back to null, and the
    /// null check there keeps it from being stopped twice.
    /// </summary>
    private Coroutine showEvent7LightEffectCoroutine;

    /// <summary>
    /// The base handler runs before the switch. An id that matches no case gets only the log line
    /// and the base call, with no FinishEvent from this method.
    /// </summary>
    public override void HandleEvent(string eventId)
    {
        Debug.Log("HandleEvent:" + eventId);
        base.HandleEvent(eventId);
        switch (eventId)
        {
            case "A0":
                // A0 wake-up scene. The nested work starts only after the prologue title fade
                // finishes and a further 2 s pass. The player is hidden and camera follow is
                // turned off so the camera can sit fixed at EventA0CameraPos until the closing
                // dialog hands control back.
                GameController.manager.titleUI.PlayFadeTween(TitleType.Prologue, () =>
                {
                    Util.DelayExecuteWithSecond(2f, () =>
                    {
                        PlayerControl.instance.Hide();
                        cameraControl.enabled = false;
                        mainCamera.transform.position = GameObject.Find("EventA0CameraPos").transform.position;
                        // Chirping starts looping at volume 0 and ramps to 0.5 over 4 s. Only when
                        // that ramp completes does it fade to 0 in 1 s and stop. In the same
                        // callback the clock starts at 0, rises to 0.7 in 1 s and gets a "Ringing"
                        // icon on RingingClock; A1 removes both.
                        SoundManager.instance.PlayEffect("Music/0 Prologue/chirping", true, 0f);
                        SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/chirping", 0.5f, 4, () =>
                        {
                            SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/chirping", 0, 1, () =>
                            {
                                SoundManager.instance.StopEffect("Music/0 Prologue/chirping");
                            }, Ease.Linear);
                            SoundManager.instance.PlayEffect("Music/0 Prologue/clock", true, 0f);
                            SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/clock", 0.7f, 1, null, Ease.Linear);
                            GameObject clock = GameObject.Find("RingingClock");
                            QA.showIconMan.AddIconItem("Ringing", clock, true);
                        }, Ease.Linear);
                        // This 5 s timer starts at the same moment as the 4 s chirping ramp.
                        // Traced: at 0 s chirping begins, at 4 s the clock begins ringing, and at
                        // 5 s the loading UI hides and the wake-up skeleton fades in.
                        Util.DelayExecuteWithSecond(5f, () =>
                        {
                            GameController.manager.sceneLoadingUI.Hide();

                            GameObject eventA0WakeUp = GameObject.Find("EventA0WakeUp").transform.GetChild(0).gameObject;
                            Util.FadeInSkeleton(eventA0WakeUp, "shuixing", 0f);

                            // A timeScale of 0 holds the wake-up animation on its first pose. Two
                            // seconds later it resumes at 0.75 speed, and the clock is ducked to
                            // 0.1 over 0.5 s so the breathing and dialog are heard over it.
                            eventA0WakeUp.GetComponent<SkeletonAnimation>().timeScale = 0;
                            Util.DelayExecuteWithSecond(2f, () =>
                            {
                                eventA0WakeUp.GetComponent<SkeletonAnimation>().timeScale = 0.75f;
                                SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/clock", 0.1f, 0.5f, null, Ease.Linear);

                                // The breathing clip starts 0.5 s after the animation resumes, at
                                // 0.8. It fades to 0 over 2 s and is stopped when that fade
                                // completes.
                                Util.DelayExecuteWithSecond(0.5f, () =>
                                {
                                    SoundManager.instance.PlayEffect("Music/0 Prologue/USBDiver Breathing In Air 51", true, 0.8f);
                                    SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/USBDiver Breathing In Air 51", 0, 2, () =>
                                    {
                                        SoundManager.instance.StopEffect("Music/0 Prologue/USBDiver Breathing In Air 51");
                                    }, Ease.Linear);
                                });




                                // Dialog 500039 opens 1 s after the animation resumes. Everything
                                // that gives control back to the player waits for this dialog to
                                // close.
                                Util.DelayExecuteWithSecond(1f, () =>
                                {

                                    QA.dialogUI.ShowDialog(500039, () =>
                                    {
                                        SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/clock", 0.7f, 0.5f, null, Ease.Linear);
                                        // The clock is raised back to 0.7 and registered as a loop
                                        // effect with path and flag true. A1 unregisters it with
                                        // the same two values, so they must stay in step.
                                        SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/clock", true, "", 0.1f, 0f, 0, 0.7f, 0.5f, false, Vector3.zero, 10, 20);

                                        Util.FadeOutSkeleton(eventA0WakeUp, "Fade-jingxing");
                                        // The player reappears at the desk, and camera follow is
                                        // turned back on only now, after the fixed-view scene.
                                        PlayerControl.instance.Show(GameObject.Find("EventA0BirthPlaceDesk").transform.position, 1f, 0.5f);
                                        cameraControl.enabled = true;

                                        // Writes 1 into batteryCount of the info returned for the
                                        // key "remoteControl". This happens before the Operation
                                        // teaching page opens and the event finishes.
                                        RemoteControlMidMsgInfo midMsg = DataUtil.GetMidMsgInfo<RemoteControlMidMsgInfo>("remoteControl");
                                        midMsg.batteryCount = 1;
                                        QA.normalUIMan.ShowPage(NormalUIType.TeachingUI, new Dictionary<string, string>() { { "type", "Operation" } }, false);
                                        QA.eventTriggerCtrl.FinishEvent(eventId);

                                    });

                                });
                            });
                        });

                    });
                }, null);
                break;
            case "A1":
                {
                    // A1 answers the ringing clock. It removes the icon added in A0 and stops and
                    // unregisters the clock loop. It then finishes the event at once, while
                    // background music starts and rises to 0.5 with 20 as the duration argument.
                    GameObject ringingClock = GameObject.Find("RingingClock");
                    QA.showIconMan.RemoveShowIconItem(ringingClock);
                    SoundManager.instance.StopEffect("Music/0 Prologue/clock");
                    SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/clock", true);

                    // The position is read once and captured by the loop lambda below, so every
                    // chop sound is placed at the same point.
                    Vector3 chopVegetablesPos = GameObject.Find("ChopVegetablesPos").transform.position;
                    QA.dialogUI.ShowTip("100001_common_37", null);
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                    SoundManager.instance.PlayMusic("Music/5 Background/Explore background music", 0);
                    SoundManager.instance.ChangeMusicVolume(0.5f, 20);

                    // Key is "chopVegetables" plus the id, so here "chopVegetablesA1". The same
                    // key goes to RegisterLoopEffect to tie the registration to this coroutine. A4
                    // builds "chopVegetablesA4", so the two chopping loops use separate dictionary
                    // entries.
                    string coroutineKey = "chopVegetables" + eventId;
                    QA.coroutineMan.coroutineDict[coroutineKey] = Util.LoopExecuteWithSeconds(2, -1, () =>
                    {
                        SoundManager.instance.PlayEffect("Music/0 Prologue/chopVegetables", false, 1f);
                        SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/chopVegetables", chopVegetablesPos, 1, 54);
                    }, null, null);
                    SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/chopVegetables", false, coroutineKey, 1, 2, -1, 0, 0, true, chopVegetablesPos, 1, 54);
                }
                break;
            case "A2":
                // A2 plays the whisper at once and opens dialog 500040 after 2 s. The event
                // finishes only when that dialog closes.
                SoundManager.instance.PlayEffect("Music/0 Prologue/bigWhisper");
                Util.DelayExecuteWithSecond(2f, () =>
                {
                    GameController.manager.dialogUI.ShowDialog(500040, () =>
                    {
                        QA.eventTriggerCtrl.FinishEvent(eventId);
                    });
                });
                break;
            case "A3":
                // A3 removes the chopping loop registration from A1, stops the chopping and the A2
                // whisper, and finishes at once.
                SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/chopVegetables", false);
                SoundManager.instance.StopEffect("Music/0 Prologue/chopVegetables");
                SoundManager.instance.StopEffect("Music/0 Prologue/bigWhisper");
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            case "A4":
                {
                    // A4 activates the kitchen skeleton and records it in envInfo with its local
                    // position and animation name, which A7 later unregisters. FinishEvent further
                    // down runs right away; the telephone and kitchen sounds are set up 2 s later,
                    // after the event is already finished.
                    GameObject parent = GameObject.Find("EventKitchenZDS").transform.GetChild(0).gameObject;
                    parent.SetActiveFast(true);
                    GameController.manager.envInfo.RegisterSkeleton("EventKitchenZDS", parent.transform.localPosition, "ZDSchop_and_turnNO1");

                    Util.DelayExecuteWithSecond(2f, () =>
                    {
                        GameObject ringingTelephone = GameObject.Find("RingingTelephone");
                        // The ring plays looping at 0.25 and is placed in 3D at RingingTelephone
                        // with 5 and 100. It is registered as a loop with the same volume,
                        // position and values, so the play call and the registration describe one
                        // sound.
                        SoundManager.instance.PlayEffect("Music/0 Prologue/telephoneRing", true, 0.25f);
                        SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/telephoneRing", ringingTelephone.transform.position, 5, 100);

                        SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/telephoneRing", true, "", 0.25f, 0, 0, 0, 0, true, ringingTelephone.transform.position, 5, 100);

                        GameObject telephone = GameObject.Find("ZhuCY_kt_tieTu2_4_dianHua_DJ");
                        QA.showIconMan.AddIconItem("Ringing", ringingTelephone, true);
                        // EventA4TelephoneCheck is added only when the telephone object exists.
                        // The RegisterScript call below records it in envInfo either way.
                        if (telephone != null)
                        {
                            EventA4TelephoneCheck c = telephone.AddComponent<EventA4TelephoneCheck>();
                        }

                        GameController.manager.envInfo.RegisterScript("ZhuCY_kt_tieTu2_4_dianHua_DJ", "EventA4TelephoneCheck");

                        // Chopping repeats every 4 s here, against 2 s in A1. It is placed at
                        // KitchenEffectPos with 10 and 100 instead of the A1 values 1 and 54.
                        Vector3 kitchenEffectPos = GameObject.Find("KitchenEffectPos").transform.position;
                        string coroutineKey = "chopVegetables" + eventId;
                        QA.coroutineMan.coroutineDict[coroutineKey] = Util.LoopExecuteWithSeconds(4, -1, () =>
                        {
                            SoundManager.instance.PlayEffect("Music/0 Prologue/chopVegetables", false, 1f);
                            SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/chopVegetables", kitchenEffectPos, 10, 100);
                        }, null, null);
                        SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/chopVegetables", false, coroutineKey, 1, 4, -1, 0, 0, true, kitchenEffectPos, 10, 100);




                        // The pressure-pot loop plays at 0.6, is placed at the same kitchen
                        // position and is registered. A7 unregisters it, then stops and restarts
                        // it.
                        SoundManager.instance.PlayEffect("Music/0 Prologue/Stewed Pork in Pressure Pot", true, 0.6f);
                        SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/Stewed Pork in Pressure Pot", kitchenEffectPos, 10, 100);
                        SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/Stewed Pork in Pressure Pot", true, "", 0.6f, 0, 0, 1, 0, true, kitchenEffectPos, 10, 100);
                    });


                }
                // Runs straight after the timer above is scheduled, so A4 finishes 2 s before its
                // telephone and kitchen sounds begin.
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            case "A6":
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            case "A14":
                {
                    // A14 turns on the TV snow child and records its state in envInfo only if
                    // EventTVScreenSnow exists; every later use of screenGo has the same guard.
                    // The short snow clip plays once, and its completion callback starts the
                    // looping snowflake sound.
                    GameObject screenGo = GameObject.Find("EventTVScreenSnow");
                    if (screenGo != null)
                    {
                        screenGo.transform.GetChild(0).gameObject.SetActiveFast(true);
                        GameController.manager.envInfo.RegisterModelState("EventTVScreenSnow", true);
                    }
                    SoundManager.instance.PlayEffect("Music/0 Prologue/TVSnowShort", false, 1f, 0f, () =>
                    {
                        SoundManager.instance.PlayEffect("Music/0 Prologue/The sound of snowflakes", true, 1f);
                        if (screenGo != null)
                            SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/The sound of snowflakes", screenGo.transform.GetChild(0).position, 12, 100);
                    });
                    // This 3D placement is applied just after the short clip starts, so it moves
                    // the clip already playing. The loop clip gets its own placement inside the
                    // callback.
                    if (screenGo != null)
                        SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/TVSnowShort", screenGo.transform.GetChild(0).position, 12, 100);
                    QA.taskMan.AddTaskId(300293);
                    // Without screenGo, the loop is registered with the 3D flag false and
                    // Vector3.zero as its position.
                    SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/The sound of snowflakes", true, "", 1, 1, 0, 1, 0, screenGo != null, screenGo != null ? screenGo.transform.GetChild(0).position : Vector3.zero, 12, 100);
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }
                break;
            case "A6_1":
                // A6_1 clears the TV state recorded by A14. After 1.5 s it locks the F and Escape
                // keys and the RightCommand and Start pad buttons, but only if the GameUI layer
                // exists. It then slides the door and starts the kitchen blink.
                GameController.manager.envInfo.UnRegisterModelState("EventTVScreenSnow");
                Util.DelayExecuteWithSecond(1.5f, () =>
                {
                    if (GameUI.instance.layer != null)
                    {
                        GameUI.instance.layer.SetKeyEnableState(KeyCode.F, false);
                        GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);

                        GameUI.instance.layer.SetHandleEnableState(InputControlType.RightCommand, false);
                        GameUI.instance.layer.SetHandleEnableState(InputControlType.Start, false);
                    }
                    SoundManager.instance.PlayEffect("Music/0 Prologue/Sliding Door Open 01", false, 1f);
                    // The lookup needs the exact hierarchy name. The double backslash in the
                    // literal is one backslash in the actual name.
                    GameObject door = GameObject.Find("ZhuCY_kt_tieTu1_men(kt\\cf)2");
                    // The door moves to local X 0.0914 over 1 s at a linear pace. On completion
                    // task 300289 is added and the event finishes, and 0.7 s later the player is
                    // shown at its current position.
                    door.transform.DOLocalMoveX(0.0914f, 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        Util.DelayExecuteWithSecond(0.7f, () =>
                        {
                            PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                        });
                        QA.taskMan.AddTaskId(300289);
                        QA.eventTriggerCtrl.FinishEvent(eventId);
                    });
                    // The blink coroutine runs on GameController.manager alongside the door tween;
                    // it neither waits for the tween nor is waited on by it.
                    GameController.manager.StartCoroutine(PlayKitchenBlinkTween());
                });
                break;
            case "A7":
                A7(eventId);
                break;
            case "A8":
                // A8 starts the chase. It finds the Chase skip canvas and hides its button, and
                // keeps the reference so the button can be shown again once the chase is running.
                // The backpack button stays hidden until A12 turns it back on.
                TempScript.SkipCanvas skipCanvas = GameController.manager.FindSkipCanvasAndHideButton(TempScript.SkipCanvas.SkipType.Chase);
                GameUI.instance.ShowBackpackBtn = false;
                // Seeds UnityEngine.Random with the QTE manager's seed, so later draws from it,
                // such as the footstep clip number below, repeat for the same seed.
                Random.InitState(QA.qteMan.randomSeed);
                // The four combo-click QTEs get 3, 3, 4 and 4 as their Init argument.
                GameObject.Find("ComboClick1").GetComponent<ComboClickQTE>().Init(3);
                GameObject.Find("ComboClick2").GetComponent<ComboClickQTE>().Init(3);
                GameObject.Find("ComboClick3").GetComponent<ComboClickQTE>().Init(4);
                GameObject.Find("ComboClick4").GetComponent<ComboClickQTE>().Init(4);
                // Camera bounds move to the A9 markers before the chase. A9 and A10 each move them
                // on to the next pair of markers when their door opens.
                SceneSetting.instance.cameraSetting.leftTrans.transform.position = GameObject.Find("EventA9CameraLeftTrans").transform.position;
                SceneSetting.instance.cameraSetting.rightTrans.transform.position = GameObject.Find("EventA9CameraRightTrans").transform.position;
                Vector3 eventA8ZCYDesPos = GameObject.Find("EventA8ZCYDesPos").transform.position;

                // The body is deferred with a condition that holds once cameraControl is not null.
                Util.DelayExecute(() =>
                {
                    cameraControl.enabled = false;
                    GameObject cameraPos = GameObject.Find("EventA8CameraPos");
                    // Only the marker position is read here. The camera is tweened to it over 2.5
                    // s at the end of this block while the player runs.
                    Vector3 cameraOriginPos = cameraPos.transform.position;

                    PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                    // When the player reaches EventA8ZCYDesPos, isAnimPlaying is set for the fall
                    // and stays set until dialog 500154 closes.
                    PlayerControl.instance.MoveToPos(eventA8ZCYDesPos, true, () =>
                    {
                        PlayerControl.instance.isAnimPlaying = true;
                        TrackEntry runFell = PlayerControl.instance.SetAnimation("ZCYrunfell", false);
                        Util.Vibrate(0.5f, 0.3f);
                        Util.DelayExecuteWithSecond(0.2f, () =>
                        {
                            SoundManager.instance.PlayEffect("Music/0 Prologue/drop", false, 1);
                        });

                        // Slides the player 14.5 units further along local X over 0.8 s while the
                        // fall plays. The drop sound comes 0.2 s in.
                        PlayerControl.instance.transform.DOLocalMoveX(PlayerControl.instance.transform.localPosition.x + 14.5f, 0.8f);
                        // The name check makes the handler act only when the fall animation itself
                        // completes.
                        runFell.Complete += (trackEntry) =>
                        {
                            if (trackEntry.Animation.Name == "ZCYrunfell")
                            {
                                // volume is shared by every loop call. Each call plays at the
                                // current volume and then adds 0.02, clamped to at most 1, so the
                                // steps play at 0.2, 0.22, 0.24 and so on. The integer
                                // Random.Range(1, 6) picks 1 to 5, so clips ZDSHome1 to ZDSHome5.
                                float volume = 0.2f;
                                Util.LoopExecuteWithSeconds(0.6f, 6, () =>
                                {
                                    string soundPath = "Music/6 FootStep/0 Prologue/ZDSHome0/ZDSHome" + Random.Range(1, 6);
                                    SoundManager.instance.PlayEffect(soundPath, false, volume);
                                    volume = Mathf.Clamp(volume + 0.02f, 0f, 1);
                                });

                                // The dialog opens as soon as the fall completes. ZCYup is set
                                // right after the ShowDialog call returns, so the get-up animation
                                // plays while the dialog is shown.
                                QA.dialogUI.ShowDialog(500154, () =>
                                {
                                    // When the dialog closes, camera follow comes back, the
                                    // running flag is set, and the player auto-moves along +X.
                                    // Breathing and heartbeat loops start here and are stopped in
                                    // A11 or A16. EventA8ChaseZDS is faded in and aimed at the
                                    // player.
                                    mainCamera.GetComponent<CameraControl>().enabled = true;
                                    GameController.manager.isRunning = true;
                                    PlayerControl.instance.StartAutoMove(new Vector2(1, 0));
                                    PlayerControl.instance.isAnimPlaying = false;
                                    SoundManager.instance.PlayEffect("Music/0 Prologue/breathe", true, 1);
                                    SoundManager.instance.PlayEffect("Music/0 Prologue/heartbeat", true, 1);
                                    GameController.manager.storyUI.Hide();
                                    QA.eventTriggerCtrl.FinishEvent(eventId);
                                    EventA8ChaseZDS eventA8ChaseZDS = GameObject.Find("EventA8ChaseZDS").transform.GetChild(0).gameObject.GetComponent<EventA8ChaseZDS>();
                                    Util.FadeInSkeleton(eventA8ChaseZDS.gameObject, "");
                                    eventA8ChaseZDS.target = PlayerControl.instance.gameObject;
                                    // skipCanvas is null when no Chase skip canvas was found. The
                                    // button is shown again only when one exists.
                                    if (skipCanvas != null)
                                    {
                                        skipCanvas.ShowButton();
                                    }

                                });
                                PlayerControl.instance.SetAnimation("ZCYup", false);
                            }
                        };

                    });
                    DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, cameraOriginPos, 2.5f);
                }, () => cameraControl != null);
                break;
            case "A9":
                // A9, first door. The player is hidden and an EventOpenDoorZCY skeleton is placed
                // at EventA9OpenDoorPos, with EventA8ChaseZDS retargeted to it. QTE config "001"
                // is shown with 8 as the first argument, and the door logic runs in the QTE's
                // first callback.
                PlayerControl.instance.Hide();
                EventOpenDoorZCY eventOpenDoorZCY = GameObject.Find("EventOpenDoorZCY").transform.GetChild(0).GetComponent<EventOpenDoorZCY>();
                eventOpenDoorZCY.transform.position = GameObject.Find("EventA9OpenDoorPos").transform.position;
                Util.FadeInSkeleton(eventOpenDoorZCY.gameObject, "");
                eventOpenDoorZCY.PlayShakeDoor();
                EventA8ChaseZDS.instance.target = eventOpenDoorZCY.gameObject;
                SoundManager.instance.PlayEffect("Music/0 Prologue/shakeDoor", true);
                QA.qteUI.singleClickQTEUI.ConfigData("001");
                QA.qteUI.singleClickQTEUI.Show(8f, PlayerControl.instance.talkPosGo, () =>
                {
                    // The door's Animator is enabled 0.4 s after the QTE callback, while the knock
                    // sound plays and the open-door animation starts.
                    Util.DelayExecuteWithSecond(0.4f, () =>
                    {
                        GameObject.Find("Door1").GetComponent<Animator>().enabled = true;
                    });

                    SoundManager.instance.StopEffect("Music/0 Prologue/shakeDoor");
                    cameraControl.enabled = false;
                    Vector3 cameraPos9 = GameObject.Find("EventA9CameraPos").transform.position;

                    SoundManager.instance.PlayEffect("Music/0 Prologue/knockDoor", false, 1f);
                    // isZCYOpeningDoor is true only while the open-door animation runs. The
                    // completion callback clears it before camera follow and the player come back.
                    EventA8ChaseZDS.instance.isZCYOpeningDoor = true;
                    eventOpenDoorZCY.PlayOpenDoor(() =>
                    {
                        EventA8ChaseZDS.instance.isZCYOpeningDoor = false;
                        cameraControl.enabled = true;
                        // Speed buff of 1.2 with 5 as the second argument. The player reappears at
                        // EventA9ZCYPos, and the door skeleton is deactivated only when Show
                        // reports completion.
                        PlayerControl.instance.AddSpeedBuff(1.2f, 5);
                        PlayerControl.instance.Show(GameObject.Find("EventA9ZCYPos").transform.position, -1, 0, () =>
                        {
                            eventOpenDoorZCY.gameObject.SetActiveFast(false);

                        });
                        // EventA8ChaseZDS goes back to following the player, and the camera bounds
                        // move on to the A10 markers.
                        EventA8ChaseZDS.instance.target = PlayerControl.instance.gameObject;
                        QA.eventTriggerCtrl.FinishEvent(eventId);

                        SceneSetting.instance.cameraSetting.leftTrans.transform.position = GameObject.Find("EventA10CameraLeftTrans").transform.position;
                        SceneSetting.instance.cameraSetting.rightTrans.transform.position = GameObject.Find("EventA10CameraRightTrans").transform.position;

                    });
                    // Started alongside PlayOpenDoor, not after it. SetDelay(1) holds the camera
                    // for 1 s, then it moves to EventA9CameraPos over 0.5 s.
                    DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, cameraPos9, 0.5f).SetDelay(1);
                }, null, null, ClickQTEType.Door);
                break;
            case "A10":
                // A10 follows A9 with Door2, QTE "002" and the A10 and A11 markers. It reaches the
                // door skeleton through EventOpenDoorZCY.instance rather than a scene search.
                PlayerControl.instance.Hide();
                EventOpenDoorZCY.instance.transform.position = GameObject.Find("EventA10OpenDoorPos").transform.position;
                Util.FadeInSkeleton(EventOpenDoorZCY.instance.gameObject, "");
                EventOpenDoorZCY.instance.PlayShakeDoor();
                EventA8ChaseZDS.instance.target = EventOpenDoorZCY.instance.gameObject;
                SoundManager.instance.PlayEffect("Music/0 Prologue/shakeDoor", true);
                QA.qteUI.singleClickQTEUI.ConfigData("002");
                QA.qteUI.singleClickQTEUI.Show(8f, PlayerControl.instance.talkPosGo, () =>
                {
                    Util.DelayExecuteWithSecond(0.4f, () =>
                    {
                        GameObject.Find("Door2").GetComponent<Animator>().enabled = true;
                    });

                    SoundManager.instance.StopEffect("Music/0 Prologue/shakeDoor");
                    cameraControl.enabled = false;
                    Vector3 cameraPos10 = GameObject.Find("EventA10CameraPos").transform.position;

                    SoundManager.instance.PlayEffect("Music/0 Prologue/knockDoor", false, 1f);
                    EventA8ChaseZDS.instance.isZCYOpeningDoor = true;
                    EventOpenDoorZCY.instance.PlayOpenDoor(() =>
                    {
                        EventA8ChaseZDS.instance.isZCYOpeningDoor = false;
                        cameraControl.enabled = true;
                        PlayerControl.instance.AddSpeedBuff(1.2f, 5);
                        PlayerControl.instance.Show(GameObject.Find("EventA10ZCYPos").transform.position, -1, 0, () =>
                        {
                            EventOpenDoorZCY.instance.gameObject.SetActiveFast(false);

                        });

                        EventA8ChaseZDS.instance.target = PlayerControl.instance.gameObject;
                        QA.eventTriggerCtrl.FinishEvent(eventId);

                        SceneSetting.instance.cameraSetting.leftTrans.transform.position = GameObject.Find("EventA11CameraLeftTrans").transform.position;
                        SceneSetting.instance.cameraSetting.rightTrans.transform.position = GameObject.Find("EventA11CameraRightTrans").transform.position;

                    });
                    DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, cameraPos10, 0.5f).SetDelay(1);
                }, null, null, ClickQTEType.Door);
                break;
            case "A11":
                // A11, last door: the larger shake sound and QTE "003".
                PlayerControl.instance.Hide();
                EventOpenDoorZCY.instance.transform.position = GameObject.Find("EventA11OpenDoorPos").transform.position;
                Util.FadeInSkeleton(EventOpenDoorZCY.instance.gameObject, "");
                EventOpenDoorZCY.instance.PlayShakeDoor();
                EventA8ChaseZDS.instance.target = EventOpenDoorZCY.instance.gameObject;
                SoundManager.instance.PlayEffect("Music/0 Prologue/shakeDoorLarge", true);
                QA.qteUI.singleClickQTEUI.ConfigData("003");
                QA.qteUI.singleClickQTEUI.Show(8f, PlayerControl.instance.talkPosGo, () =>
                {
                    // Unlike A9 and A10, Door3's Animator is enabled at once, and the camera is
                    // neither detached nor tweened.
                    GameObject door = GameObject.Find("Door3");
                    door.GetComponent<Animator>().enabled = true;
                    SoundManager.instance.StopEffect("Music/0 Prologue/shakeDoorLarge");
                    SoundManager.instance.PlayEffect("Music/0 Prologue/knockDoor", false, 1f);
                    EventA8ChaseZDS.instance.isZCYOpeningDoor = true;
                    EventOpenDoorZCY.instance.PlayOpenDoor(() =>
                    {

                        // After the door opens, EventA8ChaseZDS is deactivated and a white loading
                        // screen is shown. Its callback finishes the event, stops breathing and
                        // heartbeat, loads Mountain, and starts tinnitus at 0.5, fading to 0 over
                        // 10 s; A12 stops the tinnitus.
                        EventA8ChaseZDS.instance.isZCYOpeningDoor = false;
                        EventA8ChaseZDS.instance.gameObject.SetActiveFast(false);

                        GameController.manager.sceneLoadingUI.Show(Color.white, () =>
                        {
                            QA.eventTriggerCtrl.FinishEvent(eventId);
                            SoundManager.instance.StopEffect("Music/0 Prologue/breathe");
                            SoundManager.instance.StopEffect("Music/0 Prologue/heartbeat");
                            QA.sceneLoadMan.LoadScene("", "Mountain", -1, true);
                            SoundManager.instance.PlayEffect("Music/0 Prologue/tinnitus", false, 0.5f);
                            SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/tinnitus", 0, 10, null, Ease.Linear);

                        }, 0.1f);

                    });
                }, null, null, ClickQTEType.Door);

                break;
            case "A12":
                {
                    // A12 unlocks the achievement and shows the story UI. If the camera has the
                    // fog component, the fog is made denser before the scene is revealed from
                    // white.
                    GameController.manager.steamAchi.UnlockAchievements("Escape Artist");
                    GameController.manager.storyUI.Show();
                    D2FogsNoiseTexPE d2Fog = mainCamera.GetComponent<D2FogsNoiseTexPE>();
                    if (d2Fog != null)
                    {
                        d2Fog.HorizontalSpeed = 0.002f;
                        d2Fog.Size = 0.02f;
                        d2Fog.Density = 2.5f;

                    }
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position, -1f);
                    // The async callback waits 2.7 s, stops the tinnitus and only then calls
                    // MoveToPos, which returns right away. So the fog tween at the end of this
                    // callback starts about 2.7 s after the reveal and takes Density back to 0.8
                    // over 2 s.
                    GameController.manager.sceneLoadingUI.Hide(Color.white, async () =>
                    {
                        GameObject eventA12ZCYDesPos = GameObject.Find("EventA12ZCYDesPos");
                        await UniTask.Delay(TimeSpan.FromSeconds(2.7));
                        SoundManager.instance.StopEffect("Music/0 Prologue/tinnitus");
                        PlayerControl.instance.MoveToPos(eventA12ZCYDesPos.transform.position, false, () =>
                        {
                            GameController.manager.dialogUI.ShowDialog(500046, () =>
                            {
                                Util.DelayExecuteWithSecond(5f, () =>
                                {
                                    // The player is shown at the destination 5 s after dialog
                                    // 500046 closes, while the EventA12ChaseZDS walk is set up at
                                    // once.
                                    PlayerControl.instance.Show(eventA12ZCYDesPos.transform.position, 1f);
                                });
                                GameObject eventA12ChaseZDS = GameObject.Find("EventA12ChaseZDS").transform.GetChild(0).gameObject;
                                eventA12ChaseZDS.GetComponent<SkeletonAnimation>().SetAnimation("walk", true);
                                eventA12ChaseZDS.GetComponent<NavMeshAgent>().speed = 6.5f;
                                // Animation speed follows agent speed so the walk cycle keeps pace
                                // with the ground: 6.5 / 5.5 ≈ 1.18 here, and later 7 / 6 ≈ 1.17.
                                eventA12ChaseZDS.GetComponent<SkeletonAnimation>().AnimationState.TimeScale = eventA12ChaseZDS.GetComponent<NavMeshAgent>().speed / 5.5f;

                                Util.FadeInSkeleton(eventA12ChaseZDS, "");
                                GameObject eventA12ZDSDesPos1 = GameObject.Find("EventA12ZDSDesPos1");
                                eventA12ChaseZDS.GetComponent<NavMeshAgent>().destination = eventA12ZDSDesPos1.transform.position;
                                // The condition at the end of this call holds once the walker is
                                // within 1 unit of EventA12ZDSDesPos1. The body then stops the
                                // agent and idles at normal speed, and walking resumes toward
                                // EventA12ZDSDesPos2 only after dialog 500049.
                                Util.DelayExecute(() =>
                                {
                                    eventA12ChaseZDS.GetComponent<NavMeshAgent>().isStopped = true;
                                    eventA12ChaseZDS.GetComponent<SkeletonAnimation>().SetAnimation("idle", true);
                                    eventA12ChaseZDS.GetComponent<SkeletonAnimation>().AnimationState.TimeScale = 1;

                                    GameController.manager.dialogUI.ShowDialog(500049, () =>
                                    {
                                        eventA12ChaseZDS.GetComponent<NavMeshAgent>().isStopped = false;
                                        eventA12ChaseZDS.GetComponent<SkeletonAnimation>().SetAnimation("walk", true);
                                        eventA12ChaseZDS.GetComponent<NavMeshAgent>().speed = 7f;
                                        eventA12ChaseZDS.GetComponent<SkeletonAnimation>().AnimationState.TimeScale = eventA12ChaseZDS.GetComponent<NavMeshAgent>().speed / 6;


                                        GameObject eventA12ZDSDesPos2 = GameObject.Find("EventA12ZDSDesPos2");
                                        eventA12ChaseZDS.GetComponent<NavMeshAgent>().destination = eventA12ZDSDesPos2.transform.position;

                                        // The player is hidden and the EventA12ZCYDrop object is
                                        // shown in its place. The camera moves to
                                        // EventA12CameraPos1 over 3 s while the drop animation
                                        // plays.
                                        PlayerControl.instance.Hide();
                                        EventA12ZCYDrop eventA12ZCYDrop = GameObject.Find("EventA12ZCYDrop").transform.GetChild(0).GetComponent<EventA12ZCYDrop>();
                                        eventA12ZCYDrop.gameObject.SetActiveFast(true);

                                        GameObject eventA12CameraPos1 = GameObject.Find("EventA12CameraPos1");
                                        DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, eventA12CameraPos1.transform.position, 3);

                                        eventA12ZCYDrop.PlayDropAnimation(() =>
                                        {
                                            SoundManager.instance.PlayEffect("Music/0 Prologue/Fall off a cliffABC", false, 1f);
                                            Vector3 eventA12ZCYDropPos = GameObject.Find("EventA12ZCYDropPos").transform.position;
                                            GameObject eventA12CameraPos2 = GameObject.Find("EventA12CameraPos2");
                                            // A timeScale of 0.2 slows the fall. DOTween tweens
                                            // use scaled time by default, so the two 0.8 s tweens
                                            // below take about 4 real seconds.
                                            Time.timeScale = 0.2f;
                                            SoundManager.instance.ChangeMusicVolume(0, 2);
                                            DOTween.To(() => eventA12ZCYDrop.transform.position, x => eventA12ZCYDrop.transform.position = x, eventA12ZCYDropPos, 0.8f).SetEase(Ease.InSine);
                                            DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, eventA12CameraPos2.transform.position, 0.8f).SetEase(Ease.OutSine).OnComplete(() =>
                                            {
                                                // One second after the camera tween, timeScale
                                                // returns to 1. envInfo moves to chapter 100002,
                                                // section 200001 before the event finishes and scene
                                                // "101" loads.
                                                Util.DelayExecuteWithSecond(1f, () =>
                                                {
                                                    Time.timeScale = 1;
                                                    GameController.manager.envInfo.curChapter = 100002;
                                                    GameController.manager.envInfo.curSection = 200001;
                                                    QA.eventTriggerCtrl.FinishEvent(eventId);
                                                    QA.sceneLoadMan.LoadScene("", "101", -1, false);
                                                    GameUI.instance.ShowBackpackBtn = true;



                                                    SoundManager.instance.StopMusic();
                                                    // The cliff sound fades to 0 over 3 s. Only then are
                                                    // it, every other effect and every loop registration
                                                    // cleared, so the fade is heard before the reset.
                                                    SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/Fall off a cliffABC", 0, 3, () =>
                                                    {
                                                        SoundManager.instance.StopEffect("Music/0 Prologue/Fall off a cliffABC");
                                                        SoundManager.instance.StopAllEffect();
                                                        SoundManager.instance.UnRegisterAllLoopEffect();
                                                    }, Ease.Linear);
                                                    GameController.manager.storyUI.Hide();
                                                });
                                            });
                                            // The black loading screen is requested 0.5 s after
                                            // the drop callback starts, with 1.5 as the last
                                            // argument, so it covers the slowed fall.
                                            Util.DelayExecuteWithSecond(0.5f, () =>
                                            {
                                                GameController.manager.sceneLoadingUI.Show(Color.black, null, 1.5f);
                                            });
                                        });
                                    });
                                }, () => Vector3.Distance(eventA12ChaseZDS.transform.position, eventA12ZDSDesPos1.transform.position) <= 1);

                            });
                        });
                        if (d2Fog != null)
                        {
                            DOTween.To(() => d2Fog.Density, x => d2Fog.Density = x, 0.8f, 2);
                        }
                    });
                }
                break;
            case "A16":
                // A16 runs the same ending as A11's white-screen callback, without the door QTE:
                // finish, stop breathing and heartbeat, load Mountain, fade tinnitus.
                Debug.LogError("A16");
                GameController.manager.sceneLoadingUI.Show(Color.white, () =>
                {
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                    SoundManager.instance.StopEffect("Music/0 Prologue/breathe");
                    SoundManager.instance.StopEffect("Music/0 Prologue/heartbeat");
                    QA.sceneLoadMan.LoadScene("", "Mountain", -1, true);
                    SoundManager.instance.PlayEffect("Music/0 Prologue/tinnitus", false, 0.5f);
                    SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/tinnitus", 0, 10, null, Ease.Linear);
                }, 0.1f);
                break;
        }
    }


    /// <summary>
    /// Kitchen confrontation for A7. HandleEvent calls this without awaiting it, so HandleEvent
    /// returns at the first await while the sequence goes on. FinishEvent is called only when the
    /// player reaches EventA7ZCYDesPos2, just after the corridor scene load is started.
    /// </summary>
    async void A7(string eventId)
    {
        SoundManager.instance.PlayEffect("Music/0 Prologue/Tape Bottom Noise", false, 1f);
        // Removes A4's kitchen skeleton record and the chopping and pressure-pot loop
        // registrations. The pressure pot is stopped and played again at 0.6 at once, so it keeps
        // sounding without a registration until the final callback stops it.
        GameController.manager.envInfo.UnRegisterSkeleton("EventKitchenZDS");
        SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/chopVegetables", false);
        SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/Stewed Pork in Pressure Pot", true);
        SoundManager.instance.StopEffect("Music/0 Prologue/Stewed Pork in Pressure Pot");
        SoundManager.instance.PlayEffect("Music/0 Prologue/Stewed Pork in Pressure Pot", true, 0.6f);
        GameController.manager.storyUI.Show();
        // Music drops to 0 with a 0 duration. It comes back through the chase music and the rise
        // to 0.5 after dialog 500155.
        SoundManager.instance.ChangeMusicVolume(0, 0);
        cameraControl.enabled = false;
        EventA7ZDSCook eventA7ZDSCook = GameObject.Find("EventA7ZDSCook").transform.GetChild(0).GetComponent<EventA7ZDSCook>();
        eventA7ZDSCook.gameObject.SetActiveFast(true);

        // The rest of A7 waits here until dialog 500043 closes.
        await QA.dialogUI.AsyncShowDialog(500043);
        GameObject eventA7ZCYDesPos = GameObject.Find("EventA7ZCYDesPos");
        // The player walks to EventA7ZCYDesPos 0.2 s later. Meanwhile the camera moves to
        // EventA7ZCameraPos and the field of view narrows to 45 over 2.5 s, and the chase music
        // starts when the field-of-view tween completes.
        Util.DelayExecuteWithSecond(0.2f, () =>
        {
            PlayerControl.instance.MoveToPos(eventA7ZCYDesPos.transform.position, false, null);
        });
        GameObject cameraPos = GameObject.Find("EventA7ZCameraPos");
        DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, cameraPos.transform.position, 2.5f);
        DOTween.To(() => mainCamera.fieldOfView, x => mainCamera.fieldOfView = x, 45, 2.5f).OnComplete(() =>
        {
            SoundManager.instance.PlayMusic("Music/5 Background/chaseEnvironment", 0.2f);
        });
        // The handle is saved in the field so the final move-complete callback can stop this
        // coroutine.
        showEvent7LightEffectCoroutine = GameController.manager.StartCoroutine(ShowEvent7LightEffect());
        // The cook animation's completion drives the rest. The callback is async so it can await
        // dialog 500153 before swapping the cook for the walking EventA7ZDSCook2 skeleton.
        eventA7ZDSCook.PlayCookAnimation(async () =>
        {

            await QA.dialogUI.AsyncShowDialog(500153);
            eventA7ZDSCook.gameObject.SetActiveFast(false);
            Spine.Unity.SkeletonAnimation eventA4ZDSCook2 = GameObject.Find("EventA7ZDSCook2").transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>();
            Util.FadeInSkeleton(eventA4ZDSCook2.gameObject, "");

            eventA4ZDSCook2.SetAnimation("walk", true);
            eventA4ZDSCook2.AnimationState.TimeScale = 0.5f;
            // The skeleton walks 5 units along +X over 2 s at half animation speed. It then idles
            // at normal speed with its agent speed set to 10.
            eventA4ZDSCook2.transform.DOMoveX(eventA4ZDSCook2.transform.position.x + 5, 2).SetEase(Ease.Linear).OnComplete(() =>
            {
                eventA4ZDSCook2.SetAnimation("idle", true);
                eventA4ZDSCook2.AnimationState.TimeScale = 1;
                eventA4ZDSCook2.GetComponent<NavMeshAgent>().speed = 10f;
            });



            // The EventA7ZCYFear skeleton takes the hidden player's place until dialog 500155
            // closes.
            EventA7ZCYFear eventA7ZCYFear = GameObject.Find("EventA7ZCYFear").transform.GetChild(0).GetComponent<EventA7ZCYFear>();
            Util.FadeInSkeleton(eventA7ZCYFear.gameObject, "");
            eventA7ZCYFear.PlayFearAnimation("ZCYrecedeNO1");

            PlayerControl.instance.Hide();

            Vector3 eventA7ZDSDesPos = GameObject.Find("EventA7ZDSDesPos").transform.position;
            // The condition holds once the walker is within 1 unit of EventA7ZDSDesPos, a position
            // read once above. The agent then stops and idles while dialog 500155 is shown.
            Util.DelayExecute(() =>
            {
                eventA4ZDSCook2.GetComponent<NavMeshAgent>().isStopped = true;
                eventA4ZDSCook2.SetAnimation("idle", true);
                QA.dialogUI.ShowDialog(500155, () =>
                {
                    SoundManager.instance.ChangeMusicVolume(0.5f, 1);
                    // After the dialog the walker chases toward EventA7ZDSDesPos2. The A7 object
                    // and the fear skeleton are hidden, and the player reappears where the fear
                    // skeleton stood and runs to EventA7ZCYDesPos2.
                    eventA4ZDSCook2.SetAnimation("zhui", true);
                    eventA4ZDSCook2.GetComponent<NavMeshAgent>().isStopped = false;
                    eventA4ZDSCook2.GetComponent<NavMeshAgent>().destination = GameObject.Find("EventA7ZDSDesPos2").transform.position;

                    Vector3 eventA7ZCYDesPos2 = GameObject.Find("EventA7ZCYDesPos2").transform.position;
                    GameObject.Find("A7").SetActiveFast(false);
                    eventA7ZCYFear.gameObject.SetActiveFast(false);
                    PlayerControl.instance.Show(eventA7ZCYFear.transform.position, -1);

                    PlayerControl.instance.MoveToPos(eventA7ZCYDesPos2, true, () =>
                    {
                        if (showEvent7LightEffectCoroutine != null)
                        {
                            GameController.manager.StopCoroutine(showEvent7LightEffectCoroutine);
                            showEvent7LightEffectCoroutine = null;
                        }
                        // The loading canvas group is set to full alpha before the 002-Corridor
                        // load, which is passed the active scene's name. Then the tape noise and
                        // pressure-pot sounds are stopped.
                        GameController.manager.sceneLoadingUI.cg.alpha = 1;
                        QA.sceneLoadMan.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, "002-Corridor", -1, false);
                        SoundManager.instance.StopEffect("Music/0 Prologue/Tape Bottom Noise");
                        SoundManager.instance.StopEffect("Music/0 Prologue/Stewed Pork in Pressure Pot");
                        QA.eventTriggerCtrl.FinishEvent(eventId);
                    });
                });
            }, () =>
            {

                return Vector3.Distance(eventA4ZDSCook2.transform.position, eventA7ZDSDesPos) <= 1;

            });
        });
    }
    public IEnumerator ShowEvent7LightEffect()
    {
         yield break;
    }

    /// <summary>
    /// Kitchen blink for A6_1. It turns off "Light" if found and hides the kitchen skeleton, then
    /// flashes the floor and KitchenInner dark and white. Traced with count 2: dark, 0.15 s, white,
    /// 0.15 s, dark, 0.15 s, white, 0.15 s, then dark for good; dialog 500182 follows 0.7 s later.
    /// </summary>
    IEnumerator PlayKitchenBlinkTween()
    {
        GameObject light = GameObject.Find("Light");
        if (light != null)
        {
            light.SetActiveFast(false);
        }
        GameObject ecKitchen = GameObject.Find("EventKitchenZDS").transform.GetChild(0).gameObject;
        ecKitchen.SetActiveFast(false);
        GameObject kitchenFloor = GameObject.Find("ZhuCY_kt_diBan1 (1)");
        GameObject kitchenInner = GameObject.Find("KitchenInner");
        int count = 2;
        while (count > 0)
        {
            // Reading .material gives each renderer its own material instance, so these color
            // changes affect only these two objects and not others sharing the material.
            kitchenFloor.GetComponent<MeshRenderer>().material.SetColor("_Color", Util.GetColorFromString("#222222"));
            kitchenInner.GetComponent<MeshRenderer>().material.SetColor("_Color", Util.GetColorFromString("#222222"));
            yield return new WaitForSeconds(0.15f);
            kitchenFloor.GetComponent<MeshRenderer>().material.SetColor("_Color", Color.white);
            kitchenInner.GetComponent<MeshRenderer>().material.SetColor("_Color", Color.white);
            count--;
            yield return new WaitForSeconds(0.15f);
        }
        kitchenFloor.GetComponent<MeshRenderer>().material.SetColor("_Color", Util.GetColorFromString("#222222"));
        kitchenInner.GetComponent<MeshRenderer>().material.SetColor("_Color", Util.GetColorFromString("#222222"));
        Util.DelayExecuteWithSecond(0.7f, () =>
        {
            QA.dialogUI.ShowDialog(500182, null);
        });
    }

}
