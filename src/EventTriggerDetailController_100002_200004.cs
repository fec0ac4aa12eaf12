/*
 * Plays one scripted story scene for each event id it is handed, such as "D0" or "D21". Each scene
 * is a chain of nested callbacks: timers, dialog completion, tween completion, sound completion
 * and movement completion. A scene returns from the switch at once while its later steps run over
 * the following frames. Most cases call FinishEvent only in the innermost callback, but D0 calls
 * it before its sequence starts, and D1, D7, D12 and D21 finish straight away. Several cases undo
 * what earlier cases stored in GameController.manager.envInfo: D6 and D12 set the knock-door state
 * that D12 and D13 clear, D7 and D15 register entries that D16 removes, and D18 and D21 swap the
 * bowl states.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Cysharp.Threading.Tasks;

/// <summary>
///     不包含任务状态检测的详细时间触发器
/// </summary>
public class EventTriggerDetailController_100002_200004 : EventTriggerBaseDetailController {
    /// <summary>
    /// base.HandleEvent runs first for every id. An id with no case below gets only that base
    /// behaviour. The switch does the scene-specific work, and cameraControl and mainCamera come
    /// from the base class because they are not declared here.
    /// </summary>
    public override void HandleEvent(string eventId) {
        base.HandleEvent(eventId);
        switch (eventId) {
            case "D0": //0
            {
                // Sets up the opening scene before anything is shown. It changes two envInfo usage
                // entries, sets the remote-control battery count to 1, blocks the exit UI and
                // hides the player. FinishEvent is called a few lines later, so the event counts
                // as done before the callbacks below play.
                GameController.manager.envInfo.HandleUsed(800111, 800113, true);
                GameController.manager.envInfo.HandleUsed(800111, 800056, false);
                DataUtil.GetMidMsgInfo<RemoteControlMidMsgInfo>("remoteControl").batteryCount = 1;
                QA.interfaceUIMan.SetExitState(false);
                PlayerControl.instance.Hide(0, null);
                GameController.manager.storyUI.Show();
                cameraControl.enabled = false;
                mainCamera.transform.position = GameObject.Find("EventD0CameraPos").transform.position;

                //播放小鸟叫声和钟声
                SoundManager.instance.PlayEffect("Music/0 Prologue/chirping", true, 0, 0);
                // Each looping effect starts at volume 0, is changed to its target, and is then
                // registered with the same figures. This lets D1 later stop and unregister the
                // clock with the same clip path. The chirping stays registered.
                SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/chirping", 0.01f, 8);
                SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/chirping", true, "", 0, 0, 0, 0.01f, 8);

                SoundManager.instance.PlayEffect("Music/0 Prologue/clock", true, 0, 0);
                SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/clock", 0.7f, 1);
                SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/clock",true,"",0,0,0,0.7f,1);

                GameObject ringingClock = GameObject.Find("RingingClock");
                QA.showIconMan.AddIconItem("Ringing", ringingClock, true);

                //文英在窗边醒来的物体
                GameObject eventD0WakeUp = GameObject.Find("EventD0WakeUp").transform
                    .GetChild(0).gameObject;
                Util.FadeInSkeleton(eventD0WakeUp, "shuixing");
                // timeScale 0 freezes the wake-up skeleton on its first pose. It is unfrozen about
                // 1 second after the nested 2 second timer that follows the loading screen hiding.
                eventD0WakeUp.GetComponent<SkeletonAnimation>().timeScale = 0;

                //天上的世界醒来的物体
                SkeletonAnimation eventD0Fear = Util.Find<SkeletonAnimation>("EventD0Fear");

                //固定每一处相机的参数
                float fovNormal = 23;
                // The camera starts zoomed in at field of view 12, turned to Y -16.55. After
                // dialog 500085 both are tweened over 2 seconds to the normal 23 and -9.986.
                float fovTarget = 12;
                float targetRotationY = -16.55f;
                float normalRotationY = -9.986f;

                GameController.manager.eventTriggerController.FinishEvent(eventId);
                GameController.manager.disablePlayerMove = true;
                mainCamera.GetComponent<CameraControl>().enabled = false;
                Vector3 ZCHIdlePos = GameObject.Find("EventD0ZchPos").transform.position;
                QA.npcMan.ShowMom(ZCHIdlePos, 1);
                // A zero-length DOLocalRotate snaps the rotation at once, so the first frame after
                // the loading screen already shows the zoomed framing.
                mainCamera.transform.DOLocalRotate(new Vector3(0, targetRotationY, 0), 0, RotateMode.FastBeyond360);
                mainCamera.fieldOfView = fovTarget;
                Util.DelayExecuteWithSecond(3, delegate {
                    GameController.manager.sceneLoadingUI.Hide(Color.black, delegate {
                        Util.DelayExecuteWithSecond(2, delegate {
                            // The two 1 second timers are started in the same callback. Both fire
                            // about 3 seconds after the loading screen finishes hiding: 2 seconds
                            // plus 1 second.
                            Util.DelayExecuteWithSecond(1, delegate {
                                eventD0WakeUp.GetComponent<SkeletonAnimation>().timeScale = 1;
                            });
                            Util.DelayExecuteWithSecond(1, delegate {
                                QA.dialogUI.ShowDialog(500085, delegate {
                                    // Only the rotation tween has an OnComplete. The parallel
                                    // field-of-view tween below also lasts 2 seconds, so the rest
                                    // of the scene starts when both have ended.
                                    DOTween
                                        .To(() => mainCamera.transform.localRotation,
                                            x => mainCamera.transform.localRotation = x, new Vector3(0, normalRotationY, 0),
                                            2)
                                        .OnComplete(delegate {
                                            Util.FadeOutSkeleton(eventD0WakeUp, "Fade-shuixing", 0.2f);
                                            PlayerControl.instance.Show(GameObject.Find("EventD0BirthPlaceDesk").transform.position, -1, 0.5f);
                                            Util.DelayExecuteWithSecond(1, delegate {
                                                PlayerControl.instance.Hide(0, null);
                                                eventD0Fear.gameObject.SetActiveFast(true);
                                                // Taking the absolute value and negating x mirrors
                                                // the skeleton whatever its current facing. For
                                                // example, a scale of (0.8, 0.8, 0.8) or (-0.8, 0.8,
                                                // 0.8) both become (-0.8, 0.8, 0.8).
                                                var scaleX = Mathf.Abs(eventD0Fear.gameObject.transform.localScale.x);
                                                eventD0Fear.gameObject.transform.localScale = new Vector3(-scaleX, scaleX, scaleX);
                                                eventD0Fear.SetAnimation("shock", false);

                                                Util.DelayExecuteWithSecond(0.56f, delegate {
                                                    // The "shock" animation plays forward for 0.56
                                                    // seconds and then runs backward for 0.5 seconds at
                                                    // timeScale -1. timeScale is set back to 1 before
                                                    // the object is turned off two frames later, so the
                                                    // next activation plays forward.
                                                    eventD0Fear.timeScale = -1;
                                                    Util.DelayExecuteWithSecond(0.5f, delegate {
                                                        eventD0Fear.timeScale = 1;
                                                        Util.DelayExecuteWithFrame(2, delegate {
                                                            eventD0Fear.gameObject.SetActiveFast(false);
                                                        });
                                                        mainCamera.GetComponent<CameraControl>().enabled = true;
                                                        PlayerControl.instance.Show(GameObject.Find("EventD0BirthPlaceDesk")
                                                            .transform.position);

                                                        // The scene's final step: it re-enables exit,
                                                        // movement and camera control, hides the story UI
                                                        // and adds two task ids.
                                                        QA.dialogUI.ShowDialog(500159, delegate {
                                                            QA.interfaceUIMan.SetExitState(true);
                                                            QA.taskMan.AddTaskId(300376);
                                                            GameController.manager.disablePlayerMove = false;
                                                            GameController.manager.storyUI.Hide();
                                                            cameraControl.enabled = true;
                                                            //添加开始剧情
                                                            QA.taskMan.AddTaskId(300647);
                                                        });
                                                    });
                                                });
                                            });
                                        });

                                    DOTween.To(() => mainCamera.fieldOfView,
                                        x => mainCamera.fieldOfView = x, fovNormal,
                                        2);
                                });
                            });
                        });
                    }, -1, 0);
                });

                break;
            }

            case "D1": //1
            {
                // Stops the ringing icon and the clock loop that D0 started. Unregistering the
                // loop as well as stopping the effect keeps the clock from being listed as a
                // looping effect afterwards.
                GameObject ringingClock = GameObject.Find("RingingClock");
                QA.showIconMan.RemoveShowIconItem(ringingClock);
                SoundManager.instance.StopEffect("Music/0 Prologue/clock");
                SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/clock", true);
                //BGM
                SoundManager.instance.PlayMusic("Music/5 Background/Explore background music");
                // The explore music is started and then taken to volume 0.25 with the 20 argument.
                // D11, D4 and D14 later switch back to this same track.
                SoundManager.instance.ChangeMusicVolume(0.25f, 20);
                GameController.manager.eventTriggerController.FinishEvent(eventId);
                break;
            }

            case "D8": //8
            {
                GameObject knockedWindow2 = GameObject.Find("KnockedWindow2");
                // After a 0.5 second wait the glass sound starts at volume 0. The icon stays on
                // the window until ChangeEffectVolume's callback runs, and only then is the player
                // shown and the dialog queued 0.8 seconds later.
                Util.DelayExecuteWithSecond(0.5f, delegate {
                    GameController.manager.showIconManager.AddIconItem("Ringing",
                        knockedWindow2, true);
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Glass6", false, 0,0);
                    SoundManager.instance.ChangeEffectVolume("Music/1 ChapterOne/Section 1/Glass6", 1, 1, delegate {
                        GameController.manager.showIconManager.RemoveShowIconItem(knockedWindow2);
                        PlayerControl.instance.Show(PlayerControl.instance.transform.position);

                        Util.DelayExecuteWithSecond(0.8f, delegate {
                            QA.dialogUI.ShowDialog(500209, delegate {
                                QA.eventTriggerCtrl.FinishEvent(eventId);
                            });
                        });
                    });
                });
                break;
            }

            case "D10": //10
            {
                GameController.manager.storyUI.Show();
                var middle = GameObject.Find("ZCYIdlePos").transform.position;
                var left = GameObject.Find("EventZCHIdlePos").transform.position;
                // Places MomController at the left marker and the player at the middle marker
                // before the 1 second wait, so both are in place when dialog 500214 opens.
                MomController.instance.transform.position = left;
                PlayerControl.instance.Show(middle);
                Util.DelayExecuteWithSecond(1, delegate {
                    QA.dialogUI.ShowDialog(500214, delegate {
                        GameController.manager.storyUI.Hide();
                        QA.eventTriggerCtrl.FinishEvent(eventId);
                    });
                });
                break;
            }

            case "D9":
            {
                GameController.manager.storyUI.Show();
                Vector3 middle = GameObject.Find("ZCYEatPos").transform.position;
                Vector3 zchMoveToDoorPos = GameObject.Find("ZCHMoveToDoorPos").transform.position;
                GameObject eventD9ZCHGoOut = GameObject.Find("EventD9ZCHGoOut").transform.GetChild(0).gameObject;
                SkeletonAnimation eventD9ZCHGoOutSkeleton = Util.Find<SkeletonAnimation>("EventD9ZCHGoOut");
                // The scale captured here is reused below. Idle uses negative x and walking uses
                // positive x, so the walk turns the figure toward the door.
                float zchScale = eventD9ZCHGoOut.transform.localScale.x;
                UnityEngine.AI.NavMeshAgent zchNavMeshAgent = Util.Find<UnityEngine.AI.NavMeshAgent>("EventD9ZCHGoOut");
                cameraControl.enabled = false;
                mainCamera.transform.DOLocalRotate(new Vector3(0, 0, 0), 0, RotateMode.FastBeyond360);
                eventD9ZCHGoOut.SetActiveFast(true);
                eventD9ZCHGoOutSkeleton.SetAnimation("idle",true);
                eventD9ZCHGoOut.transform.localScale = new Vector3(-zchScale, zchScale, zchScale);
                PlayerControl.instance.Show(middle, 1);

                QA.interfaceUIMan.HideAllPage();
                Util.DelayExecuteWithSecond(1, delegate {
                    QA.dialogUI.ShowDialog(500090, delegate {
                        // Setting the NavMeshAgent destination starts the walk. Util.DelayExecute
                        // is given the arrival step and a condition. The condition turns true once
                        // the figure is within 1 unit of the door marker, and then the path is
                        // reset to stop the agent.
                        zchNavMeshAgent.destination = zchMoveToDoorPos;
                        eventD9ZCHGoOut.transform.localScale = new Vector3(zchScale, zchScale, zchScale);
                        eventD9ZCHGoOutSkeleton.SetAnimation("walk",true);

                        Util.DelayExecute(delegate {
                            zchNavMeshAgent.ResetPath();
                            //开门声
                            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/opeen door020", false, 1,0, delegate {
                                Util.FadeOutSkeleton(eventD9ZCHGoOut, "Fade-idle", 0.2f, delegate {
                                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/knock the Door", false, 1, 0, delegate {
                                        GameController.manager.storyUI.Hide();
                                        cameraControl.enabled = true;
                                        QA.eventTriggerCtrl.FinishEvent(eventId);
                                        QA.taskMan.AddTaskId(300377);
                                    });
                                });
                            });
                            eventD9ZCHGoOutSkeleton.SetAnimation("idle",true);
                        }, delegate {
                            return Vector3.Distance(eventD9ZCHGoOut.transform.position, zchMoveToDoorPos) <= 1;
                        });
                    });
                });
                break;
            }

            case "D11":
            {
                Vector3 foxPos = GameObject.Find("EventD11FoxPosition").transform.position;
                GameController.manager.storyUI.Show();
                Util.DelayExecuteWithSecond(2,
                    () => { PlayerControl.instance.Show(PlayerControl.instance.transform.position); });
                // Music is taken to 0 over 0.5 seconds. The fox track is then started and brought
                // up to 1 over 0.5 seconds, so the tracks swap without overlapping. The player is
                // shown 2 seconds after the scene starts, on a separate timer.
                SoundManager.instance.ChangeMusicVolume(0,0.5f,delegate {
                    SoundManager.instance.PlayMusic("Music/5 Background/fox");
                    SoundManager.instance.ChangeMusicVolume(1f,0.5f);
                });
                Fox.instance.Show(foxPos, 1, -1, delegate {
                    QA.dialogUI.ShowDialog(500271, delegate {
                        GameController.manager.storyUI.Hide();
                        Fox.instance.Hide(delegate {
                            // After the fox hides, the music drops to 0 over 1 second. A 1 second
                            // timer then restarts the explore track, matching the fade length.
                            SoundManager.instance.ChangeMusicVolume(0, 1);
                            Util.DelayExecuteWithSecond(1, delegate {
                                SoundManager.instance.PlayMusic("Music/5 Background/Explore background music");
                                SoundManager.instance.ChangeMusicVolume(1, 1);
                            });
                            QA.taskMan.AddTaskId(300174);
                            GameObject Telephone = GameObject.Find("RingingTelephone");//寻找响的电话
                            // Starts the telephone ring as a looping effect and moves it to the
                            // telephone's position as a 3D sound with the 10 and 100 arguments. It
                            // then registers the loop with the same position and figures, so the
                            // ring stays tied to that spot.
                            SoundManager.instance.PlayEffect("Music/0 Prologue/telephoneRing", true, 0.25f,0);
                            SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/telephoneRing", Telephone.transform.position, 10, 100);
                            SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/telephoneRing", true, "", 0.25f,0,0, 0,0,true,Telephone.transform.position,10,100);
                            QA.showIconMan.AddIconItem("Ringing", Telephone, true);
                            var scriptobj = GameObject.Find("ZhuCY_kt_tieTu2_4_dianHua_DJ");
                            // The check component is added only if the object exists now. The
                            // RegisterScript call below records the pairing by name whether or not
                            // the object was found.
                            if(scriptobj != null)
                            {
                                scriptobj.AddComponent<EventA4TelephoneCheck>();
                            }
                            GameObject.Find("RingingTelephone");//寻找响的电话

                            GameController.manager.envInfo.RegisterScript("ZhuCY_kt_tieTu2_4_dianHua_DJ", "EventA4TelephoneCheck");

                            GameController.manager.eventTriggerController.FinishEvent(eventId);
                        });
                    });
                });
                break;
            }

            case "D4":
            {
                Vector3 foxMovePos = GameObject.Find("EventD4MovePos").transform.position;
                Vector3 eventD4FoxPos = GameObject.Find("EventD4FoxPosition").transform.position;
                GameController.manager.storyUI.Show();
                Util.DelayExecuteWithSecond(2,
                    delegate { PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1); });
                SoundManager.instance.ChangeMusicVolume(0,0.5f,delegate {
                    SoundManager.instance.PlayMusic("Music/5 Background/fox");
                    SoundManager.instance.ChangeMusicVolume(1f,0.5f);
                });
                PlayerControl.instance.MoveToPos(foxMovePos, false, delegate {
                    Fox.instance.Show(eventD4FoxPos, -1, -1, delegate {
                        QA.dialogUI.ShowDialog(500273, delegate {
                            GameController.manager.storyUI.Hide();
                            // FinishEvent runs before the fox hides. The music swap back to the
                            // explore track keeps going in the hide callback after the event is
                            // already finished.
                            QA.eventTriggerCtrl.FinishEvent(eventId);
                            Fox.instance.Hide(delegate {
                                SoundManager.instance.ChangeMusicVolume(0, 1);
                                Util.DelayExecuteWithSecond(1, delegate {
                                    SoundManager.instance.PlayMusic("Music/5 Background/Explore background music");
                                    SoundManager.instance.ChangeMusicVolume(1, 1);
                                });
                            });
                        });
                    });
                });
                break;
            }

            case "D5":
            {
                // Reuses the first child of EventD0WakeUp, the same object D0 faded in, as the
                // homework skeleton. It fades in with "Fade-zuoye" and then loops "zuoye".
                GameObject eventD5ZCHHomework = GameObject.Find("EventD0WakeUp")
                    .transform.GetChild(0).gameObject;
                SkeletonAnimation eventD5ZcyHomeworkSkeleton = eventD5ZCHHomework.GetComponent<SkeletonAnimation>();
                Vector3 birthPlace = GameObject.Find("BirthPlace").transform.GetChild(0)
                    .position;
                QA.interfaceUIMan.HideAllPage();
                GameController.manager.storyUI.Show();
                Util.DelayExecuteWithSecond(1, delegate {
                    QA.dialogUI.ShowDialog(500093, delegate {
                        PlayerControl.instance.Hide(0.2f, delegate {
                            Util.FadeInSkeleton(eventD5ZCHHomework, "Fade-zuoye", 0.2f, delegate {
                                eventD5ZcyHomeworkSkeleton.SetAnimation("zuoye",true);
                                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/SpellBookWriting04", true);
                                // The writing sound loops for 5 seconds and is then stopped. While
                                // the screen is black the skeleton fades out and the player
                                // reappears at the first child of BirthPlace.
                                Util.DelayExecuteWithSecond(5, delegate {
                                    SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 3/SpellBookWriting04");
                                    GameController.manager.sceneLoadingUI.Show(Color.black, delegate {
                                        Util.FadeOutSkeleton(eventD5ZCHHomework, "Fade-zuoye", 0.2f, delegate {
                                            PlayerControl.instance.Show(birthPlace, 1);
                                        });
                                        Util.DelayExecuteWithSecond(2, delegate {
                                            GameController.manager.sceneLoadingUI.Hide(delegate {
                                                QA.dialogUI.ShowDialog(500094, delegate {
                                                    // Finishes D5 first and then starts D6 through
                                                    // HandleEventWithId, so the two scenes run back to
                                                    // back without another trigger.
                                                    QA.eventTriggerCtrl.FinishEvent(eventId);
                                                    QA.eventTriggerCtrl.HandleEventWithId("D6");
                                                });
                                            }, -1, 0);
                                        });
                                    }, -1);
                                });
                            });
                        });
                    });
                });
                break;
            }

            case "D6":
            {
                GameObject knockedWindow = GameObject.Find("KnockedWindow");
                GameObject eventD6KnockDoorGo = GameObject.Find("EventD6KnockDoorTip");
                Util.DelayExecuteWithSecond(1, delegate {
                    GameController.manager.showIconManager.AddIconItem("Ringing",
                        knockedWindow, true);
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Door Knock Medium 01", false, 0,0, null);
                    SoundManager.instance.ChangeEffectVolume("Music/1 ChapterOne/Section 2/Door Knock Medium 01", 1,0.5f, delegate {
                        QA.showIconMan.RemoveShowIconItem(knockedWindow);
                        PlayerControl.instance.Show(PlayerControl.instance.transform.position, -1, 0, delegate {
                            QA.dialogUI.ShowDialog(500275, delegate {
                                GameController.manager.storyUI.Hide();
                                if (eventD6KnockDoorGo != null)
                                {
                                    eventD6KnockDoorGo.AddComponent<EventA4TelephoneCheck>();
                                }
                                GameController.manager.envInfo.RegisterScript("EventD6KnockDoorTip", "EventA4TelephoneCheck");
                                // The key is "cknockDoor" plus the id, which is "cknockDoorD6"
                                // here. Assigning by index overwrites any earlier entry with that
                                // key instead of adding a second one.
                                string coroutineKey = "cknockDoor" + eventId;
                                // Replays the knock every 5 seconds with -1 passed as the loop
                                // count. The matching RegisterLoopEffect uses the same key, volume
                                // 0.6 and 5 second interval. D13 unregisters this clip's loop
                                // effect.
                                QA.coroutineMan.coroutineDict[coroutineKey] = Util.LoopExecuteWithSeconds(5,-1,delegate {
                                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Door Knock Medium 01", false, 0.6f,0);
                                });
                                SoundManager.instance.RegisterLoopEffect("Music/1 ChapterOne/Section 2/Door Knock Medium 01", false, coroutineKey, 0.6f, 5, -1);

                                QA.eventTriggerCtrl.FinishEvent(eventId);
                            });
                        });
                    });
                });
                break;
            }

            case "D12":
            {
                var lefteventD12ZCYPosition2 =
                    GameObject.Find("ZhuCY_kt_pian_yanLiangPuPu").transform.GetChild(0).gameObject;

                // Clears the EventD6KnockDoorTip script entry that D6 registered. It then marks
                // the yanLiangPuPu model as shown, hides the right telephone help object and moves
                // the check component to the door object.
                GameController.manager.envInfo.UnRegisterScript("EventD6KnockDoorTip");
                GameController.manager.envInfo.RegisterModelState("ZhuCY_kt_pian_yanLiangPuPu", true);
                GameController.manager.eventHelpUI.rightTelephoneGo.SetActiveFast(false);
                lefteventD12ZCYPosition2.SetActiveFast(true);
                // The door object name is used with exactly this escaped string here and in D13.
                // It must match in the Find, RegisterScript and UnRegisterScript calls for the
                // later removal to find it.
                var scriptobj = GameObject.Find("ZhuCY_kt_tieTu5_men(kt\\cm)_DJ");
                if(scriptobj != null)
                {
                    scriptobj.AddComponent<EventA4TelephoneCheck>();
                }
                GameController.manager.envInfo.RegisterScript("ZhuCY_kt_tieTu5_men(kt\\cm)_DJ", "EventA4TelephoneCheck");
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            case "D13":
            {
                GameObject knockedWindow3 = GameObject.Find("KnockedWindow");
                EventE9ZCYOpenDoor eventD13ZCYOpenDoor = GameObject.Find("EventD13ZCYOpenDoor").transform.GetChild(0).GetComponent<EventE9ZCYOpenDoor>();
                Vector3 eventD13ZCYPos = GameObject.Find("EventD13ZCYPosition").transform.position;
                Vector3 eventD13ZCYPos2 = GameObject.Find("EventD13ZCYPosition2").transform.position;
                GameObject ZCYHomeDoor = GameObject.Find("ZCYHomeDoor").transform.gameObject;
                GameObject role2 = GameObject.Find("ZhuCY_kt_pian_yanLiangPuPu").transform.GetChild(0).gameObject;
                GameController.manager.storyUI.Show();
                // The knock loop from D6 is unregistered before one final knock is played at full
                // volume. The rest of the scene runs from that sound's completion callback.
                SoundManager.instance.UnRegisterLoopEffect("Music/1 ChapterOne/Section 2/Door Knock Medium 01", false);
                GameController.manager.showIconManager.AddIconItem("Ringing", knockedWindow3, true);
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Door Knock Medium 01", false, 1,0,
                    delegate {
                        QA.showIconMan.RemoveShowIconItem(knockedWindow3);
                        PlayerControl.instance.MoveToPos(eventD13ZCYPos, false, delegate {
                            PlayerControl.instance.Hide(0.2f, delegate {
                                eventD13ZCYOpenDoor.gameObject.SetActiveFast(true);
                                eventD13ZCYOpenDoor.PlayOpenDoorAnimtion();
                                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Take the key to open the music teacher's door", true);
                                // The key-and-door loop runs for 3 seconds. The door animation is
                                // then paused and the door object is rotated to Z 75 over 1
                                // second, linear.
                                Util.DelayExecuteWithSecond(3, delegate {
                                    SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 2/Take the key to open the music teacher's door");
                                    eventD13ZCYOpenDoor.PauseAnimationState();

                                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/opeen door020", false, 1,0);
                                    DOTween.To(() => ZCYHomeDoor.transform.localRotation,
                                            x => ZCYHomeDoor.transform.localRotation = x, new Vector3(0, 0, 75), 1)
                                        .SetEase(Ease.Linear)
                                        .OnComplete(delegate {
                                            Util.DelayExecuteWithSecond(1, delegate {
                                                QA.dialogUI.ShowDialog(500237, delegate {
                                                    Util.DelayExecuteWithSecond(0.8f, delegate {
                                                        QA.interfaceUIMan.ShowPage("ChapterOneDinningTalk");
                                                        QA.eventTriggerCtrl.FinishEvent(eventId);
                                                        // Runs after the event is finished and
                                                        // ChapterOneDinningTalk is shown. It resets the door
                                                        // to Quaternion.identity, hides the D12 model and
                                                        // the door-opening object, and unregisters the model
                                                        // state D12 set.
                                                        Util.DelayExecuteWithSecondsRealtime(1, delegate {
                                                            PlayerControl.instance.Show(eventD13ZCYPos2, 1);
                                                            GameController.manager.storyUI.Hide();
                                                            ZCYHomeDoor.transform.localRotation = Quaternion.identity;
                                                            role2.SetActiveFast(false);
                                                            eventD13ZCYOpenDoor.gameObject.SetActiveFast(false);
                                                            GameController.manager.envInfo.UnRegisterModelState("ZhuCY_kt_pian_yanLiangPuPu");

                                                            var scriptobj = GameObject
                                                                .Find("ZhuCY_kt_tieTu5_men(kt\\cm)_DJ");
                                                            if (scriptobj != null) {
                                                                var script = scriptobj
                                                                    .GetComponent<EventA4TelephoneCheck>();
                                                                // The component check guards the cleanup. The door
                                                                // script registration and both telephone help
                                                                // objects are cleared only when the component D12
                                                                // added is still on the object.
                                                                if (script != null) {
                                                                    UnityEngine.Object.Destroy(script);
                                                                    GameController.manager.envInfo
                                                                        .UnRegisterScript("ZhuCY_kt_tieTu5_men(kt\\cm)_DJ");
                                                                    GameController.manager.eventHelpUI
                                                                        .leftTelephoneGo.SetActiveFast(false);
                                                                    GameController.manager.eventHelpUI
                                                                        .rightTelephoneGo.SetActiveFast(false);
                                                                }
                                                            }
                                                        });
                                                    });
                                                });
                                            });
                                        });
                                });
                            });
                        });
                    });
                break;
            }

            case "D14":
            {
                GameController.manager.storyUI.Show();
                Vector3 eventD14FoxPos = GameObject.Find("EventD14FoxPosition").transform.position;
                Vector3 eventD14ZCYPos = GameObject.Find("EventD14ZcyPosition").transform.position;
                // The music swaps to the fox track as in D11, but the fox appears only after a 0.8
                // second delay.
                SoundManager.instance.ChangeMusicVolume(0,0.5f,delegate {
                    SoundManager.instance.PlayMusic("Music/5 Background/fox");
                    SoundManager.instance.ChangeMusicVolume(1f,0.5f);
                });
                Util.DelayExecuteWithSecond(0.8f, delegate {
                    Fox.instance.Show(eventD14FoxPos, -1, -1, delegate {
                        QA.dialogUI.ShowDialog(500276, delegate {
                            Fox.instance.Hide(delegate {
                                SoundManager.instance.ChangeMusicVolume(0, 1);
                                Util.DelayExecuteWithSecond(1, delegate {
                                    SoundManager.instance.PlayMusic("Music/5 Background/Explore background music");
                                    SoundManager.instance.ChangeMusicVolume(1, 1);
                                });
                                // Dialog 500277 opens right after the fox hides, while the 1
                                // second music switch back to the explore track is still pending.
                                QA.dialogUI.ShowDialog(500277, delegate {
                                    GameController.manager.storyUI.Hide();
                                    QA.eventTriggerCtrl.FinishEvent(eventId);
                                });
                            });
                        });
                    });
                });
                break;
            }

            case "D15":
            {
                var eventD15ZcyMove =
                    GameObject.Find("EventD15ZCYPosition").transform.position;
                Vector3 eventD15ZcyMovePos2 = GameObject.Find("EventD15ZCYPosition2").transform.position;
                Vector3 eventD15ZchMovePos = GameObject.Find("EventD15ZCHPosition").transform.position;
                SkeletonAnimation eventD15ZchIdle = Util.Find<SkeletonAnimation>("EventD15ZCHIdle");
                GameObject scrip = GameObject.Find("Scrip").transform.GetChild(0).gameObject;
                // Stored as an absolute value, so the facing is set only by the sign used below.
                // For example, a scale x of -0.5 is stored as 0.5, and the figure then gets x -0.5
                // for idle and 0.5 for the walk.
                float eventD15ZCHIdleScaleX = Mathf.Abs(eventD15ZchIdle.gameObject.transform.localScale.x);
                GameController.manager.storyUI.Show();
                PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                Util.DelayExecuteWithSecond(3, delegate {
                    // The music is taken to 0.4 for the sound chain below: unlock, close door,
                    // footsteps. After a further 0.5 seconds it is taken back to 1 with the same 4
                    // argument.
                    SoundManager.instance.ChangeMusicVolume(0.4f, 4);
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/openLock", false, 1,0,
                        delegate {
                            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/colse door 020", false, 1,0,
                                delegate {
                                    SoundManager.instance.PlayEffect(
                                        "Music/1 ChapterOne/Section 1/ZCHfootstepshome1", false, 1,0, delegate {
                                            Util.DelayExecuteWithSecond(0.5f, delegate {
                                                SoundManager.instance.ChangeMusicVolume(1, 4);
                                                // Records the Scrip model as shown in envInfo as
                                                // well as activating it. D16 later unregisters this
                                                // model state.
                                                GameController.manager.envInfo.RegisterModelState("Scrip", true);
                                                scrip.SetActiveFast(true);
                                                eventD15ZchIdle.gameObject.SetActiveFast(true);
                                                eventD15ZchIdle.SetAnimation("idle", true);
                                                eventD15ZchIdle.gameObject.transform.localScale =
                                                    new Vector3(-Mathf.Abs(eventD15ZCHIdleScaleX), eventD15ZCHIdleScaleX, eventD15ZCHIdleScaleX);
                                                PlayerControl.instance.MoveToPos(eventD15ZcyMovePos2, false,
                                                    delegate {
                                                        eventD15ZchIdle.gameObject.transform.localScale =
                                                            new Vector3(eventD15ZCHIdleScaleX, eventD15ZCHIdleScaleX, eventD15ZCHIdleScaleX);
                                                        QA.dialogUI.ShowDialog(500278, delegate {
                                                            QA.dialogUI.ShowDialog(500279, delegate {
                                                                eventD15ZchIdle.SetAnimation("walk", true);
                                                                eventD15ZchIdle.gameObject.transform.localScale =
                                                                    new Vector3(eventD15ZCHIdleScaleX, eventD15ZCHIdleScaleX, eventD15ZCHIdleScaleX);
                                                                QA.taskMan.AddTaskId(300311);
                                                                // The walk lasts 10 seconds, linear. Dialog 500280
                                                                // is set for 2 seconds after the walk starts, so the
                                                                // event can finish while the walk and its door
                                                                // sounds are still running.
                                                                DOTween.To(
                                                                        () => eventD15ZchIdle.transform.position,
                                                                        x => eventD15ZchIdle.transform.position = x,
                                                                        eventD15ZchMovePos, 10)
                                                                    .SetEase(Ease.Linear)
                                                                    .OnComplete(delegate {
                                                                        eventD15ZchIdle.gameObject.SetActiveFast(false);
                                                                        SoundManager.instance.PlayEffect("Music/0 Prologue/Sliding Door Open 01", false, 1,0, delegate {
                                                                            Util.DelayExecuteWithSecond(0.5f,delegate {
                                                                                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Sliding Door Open 002", false, 1,0 );
                                                                            });
                                                                        });
                                                                    });
                                                                Util.DelayExecuteWithSecond(2, delegate {
                                                                    QA.dialogUI.ShowDialog(500280, delegate {
                                                                        GameController.manager.storyUI.Hide();
                                                                        QA.eventTriggerCtrl.FinishEvent(eventId);
                                                                    });
                                                                });
                                                            });
                                                        });
                                                    });
                                            });
                                        });
                                });
                        });
                });
                break;
            }

            case "D16":
            {
                QA.interfaceUIMan.HideAllPage();
                // Everything after the 0.2 argument runs behind the black loading screen. The
                // skeleton registered in D7 is removed 2 seconds in, and the door sound then
                // starts at 0 and is changed to 1.
                GameController.manager.sceneLoadingUI.Show(Color.black, delegate {
                    Util.DelayExecuteWithSecond(2, () => {
                        GameController.manager.envInfo.UnRegisterSkeleton("EventD7ZchCook");
                        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/opeen door020", false, 0, 0);
                        SoundManager.instance.ChangeEffectVolume("Music/1 ChapterOne/Section 1/opeen door020", 1, 0.5f, delegate {
                            Util.DelayExecuteWithSecond(1, delegate {
                                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/zchtouduriji", false, 1, 0, delegate {
                                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/USBBook page flip 11", false, 1, 0, delegate {
                                        QA.dialogUI.ShowDialog(500179, delegate {
                                            Util.DelayExecuteWithSecondsRealtime(1, delegate {
                                                GameController.manager.envInfo.UnRegisterModelState("Scrip");
                                                QA.eventTriggerCtrl.FinishEvent(eventId);
                                                // Moves envInfo to section 200005, chapter 100002
                                                // and scene "101" and empties the current task list.
                                                // This happens before the scene load is scheduled,
                                                // so the new values are in place when LoadScene
                                                // runs.
                                                GameController.manager.envInfo.curSection = 200005;
                                                GameController.manager.envInfo.curChapter = 100002;
                                                GameController.manager.envInfo.curSceneName = "101";
                                                GameController.manager.envInfo.curTaskIdList.Clear();
                                                DataUtil.RemoveTool(1200009);
                                                DataUtil.RemoveTool(1200010);
                                                DataUtil.RemoveTool(1200032);
                                                QA.interfaceUIMan.HideAllPage();
                                                // Deletes both UI page containers' children, clears
                                                // the inactive page dictionary, stops all effects
                                                // and unregisters every loop effect. This tears down
                                                // the UI and sound state before the new scene loads.
                                                Util.DeleteChildren(QA.interfaceUIMan.activePageParent, 0);
                                                Util.DeleteChildren(QA.interfaceUIMan.unactivePageParent, 0);
                                                QA.interfaceUIMan.unactivePageDict.Clear();
                                                GameController.manager.sceneLoadingUI.Show(null, -1);
                                                SoundManager.instance.StopAllEffect();
                                                SoundManager.instance.UnRegisterAllLoopEffect();
                                                GameController.manager.envInfo.UnRegisterModelState("Tableware102");
                                                // The load of scene "101" waits 3 seconds after the
                                                // loading screen is shown again.
                                                Util.DelayExecuteWithSecond(3, () => {
                                                    QA.sceneLoadMan.LoadScene("", "101", -1, false);
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    });
                },0.2f);
                break;
            }

            case "D17":
            {
                QA.dialogUI.ShowDialog(500282, delegate {
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                });
                break;
            }

            case "D7":
            {
                var eventD7ZchCook = Util.Find<SkeletonAnimation>("EventD7ZchCook");
                eventD7ZchCook.gameObject.SetActiveFast(true);
                // Activates the cooking skeleton and registers it in envInfo with its local
                // position and the "ZCHchop" animation. D16 unregisters it by the same name.
                GameController.manager.envInfo.RegisterSkeleton("EventD7ZchCook", eventD7ZchCook.transform.localPosition,"ZCHchop",true,1);
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            case "D18":
            {
                Vector3 eventD18ZCYPosition = GameObject.Find("EventD18ZCYPosition").transform.position;
                Vector3 eventD18ZCYPosition2 = GameObject.Find("EventD18ZCYPosition2").transform.position;
                EventE9ZCYOpenDoor eventD18ZCYWash = GameObject.Find("EventD18ZCYWash").transform.GetChild(0).GetComponent<EventE9ZCYOpenDoor>();
                GameObject dirtyBowl = GameObject.Find("BowlAndDish").transform.GetChild(0).gameObject;
                GameObject orderlyBowl = GameObject.Find("BowlAndDish").transform.GetChild(1).gameObject;
                GameController.manager.disablePlayerMove = true;
                // Player movement is blocked first. The player is placed at the wash object's
                // position, pages are hidden, and then the player is hidden while the wash
                // animation plays for 4 seconds with a looping sound.
                PlayerControl.instance.Show(eventD18ZCYWash.transform.position, 1, 0,delegate {
                    QA.interfaceUIMan.HideAllPage(delegate {
                        GameController.manager.storyUI.Show();
                        PlayerControl.instance.Hide(0.2f, delegate {
                            eventD18ZCYWash.gameObject.SetActiveFast(true);
                            eventD18ZCYWash.PlayOpenDoorAnimtion();
                            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/shuashau", true);
                            Util.DelayExecuteWithSecond(4, delegate {
                                SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 3/shuashau");
                                eventD18ZCYWash.gameObject.SetActiveFast(false);
                                PlayerControl.instance.Show(eventD18ZCYPosition, 1, 0.2f, delegate {
                                    Util.DelayExecuteWithSecond(0.68f,delegate {
                                        PlayerControl.instance.MoveToPos(eventD18ZCYPosition2, false, delegate {
                                            QA.eventTriggerCtrl.FinishEvent(eventId);
                                            // After arrival the event is finished and the story UI
                                            // is hidden. The tableware page opens after 0.68
                                            // seconds, and the bowls swap from dirty to clean
                                            // after 2 seconds.
                                            Util.DelayExecuteWithSecond(0.68f, delegate {
                                                QA.interfaceUIMan.ShowPage("ChapterOneTableware");
                                            });
                                            GameController.manager.storyUI.Hide();
                                            Util.DelayExecuteWithSecond(2, () => {
                                                dirtyBowl.SetActiveFast(false);
                                                orderlyBowl.SetActiveFast(true);
                                            });

                                            // Removes the two wash model states that D21
                                            // registers, so the sink reverts to its default model
                                            // state.
                                            GameController.manager.envInfo.UnRegisterModelState("ZhuCY_cf_xiWan1");
                                            GameController.manager.envInfo.UnRegisterModelState("ZhuCY_cf_xiWan2");
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
                break;
            }

            case "D19":
            {
                QA.dialogUI.ShowDialog(500140, delegate {
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                });
                break;
            }

            case "D20":
            {
                // Written as a local async function so the sequence can use await. It is not
                // awaited at the call below, so the switch breaks at once while the scene runs
                // over later frames.
                async void PlayWatchBackdate() {
                    // Reuses the EventD15ZCHIdle skeleton from D15, moved to the watch skeleton's
                    // position. The two are then swapped so the watch animation starts where the
                    // idle figure stood.
                    var eventD20ZchIdle = Util.Find<SkeletonAnimation>("EventD15ZCHIdle");
                    var eventD20ZcyPos = GameObject.Find("EventD20ZCYPosition").transform.position;
                    var eventD20ZchWatch = Util.Find<SkeletonAnimation>("EventD20ZCHWatch");
                    var eventD13ZCYPos4 = GameObject.Find("EventD13ZCYPosition2").transform.position;
                    cameraControl.enabled = false;
                    mainCamera.transform.DOMove(GameObject.Find("EventD20CameraPos0").transform.position, 0);
                    PlayerControl.instance.Show(eventD20ZcyPos, 1);

                    eventD20ZchIdle.gameObject.SetActiveFast(true);
                    eventD20ZchIdle.transform.position = eventD20ZchWatch.transform.position;
                    eventD20ZchIdle.SetAnimation("idle", true);
                    eventD20ZchIdle.transform.localScale = new Vector3(
                        -Mathf.Abs(eventD20ZchIdle.transform.localScale.x), eventD20ZchIdle.transform.localScale.y,
                        eventD20ZchIdle.transform.localScale.z);
                    // Waits 2 seconds, then waits for the loading screen to hide and for dialog
                    // 500242 to close before the watch animation starts.
                    await UniTask.Delay(TimeSpan.FromSeconds(2));
                    await GameController.manager.sceneLoadingUI.AsyncHide(-1, 0);
                    await QA.dialogUI.AsyncShowDialog(500242);
                    await UniTask.Delay(TimeSpan.FromSeconds(1));
                    eventD20ZchIdle.gameObject.SetActiveFast(false);
                    eventD20ZchWatch.gameObject.SetActiveFast(true);

                    eventD20ZchWatch.transform.localScale = new Vector3(
                        -Mathf.Abs(eventD20ZchWatch.transform.localScale.x), eventD20ZchWatch.transform.localScale.y,
                        eventD20ZchWatch.transform.localScale.z);
                    eventD20ZchWatch.SetAnimation("biao", false);
                    await UniTask.Delay(TimeSpan.FromSeconds(1));
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/backdate", false, 1,0);
                    // The backdate sound and the camera effect start together. The 2.8 second wait
                    // then covers the effect before the player is moved to the D13 marker and the
                    // dining talk page is shown.
                    GameController.manager.cameraEffect.PlayCameraEffect(
                        RalnoVik.CameraEffectType.ONCE_BACKDATE,
                        RalnoVik.CameraType.MAIN_CAMERA);
                    await UniTask.Delay(TimeSpan.FromSeconds(2.8));
                    var eventD20ZCYPos5 = GameObject.Find("EventD13ZCYPosition").transform.position;
                    PlayerControl.instance.Show(eventD20ZCYPos5);
                    eventD20ZchWatch.gameObject.SetActiveFast(false);
                    QA.interfaceUIMan.ShowPage("ChapterOneDinningTalk");
                    await UniTask.Delay(TimeSpan.FromSeconds(1));
                    // Camera control is given back only at the end, after the player is placed at
                    // EventD13ZCYPosition2, the same spot D13 uses.
                    cameraControl.enabled = true;
                    PlayerControl.instance.Show(eventD13ZCYPos4, 1);
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }

                PlayWatchBackdate();
                break;
            }

            case "D21":
            {
                var dirtyBowl2 = GameObject.Find("BowlAndDish").transform.GetChild(0).gameObject;
                var orderlyBowl2 = GameObject.Find("BowlAndDish").transform.GetChild(1).gameObject;
                // The reverse of D18. It shows the dirty bowls, hides the clean ones and registers
                // the two wash model states, xiWan1 false and xiWan2 true, that D18 unregisters.
                dirtyBowl2.SetActiveFast(true);
                orderlyBowl2.SetActiveFast(false);
                GameController.manager.envInfo.RegisterModelState("ZhuCY_cf_xiWan1", false);
                GameController.manager.envInfo.RegisterModelState("ZhuCY_cf_xiWan2", true);
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }
        }
    }
}
