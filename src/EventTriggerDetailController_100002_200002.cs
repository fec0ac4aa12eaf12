/*
 * Plays scripted story events keyed by string ids such as "C0", as an override of the base
 * controller's HandleEvent. Each case finds scene objects by name, then chains delayed callbacks,
 * dialog ends, sound ends and fades so the steps run one after another. Each case calls
 * FinishEvent for its id, either when its sequence is done or right after scheduling it. Events
 * share scene state: objects activated, rotated or given an EventA4TelephoneCheck component in one
 * event are undone in a later one, and C19 starts C18 itself. C16 runs as a separate async method
 * that awaits each step in turn.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using InControl;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

/// <summary>
/// cameraControl and mainCamera come from EventTriggerBaseDetailController; C0 and C14 turn
/// cameraControl off while they place or rotate mainCamera, and turn it back on only at the end of
/// their sequence.
/// </summary>
public class EventTriggerDetailController_100002_200002 : EventTriggerBaseDetailController
{
	/// <summary>
	/// Base handling runs first, then the branch for the matching id; an id with no case gets only
	/// the base handling. Every case ends by calling FinishEvent with the same id, through either
	/// GameController.manager.eventTriggerController or QA.eventTriggerCtrl.
	/// </summary>
	public override void HandleEvent(string eventId)
	{
		base.HandleEvent(eventId);
		switch (eventId)
		{
		case "C0":
		{
			GameController.manager.envInfo.HandleUsed(800206, 800056, false);
			GameController.manager.envInfo.HandleUsed(800206, 800113, false);
			GameController.manager.envInfo.HandleUsed(800111, 800113, true);
			GameController.manager.envInfo.HandleUsed(800111, 800056, false);
			DataUtil.GetMidMsgInfo<RemoteControlMidMsgInfo>("remoteControl").batteryCount = 1;
			SoundManager.instance.StopMusic();
			// The player is hidden and camera following is switched off so the camera can sit at
			// the EventC0CameraPos marker; cameraControl is only enabled again at the end of the
			// delayed chain below.
			PlayerControl.instance.Hide(0f, null);
			this.cameraControl.enabled = false;
			
			Vector3 v = GameObject.Find("EventC0CameraPos").transform.position;
			
			this.mainCamera.transform.position = v;
			
			// Chirping starts at volume 0.1 and fades to 0.01 over 8 seconds; the clock starts
			// silent and rises to 0.7 in 1 second. Each sound is also registered as a loop effect
			// with the same start and target values, and C2 undoes the clock's registration.
			SoundManager.instance.PlayEffect("Music/0 Prologue/chirping", true, 0.1f, 0f, null);
			
			SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/chirping", 0.01f, 8f, null, Ease.Linear);
			
			SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/chirping", true, "", 0.1f, 0f, 0, 0.01f, 8f, false, UnityEngine.Vector3.zero, 10f, 20f);
			
			SoundManager.instance.PlayEffect("Music/0 Prologue/clock", true, 0f, 0f, null);
			
			SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/clock", 0.7f, 1f, null, Ease.Linear);
			
			SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/clock", true, "", 0f, 0f, 0, 0.7f, 1f, false, UnityEngine.Vector3.zero, 10f, 20f);
			
			GameObject ringingGO = GameObject.Find("RingingClock");
			
			QA.showIconMan.AddIconItem("Ringing", ringingGO, true);
			
			GameObject wakeUpGo = GameObject.Find("EventC0WakeUp").transform.GetChild(0).gameObject;
			
			// The wake-up skeleton is faded in on "shuixing" and frozen with timeScale 0; it
			// resumes together with the USBAwake003 sound, 2 + 1 = 3 seconds after this point. C3
			// later fades this same child out.
			Util.FadeInSkeleton(wakeUpGo, "shuixing", 0f, null);
			
			SkeletonAnimation skeletonAnimation = wakeUpGo.GetComponent<SkeletonAnimation>();
			
			skeletonAnimation.timeScale = 0f;
			
			// At 2 s the loading screen starts hiding to black. One second later the sound and
			// animation resume. Dialog 500066 shows 2.3 s after the Hide callback. One second
			// after that dialog the ChapterOneBadGameConsole page and tip open, camera control
			// returns and the clock fades to 0.2 over 24 s.
			Util.DelayExecuteWithSecond(2f, delegate
			{
				Util.DelayExecuteWithSecond(1f, delegate
				{
					SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/USBAwake003", false, 1f, 0f, null);
					skeletonAnimation.timeScale = 1f;
				});
				GameController.manager.sceneLoadingUI.Hide(Color.black, delegate
				{
					Util.DelayExecuteWithSecond(2.3f, delegate
					{
						QA.dialogUI.ShowDialog(500066, delegate
						{
							Util.DelayExecuteWithSecond(1f, delegate
							{
								QA.interfaceUIMan.ShowPage("ChapterOneBadGameConsole");
								this.cameraControl.enabled = true;
								QA.dialogUI.ShowTip("100002_dialog_466", (UnityAction)null);
								SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/clock", 0.2f, 24f, null, Ease.Linear);
							});
						});
					});
				}, -1f, 0f);
			});
			// FinishEvent is called as soon as the chain above is scheduled, not from inside it,
			// so the event is reported finished while the wake-up sequence is still pending.
			GameController.manager.eventTriggerController.FinishEvent(eventId);
			break;
		}
		case "C2":
		{
			// Tab, Escape and two controller inputs stay off for the whole fox scene and come back
			// on only when dialog 500260 ends; both steps are skipped when layer is null.
			if (GameUI.instance.layer != null)
			{
				GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
				GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
				GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, false);
				GameUI.instance.layer.SetHandleEnableState(InputControlType.RightCommand, false);
			}
			// Stops the clock that C0 started: its icon, its playing effect and its loop
			// registration are all removed here.
			GameObject ringingClock = GameObject.Find("RingingClock");
			QA.showIconMan.RemoveShowIconItem(ringingClock);
			SoundManager.instance.StopEffect("Music/0 Prologue/clock");
			SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/clock", true);
			// This event is finished here, before the fox sequence below has started.
			QA.eventTriggerCtrl.FinishEvent(eventId);
			Vector3 eventC3FoxPos = GameObject.Find("EventC3FoxPosition").transform.position;
			// Music cross-fade reused in several events: volume goes to 0 over 0.5 s, then the fox
			// track starts and volume returns to 1 over 0.5 s.
			SoundManager.instance.ChangeMusicVolume(0f, 0.5f, delegate
			{
				SoundManager.instance.PlayMusic("Music/5 Background/fox", 0f);
				SoundManager.instance.ChangeMusicVolume(1f, 0.5f, null);
			});
			GameController.manager.storyUI.Show();
			// While attached to stopSpeakCallback, this reacts to a single dialog content id,
			// 600685. The fox hides, the story UI closes, and the music fades out and after 0.5 s
			// switches to the explore track at full volume.
			UnityAction<DialogContentInfo> callback = delegate(DialogContentInfo info)
			{
				if (info.id == 600685)
				{
					Fox.instance.Hide(delegate
					{
						GameController.manager.storyUI.Hide();
						SoundManager.instance.ChangeMusicVolume(0f, 0.5f, null);
						Util.DelayExecuteWithSecond(0.5f, delegate
						{
							SoundManager.instance.PlayMusic("Music/5 Background/Explore background music", 0f);
							SoundManager.instance.ChangeMusicVolume(1f, 0.5f, null);
						});
					});
				}
			};
			// At 0.68 s the player is shown where it already stands and the fox appears at the
			// EventC3FoxPosition marker read above. Dialog 500259 then runs, followed by 500260.
			Util.DelayExecuteWithSecond(0.68f, delegate
			{
				PlayerControl.instance.Show(PlayerControl.instance.transform.position, -1f, 0f, null);
				Fox.instance.Show(eventC3FoxPos, 1f, 36f, delegate
				{
					QA.dialogUI.ShowDialog(500259, delegate
					{
						// Delegate.Combine adds the callback while keeping any handlers already
						// present; the matching Delegate.Remove below detaches just this one once
						// 500260 completes.
						QA.dialogUI.stopSpeakCallback = (UnityAction<DialogContentInfo>)Delegate.Combine(QA.dialogUI.stopSpeakCallback, callback);
						QA.dialogUI.ShowDialog(500260, delegate
						{
							if (GameUI.instance.layer != null)
							{
								GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, true);
								GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, true);
								GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, true);
								GameUI.instance.layer.SetHandleEnableState(InputControlType.RightCommand, true);
							}
							QA.dialogUI.stopSpeakCallback = (UnityAction<DialogContentInfo>)Delegate.Remove(QA.dialogUI.stopSpeakCallback, callback);
						});
					});
				});
			});
			break;
		}
		case "C3":
		{
			// Fades out the child that C0 faded in, then places the player at the
			// EventC0BirthPlaceDesk marker; the event finishes only inside the fade callback.
			Util.FadeOutSkeleton(GameObject.Find("EventC0WakeUp").transform.GetChild(0).gameObject, "Fade-shuixing", 0.2f, delegate
			{
				PlayerControl.instance.Show(GameObject.Find("EventC0BirthPlaceDesk").transform.position, 1f, 0.5f, null);
				GameController.manager.eventTriggerController.FinishEvent(eventId);
			});
			break;
		}
		case "C4":
		{
			GameObject eventC4ZCHIdle = GameObject.Find("EventC4ZCHIdle").transform.GetChild(0).gameObject;
			
			// The idle skeleton fades in and plays "idle" without looping. After 2 s dialog 500068
			// plays; when it ends, ShowMom gets the EventC4ZCHPos position and the idle skeleton
			// fades out.
			Util.FadeInSkeleton(eventC4ZCHIdle, "", 0f, null);
			
			eventC4ZCHIdle.GetComponent<SkeletonAnimation>().SetAnimation("idle", false);
			
			Vector3 momPos = GameObject.Find("EventC4ZCHPos").transform.position;
			
			Util.DelayExecuteWithSecond(2f, delegate
			{
				QA.dialogUI.ShowDialog(500068, delegate
				{
					QA.npcMan.ShowMom(momPos, 1f);
					Util.FadeOutSkeleton(eventC4ZCHIdle, "", 0f, null);
					GameController.manager.eventTriggerController.FinishEvent(eventId);
				});
			});
			break;
		}
		case "C6":
		{
			// Turns off the TV snow child and sets up the telephone. The telephone gets an
			// EventA4TelephoneCheck component plus a matching envInfo script registration, then a
			// looping ring plays as a 3D sound at its position with distances 10 and 100.
			GameObject tvScreenSnow = GameObject.Find("EventC5TVScreenSnow").transform.GetChild(0).gameObject;
			
			if (tvScreenSnow != null)
			{
				tvScreenSnow.SetActiveFast(false);
			}
			
			GameObject telephone = GameObject.Find("ZhuCY_kt_tieTu2_4_dianHua_DJ");
			
			if (telephone != null)
			{
				telephone.AddComponent<EventA4TelephoneCheck>();
			}
			GameController.manager.envInfo.RegisterScript("ZhuCY_kt_tieTu2_4_dianHua_DJ", "EventA4TelephoneCheck");
			
			SoundManager.instance.PlayEffect("Music/0 Prologue/telephoneRing", true, 0.25f, 0f, null);
			
			SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/telephoneRing", telephone.transform.position, 10f, 100f);
			
			SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/telephoneRing", true, "", 0.25f, 0f, 0, 0f, 0f, true, telephone.transform.position, 10f, 100f);
			
			GameObject telephoneGo = GameObject.Find("RingingTelephone");
			
			// RingingTelephone gets the "Ringing" icon and the event finishes at once, leaving the
			// ring playing.
			QA.showIconMan.AddIconItem("Ringing", telephoneGo, true);
			
			GameController.manager.eventTriggerController.FinishEvent(eventId);
			break;
		}
		case "C8":
		{
			// Same cross-fade to the fox track as C2. At 0.38 s the story UI opens and the fox
			// appears at EventC8FoxPosition; the player is shown 1 s later, at 1.38 s.
			SoundManager.instance.ChangeMusicVolume(0f, 0.5f, delegate
			{
				SoundManager.instance.PlayMusic("Music/5 Background/fox", 0f);
				SoundManager.instance.ChangeMusicVolume(1f, 0.5f, null);
			});
			Util.DelayExecuteWithSecond(0.38f, delegate
			{
				GameController.manager.storyUI.Show();
				Vector3 position5 = GameObject.Find("EventC8FoxPosition").transform.position;
				Util.DelayExecuteWithSecond(1f, delegate
				{
					PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0f, null);
				});
				Fox.instance.Show(position5, -1f, -1f, delegate
				{
					// After dialog 500263 the story UI closes and the fox hides. The event
					// finishes only in the hide callback, where the music also fades out and,
					// after 0.5 s, switches to the explore track.
					QA.dialogUI.ShowDialog(500263, delegate
					{
						GameController.manager.storyUI.Hide();
						Fox.instance.Hide(delegate
						{
							GameController.manager.eventTriggerController.FinishEvent(eventId);
							SoundManager.instance.ChangeMusicVolume(0f, 0.5f, null);
							Util.DelayExecuteWithSecond(0.5f, delegate
							{
								SoundManager.instance.PlayMusic("Music/5 Background/Explore background music", 0f);
								SoundManager.instance.ChangeMusicVolume(1f, 0.5f, null);
							});
						});
					});
				});
			});
			break;
		}
		case "C10":
		{
			GameController.manager.steamAchi.UnlockAchievements("Know-It-All");
			NavMeshAgent navMeshAgent = Util.Find<NavMeshAgent>("EventC10ZCH", 0);
			
			SkeletonAnimation skeletonAnimation2 = Util.Find<SkeletonAnimation>("EventC10ZCH", 0);
			
			SkeletonAnimation skeletonAnimation3 = Util.Find<SkeletonAnimation>("EventC10ZCHWatch", 0);
			
			Vector3 position2 = GameObject.Find("EventC10ZCHPos").transform.position;
			
			Vector3 position3 = GameObject.Find("EventZCYIdlePos").transform.position;
			
			GameObject eventC10KnockDoorGo = GameObject.Find("EventC10KnockDoorTip");
			
			Vector3 position4 = position3;
			
			PlayerControl.instance.Show(position4, 1f, 0.2f, null);
			Util.DelayExecuteWithSecond(1f, delegate
			{
				QA.dialogUI.ShowDialog(500305, delegate
				{
					// The window icon stays up for the length of one knock sound and is removed in
					// that sound's completion callback; dialog 500083 follows.
					GameObject knockedWindow = GameObject.Find("KnockedWindow");
					GameController.manager.showIconManager.AddIconItem("Ringing", knockedWindow, true);
					SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Door Knock Medium 01", false, 1f, 0f, delegate
					{
						QA.showIconMan.RemoveShowIconItem(knockedWindow);
						GameController.manager.showIconManager.RemoveShowIconItem(knockedWindow);
						PlayerControl.instance.Show(PlayerControl.instance.transform.position, -1f, 0f, delegate
						{
							QA.dialogUI.ShowDialog(500083, delegate
							{
								// EventC10KnockDoorTip gets EventA4TelephoneCheck and a matching
								// envInfo registration; C15 unregisters that name.
								if (eventC10KnockDoorGo != null)
								{
									eventC10KnockDoorGo.AddComponent<EventA4TelephoneCheck>();
								}
								GameController.manager.envInfo.RegisterScript("EventC10KnockDoorTip", "EventA4TelephoneCheck");
								// The key is "knockDoor" plus the id, so "knockDoorC10". The
								// repeating knock coroutine is stored in coroutineDict under it,
								// replacing any earlier entry with that key. RegisterLoopEffect
								// gets the same key, the same 5-second interval and the same -1
								// count. C16 unregisters the loop effect by its sound path.
								string text = "knockDoor" + eventId;
								QA.coroutineMan.coroutineDict[text] = Util.LoopExecuteWithSeconds(5f, -1, new Util.NoneParamFunction(delegate
								{
									SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Door Knock Medium 01", false, 0.6f, 0f, null);
								}), null, null);
								SoundManager.instance.RegisterLoopEffect("Music/1 ChapterOne/Section 2/Door Knock Medium 01", false, text, 0.6f, 5f, -1, 0f, 0f, false, UnityEngine.Vector3.zero, 10f, 20f);
								GameController.manager.eventTriggerController.FinishEvent(eventId);
							});
						});
					});
				});
			});
			break;
		}
		case "C11":
		{
			// The second argument is a condition: dialog 500184 waits until MomController.instance
			// exists, so this event can start before that controller does.
			Util.DelayExecute(delegate
			{
				QA.dialogUI.ShowDialog(500184, delegate
				{
					QA.eventTriggerCtrl.FinishEvent(eventId);
				});
			}, () => MomController.instance != null);
			break;
		}
		case "C12":
		{
			// Glass6 starts at volume 0 and rises to 1 over 1 s. The completion of that volume
			// change, not the sound itself, removes the icon, shows the player and, after 0.8 s,
			// plays dialog 500210.
			GameObject breakWindow = GameObject.Find("BreakWindow");
			
			Util.DelayExecuteWithSecond(0.5f, delegate
			{
				GameController.manager.showIconManager.AddIconItem("Ringing", breakWindow, true);
				SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Glass6", false, 0f, 0f, null);
				SoundManager.instance.ChangeEffectVolume("Music/1 ChapterOne/Section 1/Glass6", 1f, 1f, delegate
				{
					GameController.manager.showIconManager.RemoveShowIconItem(breakWindow);
					PlayerControl.instance.Show(PlayerControl.instance.transform.position, -1f, 0f, null);
					Util.DelayExecuteWithSecond(0.8f, delegate
					{
						QA.dialogUI.ShowDialog(500210, delegate
						{
							QA.eventTriggerCtrl.FinishEvent(eventId);
						});
					});
				}, Ease.Linear);
			});
			break;
		}
		case "C14":
		{
			GameController.manager.storyUI.Show();
			
			// Camera control goes off and the camera rotation snaps to zero with a 0-second tween
			// before the first delay, so the view is fixed when dialog 500072 starts.
			this.cameraControl.enabled = false;
			
			Vector3 position6 = GameObject.Find("ZCYEatPos").transform.position;
			
			Vector3 zchMoveToDoorPos = GameObject.Find("ZCHMoveToDoorPos").transform.position;
			
			GameObject eventC14ZCHGoOut = GameObject.Find("EventC14ZCHGoOut").transform.GetChild(0).gameObject;
			
			SkeletonAnimation eventC14ZCHGoOutSkeleton = eventC14ZCHGoOut.GetComponent<SkeletonAnimation>();
			
			// The x scale is read once and reused. The skeleton is first mirrored with -x, so
			// scale 1 becomes (-1, 1, 1), and is flipped back to (1, 1, 1) when it starts walking.
			float zchScale = eventC14ZCHGoOut.transform.localScale.x;
			
			NavMeshAgent zchNavMeshAgent = Util.Find<NavMeshAgent>("EventC14ZCHGoOut", 0);
			
			eventC14ZCHGoOut.SetActiveFast(true);
			
			eventC14ZCHGoOutSkeleton.SetAnimation("idle", true);
			
			eventC14ZCHGoOut.transform.localScale = new Vector3(-zchScale, zchScale, zchScale);
			
			PlayerControl.instance.Show(position6, 1f, 0f, null);
			
			this.mainCamera.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0f, RotateMode.FastBeyond360);
			
			QA.interfaceUIMan.HideAllPage(null);
			
			Util.DelayExecuteWithSecond(1f, delegate
			{
				QA.dialogUI.ShowDialog(500072, delegate
				{
					Util.DelayExecuteWithSecond(1f, delegate
					{
						// Setting destination starts the NavMeshAgent. The inner DelayExecute
						// waits until the object is within 1 unit of zchMoveToDoorPos. ResetPath
						// then stops it, and the door-open sound, fade-out, door-close sound and
						// dialog 500262 run in order.
						zchNavMeshAgent.destination = zchMoveToDoorPos;
						eventC14ZCHGoOutSkeleton.SetAnimation("walk", true);
						eventC14ZCHGoOut.transform.localScale = new Vector3(zchScale, zchScale, zchScale);
						Util.DelayExecute(delegate
						{
							zchNavMeshAgent.ResetPath();
							SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/opeen door020", false, 1f, 0f, delegate
							{
								Util.FadeOutSkeleton(eventC14ZCHGoOut, "Fade-idle", 0.2f, delegate
								{
									SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/colse door 020", false, 1f, 0f, delegate
									{
										QA.dialogUI.ShowDialog(500262, delegate
										{
											GameController.manager.storyUI.Hide();
											QA.eventTriggerCtrl.FinishEvent(eventId);
											this.cameraControl.enabled = true;
										});
									});
								});
							});
							// The idle animation is set right after the door sound starts, not
							// when it ends, so the skeleton stands still while the sound chain
							// plays.
							eventC14ZCHGoOutSkeleton.SetAnimation("idle", true);
						}, () => Vector3.Distance(eventC14ZCHGoOut.transform.position, zchMoveToDoorPos) <= 1f);
					});
				});
			});
			break;
		}
		case "C15":
		{
			// Activates the child that C17 later deactivates and records that state with
			// RegisterModelState; C17 reverses it with UnRegisterModelState.
			GameObject.Find("ZhuCY_kt_pian_yanLiangPuPu").transform.GetChild(0).gameObject.SetActiveFast(true);
			// Drops the knock-tip registration made in C10 and gives EventA4TelephoneCheck to the
			// door object instead; HandleEventC16 removes both again.
			GameController.manager.envInfo.UnRegisterScript("EventC10KnockDoorTip");
			GameController.manager.envInfo.RegisterModelState("ZhuCY_kt_pian_yanLiangPuPu", true);
			
			GameObject gameObject2 = GameObject.Find("ZhuCY_kt_tieTu5_men(kt\\cm)_DJ");
			
			if (gameObject2 != null)
			{
				gameObject2.AddComponent<EventA4TelephoneCheck>();
			}
			GameController.manager.envInfo.RegisterScript("ZhuCY_kt_tieTu5_men(kt\\cm)_DJ", "EventA4TelephoneCheck");
			
			QA.eventTriggerCtrl.FinishEvent(eventId);
			break;
		}
		case "C16":
		{
			// HandleEventC16 is async void, so HandleEvent returns at its first await while the
			// sequence continues.
			this.HandleEventC16(eventId);
			break;
		}
		case "C17":
		{
			// Undoes C15 and C16. It hides the opened-door skeleton and the child activated in
			// C15, drops that model-state registration, and resets the door rotation that C16
			// tweened to 75 degrees.
			SkeletonAnimation eventC16ZCYOpenDoorSkeleton = Util.Find<SkeletonAnimation>("EventC16ZCYOpenDoor", 0);
			
			GameObject zcyHomeDoorGo = GameObject.Find("ZCYHomeDoor").transform.gameObject;
			
			Vector3 eventC17Position = GameObject.Find("EventC17FoxPosition").transform.position;
			
			GameObject.Find("ZhuCY_kt_pian_yanLiangPuPu").transform.GetChild(0).gameObject.SetActiveFast(false);
			
			GameController.manager.envInfo.UnRegisterModelState("ZhuCY_kt_pian_yanLiangPuPu");
			
			eventC16ZCYOpenDoorSkeleton.gameObject.SetActiveFast(false);
			
			zcyHomeDoorGo.transform.localRotation = Quaternion.identity;
			
			PlayerControl.instance.Show(eventC17Position, 1f, 0f, null);
			
			// After 1 s dialog 500264 plays; the fox music then starts with its volume moving to 1
			// over 1 s, and the event finishes.
			Util.DelayExecuteWithSecond(1f, delegate
			{
				QA.dialogUI.ShowDialog(500264, delegate
				{
					SoundManager.instance.PlayMusic("Music/5 Background/fox", 0f);
					SoundManager.instance.ChangeMusicVolume(1f, 1f, null);
					QA.eventTriggerCtrl.FinishEvent(eventId);
				});
			});
			break;
		}
		case "C18":
		{
			UnityEngine.Vector3 position = GameObject.Find("EventC18ZCYPosition").transform.position;
			
			Vector3 eventC16ZCYPosition2 = GameObject.Find("EventC18ZCYPosition2").transform.position;
			
			SkeletonAnimation eventC16ZCHIdle = Util.Find<SkeletonAnimation>("EventC18ZCHIdle", 0);
			
			SkeletonAnimation skeletonAnimation = Util.Find<SkeletonAnimation>("EventC18ZCHWatch", 0);
			
			// Mathf.Abs makes the value positive whatever the current flip, so -x below mirrors
			// the skeleton and +x restores it. For example, a scale of -0.8 gives 0.8 for both
			// uses.
			float eventC16ZCHIdleScaleX = Mathf.Abs(eventC16ZCHIdle.gameObject.transform.localScale.x);
			
			Vector3 eventC18ZCYPosition3 = GameObject.Find("EventC18ZCYPosition3").transform.position;
			
			PlayerControl.instance.Show(position, 1f, 0f, null);
			
			// Music drops to 0.4 over 4 s. Then the door sound, the mirrored idle skeleton with
			// footsteps, dialog 500298, a walk to EventC18ZCYPosition3, dialog 500266, a walk to
			// EventC18ZCYPosition2 and dialog 500267 run strictly in turn.
			Util.DelayExecuteWithSecond(0.68f, delegate
			{
				SoundManager.instance.ChangeMusicVolume(0.4f, 4f, null);
				SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/colse door 020", false, 1f, 0f, delegate
				{
					eventC16ZCHIdle.gameObject.SetActiveFast(true);
					eventC16ZCHIdle.SetAnimation("idle", false);
					eventC16ZCHIdle.gameObject.transform.localScale = new Vector3(-eventC16ZCHIdleScaleX, eventC16ZCHIdleScaleX, eventC16ZCHIdleScaleX);
					SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/ZCHfootstepshome1", false, 1f, 0f, delegate
					{
						PlayerControl.instance.Show(PlayerControl.instance.transform.position, -1f, 0f, null);
						QA.dialogUI.ShowDialog(500298, delegate
						{
							SoundManager.instance.ChangeMusicVolume(1f, 4f, null);
							PlayerControl.instance.MoveToPos(eventC18ZCYPosition3, false, delegate
							{
								eventC16ZCHIdle.gameObject.transform.localScale = new Vector3(eventC16ZCHIdleScaleX, eventC16ZCHIdleScaleX, eventC16ZCHIdleScaleX);
								QA.dialogUI.ShowDialog(500266, delegate
								{
									PlayerControl.instance.MoveToPos(eventC16ZCYPosition2, false, delegate
									{
										QA.dialogUI.ShowDialog(500267, delegate
										{
											eventC16ZCHIdle.gameObject.SetActiveFast(false);
											skeletonAnimation.gameObject.SetActiveFast(true);
											skeletonAnimation.SetAnimation("biao", true);
											// Two timers start from this 2-second point and run in
											// parallel. One shows TimeBackUI, shows EyeWatchUI and
											// TimeBackUI at 4.5 s, and shows the black loading
											// screen at 4.5 + 21 = 25.5 s. The other fires at 30
											// s, 4.5 s after the loading screen starts.
											Util.DelayExecuteWithSecond(2f, delegate
											{
												QA.normalUIMan.ShowPage(NormalUIType.TimeBackUI, new Dictionary<string, string>
												{
													{
														"index",
														"0"
													}
												}, false);
												Util.DelayExecuteWithSecond(4.5f, delegate
												{
													QA.normalUIMan.ShowPage(NormalUIType.EyeWatchUI, new Dictionary<string, string>
													{
														{
															"index",
															"0"
														}
													}, false);
													QA.normalUIMan.ShowPage(NormalUIType.TimeBackUI, new Dictionary<string, string>
													{
														{
															"index",
															"0"
														}
													}, false);
													Util.DelayExecuteWithSecond(21f, delegate
													{
														GameController.manager.sceneLoadingUI.Show(Color.black, delegate
														{
															QA.normalUIMan.HidePage(NormalUIType.TimeBackUI, null);
														}, -1f);
													});
												});
												Util.DelayExecuteWithSecond(30f, delegate
												{
													QA.normalUIMan.HidePage(NormalUIType.EyeWatchUI, null);
													// Before scene "101" loads, chapter and section
													// become 100002 and 200004, three tools and the task
													// list are cleared, and interface pages are hidden
													// and their children deleted. All effects and loop
													// registrations are stopped as well, and FinishEvent
													// comes after LoadScene.
													GameController.manager.envInfo.curChapter = 100002;
													GameController.manager.envInfo.curSection = 200004;
													DataUtil.RemoveTool(1200009);
													DataUtil.RemoveTool(1200010);
													DataUtil.RemoveTool(1200032);
													GameController.manager.envInfo.curTaskIdList.Clear();
													QA.interfaceUIMan.HideAllPage(null);
													Util.DeleteChildren(QA.interfaceUIMan.activePageParent, 0);
													Util.DeleteChildren(QA.interfaceUIMan.unactivePageParent, 0);
													QA.interfaceUIMan.unactivePageDict.Clear();
													SoundManager.instance.StopAllEffect();
													SoundManager.instance.UnRegisterAllLoopEffect();
													QA.sceneLoadMan.LoadScene("", "101", -1, false);
													GameController.manager.eventTriggerController.FinishEvent(eventId);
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
		case "C19":
		{
			GameController.manager.storyUI.Show();
			// The fox music cross-fade and the fox appearance start at once; the player is shown 2
			// s in.
			Vector3 eventC17Position = GameObject.Find("EventC17FoxPosition").transform.position;
			Util.DelayExecuteWithSecond(2f, delegate
			{
				PlayerControl.instance.Show(PlayerControl.instance.transform.position, -1f, 0f, null);
			});
			SoundManager.instance.ChangeMusicVolume(0f, 0.5f, delegate
			{
				SoundManager.instance.PlayMusic("Music/5 Background/fox", 0f);
				SoundManager.instance.ChangeMusicVolume(1f, 0.5f, null);
			});
			Fox.instance.Show(eventC17Position, 1f, -1f, delegate
			{
				QA.dialogUI.ShowDialog(500265, delegate
				{
					// Two branches start when dialog 500265 ends. A 2-second timer finishes this
					// event and then starts C18 through HandleEventWithId. Meanwhile the fox
					// hides, the story UI closes, and the music fades to 0 over 1 s before
					// switching to the explore track.
					Util.DelayExecuteWithSecond(2f, delegate
					{
						QA.eventTriggerCtrl.FinishEvent(eventId);
						QA.eventTriggerCtrl.HandleEventWithId("C18");
					});
					Fox.instance.Hide(delegate
					{
						SoundManager.instance.ChangeMusicVolume(0f, 1f, null);
						Util.DelayExecuteWithSecond(1f, delegate
						{
							SoundManager.instance.PlayMusic("Music/5 Background/Explore background music", 0f);
							SoundManager.instance.ChangeMusicVolume(1f, 1f, null);
						});
						GameController.manager.storyUI.Hide();
					});
				});
			});
			break;
		}
		}
	}

	/// <summary>
	/// Awaits each step in order: a knock, a walk to EventC16ZCYPosition, the player hiding and the
	/// door-open animation with its looping sound for 3 s. The door swing, a 1 s pause, dialog
	/// 500227 and another 1 s follow, then ChapterOneDinningTalk opens and the event finishes.
	/// </summary>
	private async void HandleEventC16(string eventId)
	{
		EventE9ZCYOpenDoor eventC16ZCYOpenDoor = GameObject.Find("EventC16ZCYOpenDoor").transform.GetChild(0).GetComponent<EventE9ZCYOpenDoor>();
		
		SkeletonAnimation eventC16ZCYOpenDoorSkeleton = Util.Find<SkeletonAnimation>("EventC16ZCYOpenDoor", 0);
		
		Vector3 zcyPosition = GameObject.Find("EventC16ZCYPosition").transform.position;
		
		GameObject knockedWindow = GameObject.Find("KnockedWindow");
		
		GameObject zcyHomeDoorGo = GameObject.Find("ZCYHomeDoor").transform.gameObject;
		
		GameController.manager.storyUI.Show();
		
		GameController.manager.showIconManager.AddIconItem("Ringing", knockedWindow, true);
		
		// Removes the C10 knock loop before one last knock at full volume; execution resumes when
		// the returned task completes.
		SoundManager.instance.UnRegisterLoopEffect("Music/1 ChapterOne/Section 2/Door Knock Medium 01", false);
		
		await SoundManager.instance.AsyncPlayEffect("Music/1 ChapterOne/Section 2/Door Knock Medium 01", false, 1f, 0f);
		
		QA.showIconMan.RemoveShowIconItem(knockedWindow);
		
		await PlayerControl.instance.AsyncMoveToPos(zcyPosition, false);
		
		await PlayerControl.instance.AsyncHide(0.2f);
		
		eventC16ZCYOpenDoor.gameObject.SetActiveFast(true);
		
		eventC16ZCYOpenDoor.PlayOpenDoorAnimtion();
		
		SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Take the key to open the music teacher's door", true, 1f, 0f, null);
		
		await UniTask.Delay(TimeSpan.FromSeconds(3.0), false, PlayerLoopTiming.Update, default(CancellationToken));
		
		SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 2/Take the key to open the music teacher's door");
		
		// The opening animation pauses once its looping sound stops after 3 s, and the door then
		// swings instead.
		eventC16ZCYOpenDoor.PauseAnimationState();
		
		SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/opeen door020", false, 1f, 0f, null);
		
		// Tweens the door's local rotation linearly to Euler (0, 0, 75) over 1 s; C17 sets it back
		// to identity.
		await DOTween.To(() => zcyHomeDoorGo.transform.localRotation, x => zcyHomeDoorGo.transform.localRotation = x, new Vector3(0f, 0f, 75f), 1f).SetEase(Ease.Linear);
		
		await UniTask.Delay(TimeSpan.FromSeconds(1.0), false, PlayerLoopTiming.Update, default(CancellationToken));
		
		await QA.dialogUI.AsyncShowDialog(500227);
		
		await UniTask.Delay(TimeSpan.FromSeconds(1.0), false, PlayerLoopTiming.Update, default(CancellationToken));
		
		QA.interfaceUIMan.ShowPage("ChapterOneDinningTalk");
		
		QA.eventTriggerCtrl.FinishEvent(eventId);
		
		// Cleanup happens only if the door still has the EventA4TelephoneCheck added in C15. The
		// component is destroyed, its registration dropped and both eventHelpUI telephone objects
		// hidden; the story UI closes in either case.
		GameObject gameObject = GameObject.Find("ZhuCY_kt_tieTu5_men(kt\\cm)_DJ");
		
		if (gameObject != null)
		{
			EventA4TelephoneCheck component = gameObject.GetComponent<EventA4TelephoneCheck>();
			if (component != null)
			{
				UnityEngine.Object.Destroy(component);
				GameController.manager.envInfo.UnRegisterScript("ZhuCY_kt_tieTu5_men(kt\\cm)_DJ");
				GameController.manager.eventHelpUI.leftTelephoneGo.SetActiveFast(false);
				GameController.manager.eventHelpUI.rightTelephoneGo.SetActiveFast(false);
			}
		}
		
		GameController.manager.storyUI.Hide();
	}
}
