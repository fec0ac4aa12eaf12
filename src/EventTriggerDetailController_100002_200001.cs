/*
 * Runs a chain of scripted story beats, each picked by the event ID string passed to HandleEvent
 * after the base handler has run. Each case finds scene objects by name and drives sounds, Spine
 * skeletons, the camera and dialogs through nested delay and completion callbacks. Every case
 * except B11 calls FinishEvent with the same ID, most of them only in the last callback, so the
 * event state machine waits for the staged beat to end. Looping sounds and objects set up in one
 * case are torn down by name in another, so the cases depend on firing in story order. B11 instead
 * resets chapter state, UI pages and all sounds, then loads another scene.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using UnityEngine.Events;

/// <summary>
/// mainCamera and cameraControl are not declared here, so they come from
/// EventTriggerBaseDetailController.
/// </summary>
public class EventTriggerDetailController_100002_200001 : EventTriggerBaseDetailController {
    /// <summary>
    /// Read by case B4, which stops it on GameController.manager if it is set.
    /// </summary>
    Coroutine chopVegetablesCoroutine;

    /// <summary>
    /// IDs that match no case get only the base handling.
    /// </summary>
    public override void HandleEvent(string eventId) {
        base.HandleEvent(eventId);

        switch (eventId) {
            case "B0":
                // The rest of B0 runs inside the title fade's completion callback and then waits
                // another 2 seconds. The final null argument to PlayFadeTween is passed through as
                // it stands.
                GameController.manager.titleUI.PlayFadeTween(TitleType.ChapterOne, () => {
                    Util.DelayExecuteWithSecond(2f, () => {
                        // 清除当前已激活工具(比如nodebook)
                        DataUtil.ClearTool();

                        // 开启交互UI
                        QA.interfaceUIMan.SetExitState(true, GameUI.instance.layer);
                        // The backpack button is turned on here, but Tab, Escape and the two
                        // controller inputs are re-enabled only after the wake-up dialog at the
                        // end of this chain.
                        GameUI.instance.ShowBackpackBtn = true;

                        // 隐藏玩家
                        PlayerControl.instance.Hide();

                        // 关闭主摄像机控制
                        cameraControl.enabled = false;

                        // 设置摄像机位置
                        mainCamera.transform.position = GameObject.Find("EventB0CameraPos").transform.position;

                        // 播放环境音效
                        SoundManager.instance.StopEffect("Music/0 Prologue/chirping");
                        // The chirping effect is stopped before it is played, so it restarts if it
                        // is still running. ChangeEffectVolume is then called on it with 0.01 and
                        // 8.
                        SoundManager.instance.PlayEffect("Music/0 Prologue/chirping", true, 0f);
                        SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/chirping", 0.01f, 8f);
                        // The registration repeats the 0.01 and 8 values from the line above. It
                        // is made with the true flag, and B3 later unregisters chirping with the
                        // same name and flag before stopping it.
                        SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/chirping", true, "", 0.1f, 0f, 0, 0.01f, 8f, false, Vector3.zero, 10f, 20f);
                        // The clock loop follows the same play, volume and register pattern with
                        // 0.7 and 1. B1 stops it and unregisters it with the same true flag.
                        SoundManager.instance.PlayEffect("Music/0 Prologue/clock", true, 0f);
                        SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/clock", 0.7f, 1f);
                        SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/clock", true, "", 0f, 0f, 0, 0.7f, 1f, false, Vector3.zero, 10f, 20f);

                        var ringingClock = GameObject.Find("RingingClock");
                        // The "Ringing" icon is attached to the RingingClock object; B1 removes it
                        // with RemoveShowIconItem.
                        QA.showIconMan.AddIconItem("Ringing", ringingClock);

                        // 人物抖动
                        var eventB0WakeUp = GameObject.Find("EventB0WakeUp").transform.GetChild(0).gameObject;
                        Util.FadeInSkeleton(eventB0WakeUp, "shuixing");
                        eventB0WakeUp.GetComponent<SkeletonAnimation>().timeScale = 0;
                        // Timeline after the 5-second delay: heartbeat playback starts, 1 second
                        // later the skeleton unfreezes and the breathing loop starts, and the
                        // loading overlay is hidden in parallel. The dialog comes 1 second after
                        // the overlay's Hide callback.
                        Util.DelayExecuteWithSecond(5f, () => {
                            // LoopExecuteWithSeconds receives 2 and 3 here. B9 and B3 pass -1 as
                            // the second argument and keep the returned coroutine.
                            Util.LoopExecuteWithSeconds(2f, 3, () => {
                                SoundManager.instance.PlayEffect("Music/0 Prologue/heartbeat", false, 0.5f);

                            });
                            Util.DelayExecuteWithSecond(1f, () => {
                                eventB0WakeUp.GetComponent<SkeletonAnimation>().timeScale = 1f;
                                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/DiverBreathingInAir51", true);
                            });

                            // Control waits for the Hide callback, so the dialog cannot open while
                            // the black overlay is still up. The trailing -1 is passed through to
                            // Hide.
                            GameController.manager.sceneLoadingUI.Hide(Color.black, () => {
                                Util.DelayExecuteWithSecond(1f, () => {
                                    // When dialog 500050 closes and 0.38 seconds pass, the staged
                                    // skeleton fades out over 0.2 seconds and the breathing sound
                                    // stops. The real player appears at the desk marker, which
                                    // hands the scene from the skeleton to player control.
                                    QA.dialogUI.ShowDialog(500050, () => {
                                        Util.DelayExecuteWithSecond(0.38f, () => {
                                            Util.FadeOutSkeleton(eventB0WakeUp, "Fade-shuixing", 0.2f);
                                            SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/DiverBreathingInAir51");

                                            PlayerControl.instance.Show(GameObject.Find("EventB0BirthPlaceDesk").transform.position, -1f, 0.5f);

                                            // The mid-message entry keyed "remoteControl" is
                                            // fetched as RemoteControlMidMsgInfo and its
                                            // batteryCount is set to 1 before the event is
                                            // finished.
                                            var remoteControlMidMsgInfo = DataUtil.GetMidMsgInfo<RemoteControlMidMsgInfo>("remoteControl");
                                            remoteControlMidMsgInfo.batteryCount = 1;

                                            GameController.manager.eventTriggerController.FinishEvent(eventId);
                                            cameraControl.enabled = true;

                                            // The input layer can be null, so the key and
                                            // controller unlocks are guarded. FinishEvent and the
                                            // camera re-enable above run either way.
                                            if (GameUI.instance.layer != null) {
                                                GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, true);
                                                GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, true);
                                                GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Action4, true);
                                                GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.RightCommand, true);
                                            }
                                        });
                                    });
                                });
                            }, -1);
                        });
                    });
                }, null);
                break;
            case "B1":
                // B1 undoes B0's clock: it removes the icon, stops and unregisters the loop, then
                // starts exploration music and calls ChangeMusicVolume with 0.25 and 20.
                var ringingClock1 = GameObject.Find("RingingClock");
                QA.showIconMan.RemoveShowIconItem(ringingClock1);
                SoundManager.instance.StopEffect("Music/0 Prologue/clock");
                SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/clock", true);
                SoundManager.instance.PlayMusic("Music/5 Background/Explore background music", 0);
                SoundManager.instance.ChangeMusicVolume(0.25f, 20f);

                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            case "B12":
                var knockedWindow = GameObject.Find("KnockedWindow");

                // During Glass6 the window shows the "Ringing" icon. The icon is removed in
                // ChangeEffectVolume's completion callback, which also shows the player at its
                // current position without moving it.
                Util.DelayExecuteWithSecond(0.5f, () => {
                    GameController.manager.showIconManager.AddIconItem("Ringing", knockedWindow);
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Glass6", false, 0f);
                    SoundManager.instance.ChangeEffectVolume("Music/1 ChapterOne/Section 1/Glass6", 1f, 1f, () => {
                        GameController.manager.showIconManager.RemoveShowIconItem(knockedWindow);
                        PlayerControl.instance.Show(PlayerControl.instance.transform.position);

                        Util.DelayExecuteWithSecond(0.8f, () => {
                            // FinishEvent waits 0.8 seconds plus the close of dialog 500200.
                            QA.dialogUI.ShowDialog(500200, () => {
                                QA.eventTriggerCtrl.FinishEvent(eventId);
                            });
                        });
                    });
                });
                break;
            case "B9":
                // B9 replays the chopping effect every 2 seconds as a 3D sound at
                // ChopVegetablesPos. The coroutine is stored in coroutineMan.coroutineDict under
                // "chopVegetables" plus the ID, which is "chopVegetablesB9" here.
                var chopVegetablesPos = GameObject.Find("ChopVegetablesPos").transform.position;
                string chopVegetablesKey = "chopVegetables" + eventId;
                QA.coroutineMan.coroutineDict[chopVegetablesKey] = Util.LoopExecuteWithSeconds(2f, -1, () => {
                    SoundManager.instance.PlayEffect("Music/0 Prologue/chopVegetables", false);
                    // Each tick calls PlayEffect and then ChangeEffectTypeTo3D with the same
                    // position and the 1 and 54 values that the registration below records.
                    SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/chopVegetables", chopVegetablesPos, 1f, 54f);
                });
                // The registration is made with the false flag and carries the coroutine key,
                // which ties the loop entry to the stored coroutine. B2 and B4 unregister chopping
                // with the same false flag.
                SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/chopVegetables", false, chopVegetablesKey, 0.6f, 2f, -1, 0f, 0f, true, chopVegetablesPos, 1f, 54f);

                Util.DelayExecuteWithSecond(1.8f, () => {
                    QA.dialogUI.ShowDialog(500051, () => {
                        QA.eventTriggerCtrl.FinishEvent(eventId);
                    });
                });
                break;
            case "B2":
                // B2 unregisters and stops the chopping effect started in B9, then finishes at
                // once.
                SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/chopVegetables", false);
                SoundManager.instance.StopEffect("Music/0 Prologue/chopVegetables");

                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            case "B3":
                // The B3 cook skeleton is activated on a looping "ZCHchop" animation and
                // registered in envInfo under its name with its local position. B4 unregisters it
                // under the same name.
                var eventB3ZCHCook = Util.Find<SkeletonAnimation>("EventB3ZCHCook");
                eventB3ZCHCook.gameObject.SetActiveFast(true);
                eventB3ZCHCook.SetAnimation("ZCHchop", true);
                GameController.manager.envInfo.RegisterSkeleton("EventB3ZCHCook", eventB3ZCHCook.transform.localPosition);

                var kitchenEffectPos = GameObject.Find("KitchenEffectPos").transform.position;
                // The key here is "chopVegetablesB3", so this coroutine gets its own entry in
                // coroutineDict rather than reusing B9's. The 3D values are 5 and 100 at the
                // kitchen position.
                string kitchenChopKey = "chopVegetables" + eventId;
                QA.coroutineMan.coroutineDict[kitchenChopKey] = Util.LoopExecuteWithSeconds(2f, -1, () => {
                    SoundManager.instance.PlayEffect("Music/0 Prologue/chopVegetables", false);
                    SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/chopVegetables", kitchenEffectPos, 5f, 100f);
                });
                SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/chopVegetables", false, kitchenChopKey, 1f, 2f, -1, 0f, 0f, true, kitchenEffectPos, 5f, 100f);

                // B0's chirping ends here. The pressure-pot loop then starts at the kitchen
                // position, and B4 stops it.
                SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/chirping", true);
                SoundManager.instance.StopEffect("Music/0 Prologue/chirping");
                SoundManager.instance.PlayEffect("Music/0 Prologue/Stewed Pork in Pressure Pot", true, 0.6f);
                SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/Stewed Pork in Pressure Pot", kitchenEffectPos, 10f, 100f);
                SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/Stewed Pork in Pressure Pot", true, "", 0.6f, 0f, 0, 1f, 0f, true, kitchenEffectPos, 10f, 100f);

                Util.DelayExecuteWithSecond(1.5f, () => {
                    QA.dialogUI.ShowDialog(500053, () => {
                        GameController.manager.eventTriggerController.FinishEvent(eventId);
                    });
                });
                break;
            case "B4":
                // B4 is a kitchen cutscene. It clears the B3 loops and skeleton registration,
                // shows the story UI and takes camera control away until dialog 500054 closes.
                if(chopVegetablesCoroutine != null)
                    GameController.manager.StopCoroutine(chopVegetablesCoroutine);
                SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/Stewed Pork in Pressure Pot", true);
                SoundManager.instance.StopEffect("Music/0 Prologue/Stewed Pork in Pressure Pot");

                GameController.manager.storyUI.Show();

                GameController.manager.envInfo.UnRegisterSkeleton("EventB3ZCHCook");
                SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/chopVegetables", false);
                SoundManager.instance.ChangeMusicVolume(0f, 2.5f);

                // 关闭主摄像机控制
                mainCamera.GetComponent<CameraControl>().enabled = false;

                var menkuang = GameObject.Find("ZhuCY_kt2_pian_menKuang");
                var eventB4ZCYCameraPos = GameObject.Find("EventB4ZCYCameraPos");
                var eventB4NormalCameraPos = GameObject.Find("EventB4NormalCameraPos");
                // Despite the variable name, this position is read from the EventB4ZCYMovePos
                // object. The player walks to it while the camera pulls back.
                var eventB3ZCYMovePos = GameObject.Find("EventB4ZCYMovePos").transform.position;
                var eventB4ZCHIdle = Util.Find<SkeletonAnimation>("EventB4ZCHIdle");
                // The cook skeleton is the first child of EventB4ZCHCook. It fades in and runs at
                // timeScale 1 until it is swapped for the idle skeleton after the zoom.
                var eventB4ZCHCook = GameObject.Find("EventB4ZCHCook").transform.GetChild(0).gameObject;
                Util.FadeInSkeleton(eventB4ZCHCook);
                eventB4ZCHCook.GetComponent<SkeletonAnimation>().timeScale = 1f;

                // The door-frame object is hidden while the camera is at the close-up spot and
                // shown again when dialog 500054 closes.
                menkuang.SetActiveFast(false);
                // The camera jumps to the close-up marker with a narrow field of view.
                mainCamera.transform.position = eventB4ZCYCameraPos.transform.position;
                mainCamera.fieldOfView = 19.74317f;

                SoundManager.instance.ChangeMusicVolume(0.5f, 2.5f);

                Util.DelayExecuteWithSecond(0.8f, () => {
                    // After 0.8 seconds, the field of view tweens linearly to 44.99998 over 1.5
                    // seconds. In the same callback, the position tweens to the normal marker over
                    // the same 1.5 seconds and the player starts moving, so all three run in
                    // parallel.
                    DOTween.To(() => mainCamera.fieldOfView, x => mainCamera.fieldOfView = x, 44.99998f, 1.5f).SetEase(Ease.Linear).OnComplete(() => {
                        Util.DelayExecuteWithSecond(0.5f, () => {
                            eventB4ZCHCook.SetActiveFast(false);
                            eventB4ZCHIdle.gameObject.SetActiveFast(true);
                            eventB4ZCHIdle.SetAnimation("idle", true);
                            // This mirrors the idle skeleton by negating x and setting y and z to
                            // the old x value. For example, a scale of (1.2, 1.2, 1.2) becomes
                            // (-1.2, 1.2, 1.2).
                            var scale = eventB4ZCHIdle.transform.localScale.x;
                            eventB4ZCHIdle.transform.localScale = new Vector3(-scale, scale, scale);
                            QA.dialogUI.ShowDialog(500054, () => {
                                menkuang.SetActiveFast(true);
                                GameController.manager.storyUI.Hide();
                                mainCamera.GetComponent<CameraControl>().enabled = true;
                                eventB4ZCHIdle.gameObject.SetActiveFast(false);

                                // After the staged idle skeleton is hidden, the NPC is shown at
                                // its position so the replacement appears in the same spot.
                                QA.npcMan.ShowMom(eventB4ZCHIdle.transform.position);

                                GameController.manager.eventTriggerController.FinishEvent(eventId);
                            });
                        });
                    });

                    DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, eventB4NormalCameraPos.transform.position, 1.5f).SetEase(Ease.Linear);
                    PlayerControl.instance.MoveToPos(eventB3ZCYMovePos);
                });
                break;
            case "B5":

                // B5 adds task 300130 and finishes with no delay.
                QA.taskMan.AddTaskId(300130);

                // 通知事件状态机该事件完结
                GameController.manager.eventTriggerController.FinishEvent(eventId);
                break;
            case "B10":

                // B10 finishes only when dialog 500160 closes.
                QA.dialogUI.ShowDialog(500160, () => {
                    // 通知事件状态机该事件完结
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                });
                break;
            case "B8":
                var zcyMirrorPos = GameObject.Find("ZCYMirrorPos").transform.position;
                var zchMirrorPos = GameObject.Find("ZCHMirrorPos").transform.position;
                // Before dialog 500156, the player and the NPC are placed at the two mirror
                // markers, and ShowMom gets an extra argument of 1.
                PlayerControl.instance.Show(zcyMirrorPos);
                QA.npcMan.ShowMom(zchMirrorPos, 1);

                Util.DelayExecuteWithSecond(0.5f, () => {
                    QA.dialogUI.ShowDialog(500156, () => {
                        QA.eventTriggerCtrl.FinishEvent(eventId);
                    });
                });
                break;
            case "B13":
                // B13 is the first fox encounter. The story UI stays up until dialog 500294
                // closes.
                GameController.manager.storyUI.Show();

                var eventB13FoxPosition = GameObject.Find("EventB13FoxPosition").transform.position;
                var eventB13ZcyMovePos = GameObject.Find("EventB13ZcyMovePos").transform.position;
                var eventB13ZcyFear = Util.Find<SkeletonAnimation>("EventB13ZcyFear");

                Fox.instance.ShowFog();

                // When the player reaches the marker, camera control is turned off and the
                // camera's y rotation tweens to 0 over 0.5 seconds, keeping its x and z angles.
                PlayerControl.instance.MoveToPos(eventB13ZcyMovePos, false, () => {
                    CameraManager.instance.cameraControl.enabled = false;

                    var orgLocalEulerAngles = CameraManager.instance.mainCamera.transform.localRotation.eulerAngles;
                    CameraManager.instance.mainCamera.transform.DORotate(new Vector3(orgLocalEulerAngles.x, 0, orgLocalEulerAngles.z), 0.5f);

                    // The camera target x is the midpoint between the player and the fox, clamped
                    // to the scene's left and right camera bounds. For example, player x 2 and fox
                    // x 10 give 2 + 8 / 2 = 6; if rightTrans is at x 5, the result becomes 5.
                    var targetPos = Mathf.Clamp(PlayerControl.instance.transform.position.x + (eventB13FoxPosition.x - PlayerControl.instance.transform.position.x) * 1f / 2f, SceneSetting.instance.cameraSetting.leftTrans.position.x, SceneSetting.instance.cameraSetting.rightTrans.position.x);
                    var middleCameraPos = new Vector3(targetPos, CameraManager.instance.mainCamera.transform.position.y, CameraManager.instance.mainCamera.transform.position.z);
                    // The camera keeps its y and z and slides to that x over 3 seconds, alongside
                    // ShowOnlyFox.
                    DOTween.To(() => CameraManager.instance.mainCamera.transform.position, x => CameraManager.instance.mainCamera.transform.position = x, middleCameraPos, 3f);

                    Fox.instance.ShowOnlyFox(eventB13FoxPosition, -1, () => {
                        // The player hides over 0.2 seconds and the fear skeleton plays "shock"
                        // once. After dialog 500295, the skeleton is hidden and the player
                        // reappears at the marker.
                        PlayerControl.instance.Hide(0.2f, () => {
                            eventB13ZcyFear.gameObject.SetActiveFast(true);
                            eventB13ZcyFear.SetAnimation("shock", false);
                            eventB13ZcyFear.timeScale = 1f;
                            QA.dialogUI.ShowDialog(500295, () => {
                                eventB13ZcyFear.gameObject.SetActiveFast(false);
                                PlayerControl.instance.Show(eventB13ZcyMovePos, 1f);
                                QA.dialogUI.ShowDialog(500256, () => {
                                    Fox.instance.HideNoCameraFox(() => {
                                        // The music fades to 0 over 0.5 seconds, and after a
                                        // matching 0.5-second delay the exploration music restarts
                                        // and returns to volume 1.
                                        SoundManager.instance.ChangeMusicVolume(0f, 0.5f);
                                        Util.DelayExecuteWithSecond(0.5f, () => {
                                            SoundManager.instance.PlayMusic("Music/5 Background/Explore background music", 0);
                                            SoundManager.instance.ChangeMusicVolume(1f, 0.5f);
                                        });
                                        Util.DelayExecuteWithSecond(0.68f, () => {
                                            // Here FinishEvent runs at 0.68 seconds, before dialog
                                            // 500294 opens, rather than waiting for the final
                                            // dialog to close.
                                            QA.eventTriggerCtrl.FinishEvent(eventId);
                                            QA.dialogUI.ShowDialog(500294, () => {
                                                GameController.manager.storyUI.Hide();
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
                break;
            case "B6":
                UnityEngine.Debug.LogError("B6");

                var dianhuaDJ = GameObject.Find("ZhuCY_kt_tieTu2_4_dianHua_DJ");
                // EventA4TelephoneCheck is added only if the phone object exists. The envInfo
                // registration under the object's name happens either way.
                if (dianhuaDJ != null) dianhuaDJ.AddComponent<EventA4TelephoneCheck>();
                GameController.manager.envInfo.RegisterScript("ZhuCY_kt_tieTu2_4_dianHua_DJ", nameof(EventA4TelephoneCheck));

                // 播放铃声
                var ringingTelephone = GameObject.Find("RingingTelephone");
                QA.showIconMan.AddIconItem("Ringing", ringingTelephone);
                // The telephone ring loops as a 3D sound at the RingingTelephone object, with the
                // "Ringing" icon attached to it.
                SoundManager.instance.PlayEffect("Music/0 Prologue/telephoneRing", true, 0.25f);
                SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/telephoneRing", ringingTelephone.transform.position, 10f, 100f);
                SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/telephoneRing", true, "", 0f, 0f, 0, 0.25f, 3f, true, ringingTelephone.transform.position, 10f, 100f);

                // B6 finishes right away, so the ring keeps looping after the event is done.
                GameController.manager.eventTriggerController.FinishEvent(eventId);
                break;
            case "B14":
                GameController.manager.storyUI.Show();
                var eventB14FoxPosition = GameObject.Find("EventB14FoxPosition").transform.position;

                // The switch to fox music waits for the fade-to-0 callback. The return to
                // exploration music below uses a 0.5-second delay that matches its 0.5-second
                // fade.
                SoundManager.instance.ChangeMusicVolume(0f, 0.5f, () => {
                    SoundManager.instance.PlayMusic("Music/5 Background/fox", 0);
                    SoundManager.instance.ChangeMusicVolume(1f, 0.5f);
                });

                // Fox.Show is passed -1f and -1. Dialog 500257 starts in its completion callback,
                // and the fox hides when the dialog closes.
                Fox.instance.Show(eventB14FoxPosition, -1f, -1, () => {
                    QA.dialogUI.ShowDialog(500257, () => {
                        Fox.instance.Hide(() => {
                            SoundManager.instance.ChangeMusicVolume(0f, 0.5f);
                            Util.DelayExecuteWithSecond(0.5f, () => {
                                SoundManager.instance.PlayMusic("Music/5 Background/Explore background music", 0);
                                SoundManager.instance.ChangeMusicVolume(1f, 0.5f);
                            });

                            // After the fox hides and 0.6 seconds pass, dialog 500258 plays. Only
                            // when it closes are the story UI hidden and the event finished.
                            Util.DelayExecuteWithSecond(0.6f, () => {
                                QA.dialogUI.ShowDialog(500258, () => {
                                    GameController.manager.storyUI.Hide();
                                    QA.eventTriggerCtrl.FinishEvent(eventId);
                                });
                            });
                        });
                    });
                });
                break;
            case "B11":
                var eventB11ZCYGameOverPos = GameObject.Find("EventB11ZCYGameOverPos").transform.position;
                PlayerControl.instance.Show(eventB11ZCYGameOverPos);
                // Both NPC skeletons are placed at the player's marker plus (5, 0.64, 0). The idle
                // one shows first and is swapped for the "biao" one after dialog 500157.
                var zchIdle = Util.Find<SkeletonAnimation>("EventB11ZCHIdle");
                var zchWatch = Util.Find<SkeletonAnimation>("EventB11ZCHWatch");

                zchIdle.gameObject.SetActiveFast(true);
                zchIdle.SetAnimation("idle", true);
                zchIdle.gameObject.transform.position = eventB11ZCYGameOverPos + new Vector3(5f, 0.64f, 0f);

                Util.DelayExecuteWithSecond(1f, () => {
                    QA.dialogUI.ShowDialog(500157, () => {
                        zchIdle.gameObject.SetActiveFast(false);
                        zchWatch.gameObject.SetActiveFast(true);
                        zchWatch.SetAnimation("biao", true);
                        zchWatch.gameObject.transform.position = eventB11ZCYGameOverPos + new Vector3(5f, 0.64f, 0f);

                        // Counted from the close of dialog 500157: TimeBackUI opens at 2 seconds,
                        // EyeWatchUI and TimeBackUI open at 6.5 seconds, and the black screen
                        // starts at 27.5 seconds with TimeBackUI hidden in its callback. At 32
                        // seconds, EyeWatchUI is hidden and the reset runs.
                        Util.DelayExecuteWithSecond(2f, () => {
                            // Each page is opened with an "index" of "0" and false as the third
                            // argument.
                            QA.normalUIMan.ShowPage(NormalUIType.TimeBackUI,new Dictionary<string, string>() {{"index","0"}}, false);
                            Util.DelayExecuteWithSecond(4.5f, () => {
                                QA.normalUIMan.ShowPage(NormalUIType.EyeWatchUI,new Dictionary<string, string>() {{"index","0"}}, false);
                                QA.normalUIMan.ShowPage(NormalUIType.TimeBackUI,new Dictionary<string, string>() {{"index","0"}}, false);
                                Util.DelayExecuteWithSecond(21f, ()=> {
                                    GameController.manager.sceneLoadingUI.Show(Color.black, () => {
                                        QA.normalUIMan.HidePage(NormalUIType.TimeBackUI);
                                    });
                                });
                            });
                            Util.DelayExecuteWithSecond(30f, () => {
                                QA.normalUIMan.HidePage(NormalUIType.EyeWatchUI);


                            // The reset sets section 200002 and chapter 100002 and empties the
                            // current task list. B11 does not call FinishEvent.
                            GameController.manager.envInfo.curSection = 200002;
                            GameController.manager.envInfo.curChapter = 100002;
                            GameController.manager.envInfo.curTaskIdList.Clear();
                            // Tool 1200009 is removed, both page parents are emptied and
                            // unactivePageDict is cleared. All effects and loop registrations are
                            // dropped so nothing from this chapter carries into the scene loaded
                            // next.
                            DataUtil.RemoveTool(1200009);
                            Util.DeleteChildren(QA.interfaceUIMan.activePageParent);
                            Util.DeleteChildren(QA.interfaceUIMan.unactivePageParent);
                            SoundManager.instance.StopAllEffect();
                            SoundManager.instance.UnRegisterAllLoopEffect();
                            QA.interfaceUIMan.unactivePageDict.Clear();
                            QA.sceneLoadMan.LoadScene("", "101", -1, false);
                            });
                        });
                    });
                });
                break;

            case "B15":
                // B15 only finishes the event.
                QA.eventTriggerCtrl.FinishEvent(eventId);    
                break;
        }
    }
}
