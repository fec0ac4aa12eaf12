/*
 * Plays the scripted cutscenes for one story section. HandleEvent runs the base handling, then
 * routes a string event id to one async handler. Each handler moves the camera and characters,
 * shows dialogs, fades Spine skeletons in or out and adds task ids, then calls FinishEvent with
 * the same id. Handlers share state across events, so their order matters. J0 turns off camera
 * follow and four inputs: J98 and the J2 chain turn camera follow back on, and J2_1 restores the
 * inputs. Skeletons registered with envInfo in one handler (the J2 chain registers the J3 pair)
 * are unregistered in later ones (J1_1 and J4).
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using InControl;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EventTriggerDetailController_100004_200014 : EventTriggerBaseDetailController
{
	/// <summary>
	/// The base handler runs first. The switch then matches the id exactly and case-sensitively. An
	/// unmatched id gets only the base handling, because there is no default case. Each handler is
	/// async void, so this method returns as soon as the handler reaches its first await, and the
	/// rest of the cutscene carries on over later frames.
	/// </summary>
	public override void HandleEvent(string eventId)
	{
	    base.HandleEvent(eventId);
	    #region Switch by string value
	    switch (eventId)
	    {
	        case "J0":
	    {
	        this.HandleEventJ0(eventId);
	        break;
	    }
	        
	        case "J1":
	    {
	        this.HandleEventJ1(eventId);
	        break;
	    }
	        
	        case "J99":
	    {
	        this.HandleEventJ99(eventId);
	        break;
	    }
	        
	        case "J98":
	    {
	        this.HandleEventJ98(eventId);
	        break;
	    }
	        
	        case "J1_1":
	    {
	        this.HandleEventJ1_1(eventId);
	        break;
	    }
	        
	        case "J2":
	    {
	        this.HandleEventJ2(eventId);
	        break;
	    }
	        
	        case "J2_1":
	    {
	        this.HandleEventJ2_1(eventId);
	        break;
	    }
	        
	        case "J2_2":
	    {
	        this.HandleEventJ2_2(eventId);
	        break;
	    }
	        
	        case "J4":
	    {
	        this.HandleEventJ4(eventId);
	        break;
	    }
	        
	        case "J4_1":
	    {
	        this.HandleEventJ4_1(eventId);
	        break;
	    }
	        
	        case "J5":
	    {
	        this.HandleEventJ5(eventId);
	        break;
	    }
	        
	        case "J5_1":
	    {
	        this.HandleEventJ5_1(eventId);
	        break;
	    }
	        
	        case "J6":
	    {
	        this.HandleEventJ6(eventId);
	        break;
	    }
	        
	        case "J7":
	    {
	        this.HandleEventJ7(eventId);
	        break;
	    }
	        
	        case "J7_1":
	    {
	        this.HandleEventJ7_1(eventId);
	        break;
	    }
	        
	        case "J8":
	    {
	        this.HandleEventJ8(eventId);
	        break;
	    }
	        
	        case "J8_1":
	    {
	        this.HandleEventJ8_1(eventId);
	        break;
	    }
	    }

	    #endregion
	}

	/// <summary>
	/// Starts the chapter with music, a title fade and an opening dialog. It then holds the camera
	/// on the player's target, with a depth that changes as the player walks. That tracking
	/// continues until task 10901 exists.
	/// </summary>
	private async void HandleEventJ0(string eventId)
	{
	    SoundManager.instance.PlayMusic("Music/5 Background/neixinshijiebgm", 0f);
	    SoundManager.instance.ChangeMusicVolume(1f, 2f, null);
	    // Camera follow stays off here. Later handlers such as J98 turn it back on.
	    this.cameraControl.enabled = false;
	    // posZ0 is read once and captured by the tracking lambda below as the starting depth.
	    float posZ0 = GameObject.Find("EventJ0CameraPos0").transform.position.z;
	    this.mainCamera.transform.position = new Vector3(PlayerControl.instance.cameraTarget.transform.position.x, PlayerControl.instance.cameraTarget.transform.position.y, posZ0);
	    // Publishes an empty string here, whereas J1 publishes "302".
	    QA.msgHub.Publish<ProjectorPassMessage>(new ProjectorPassMessage(""));
	    DataUtil.ClearTool();
	    await GameController.manager.titleUI.AsyncPlayFadeTween(TitleType.ChapterThree);
	    QA.taskMan.AddTaskId(300428);
	    // The layer may be null, and then no input is disabled. The same four controls are turned
	    // back on in HandleEventJ2_1.
	    if (GameUI.instance.layer != null)
	    {
	        GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
	        GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
	        GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, false);
	        GameUI.instance.layer.SetHandleEnableState((InputControlType)308, false);
	    }
	    await UniTask.Delay(TimeSpan.FromSeconds(1.2f));
	    await GameController.manager.sceneLoadingUI.AsyncHide(-1f, 0f);
	    GameController.manager.storyUI.Show();
	    await QA.dialogUI.AsyncShowDialog(500441);
	    GameController.manager.storyUI.Hide();
	    // The event is finished before the tracking loop starts, so it counts as done while the
	    // camera keeps updating.
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	    // The target depth is posZ0 + (playerX - posX0) / totalX * totalZ. Example: posZ0 = -10
	    // and the CameraPos1 z is -14, so totalZ = -4; posX0 = 0 and the MovePos1 x is 20, so
	    // totalX = 20. A player at x = 5 gives -10 + 5/20 * -4 = -11.
	    float totalZ = GameObject.Find("EventJ0CameraPos1").transform.position.z - posZ0;
	    float posX0 = GameObject.Find("EventJ0MovePos0").transform.position.x;
	    float totalX = GameObject.Find("EventJ0MovePos1").transform.position.x - posX0;
	    // WaitUntil runs this lambda every frame until task 10901 is present. The lambda is the
	    // whole tracking loop.
	    await UniTask.WaitUntil(() =>
	    {
	        // Mathf.Min against the camera's current local z lets the depth only go lower. In the
	        // example, after reaching -11 the player walks back to x = 0: the formula gives -10,
	        // Min(-11, -10) keeps -11, and the camera does not return.
	        float posZ = Mathf.Min(CameraManager.instance.mainCamera.transform.localPosition.z, posZ0 + (PlayerControl.instance.transform.position.x - posX0) / totalX * totalZ);
	        this.mainCamera.transform.position = new Vector3(PlayerControl.instance.cameraTarget.transform.position.x, PlayerControl.instance.cameraTarget.transform.position.y, posZ);
	        return QA.taskMan.HasTaskId(10901);
	    });
	}

	/// <summary>
	/// Finishes the event right away, then runs the cutscene. It plays a fox dialog and pans the
	/// camera to EventJ1CameraPos1 and back, with a 1-second pause between pans. It then walks the
	/// player off and awaits ProjectorPass.ChangeScene.
	/// </summary>
	private async void HandleEventJ1(string eventId)
	{
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	    await ChapterThreeFox.instance.AsyncOrdinaryFadeInFox();
	    await QA.dialogUI.AsyncShowDialog(500442);
	    await PlayerControl.instance.AsyncShow(PlayerControl.instance.transform.position, -1f, 0.1f);
	    QA.msgHub.Publish<ProjectorPassMessage>(new ProjectorPassMessage("302"));
	    await this.mainCamera.transform.DOMove(GameObject.Find("EventJ1CameraPos1").transform.position, 1f, false).SetEase(Ease.Linear);
	    await UniTask.Delay(TimeSpan.FromSeconds(1d));
	    await this.mainCamera.transform.DOMove(GameObject.Find("EventJ1CameraPos0").transform.position, 1f, false).SetEase(Ease.Linear);
	    await QA.dialogUI.AsyncShowDialog(500719);
	    await ChapterThreeFox.instance.AsyncOrdinaryFadeOutFox();
	    await PlayerControl.instance.AsyncShow(PlayerControl.instance.transform.position, -1f, 0.5f);
	    // isAnimPlaying is true only while the tween drives the walk animation, and it is cleared
	    // as soon as the move completes.
	    PlayerControl.instance.isAnimPlaying = true;
	    PlayerControl.instance.SetAnimation("walk", true);
	    // Only x is set, to 52; y and z are kept, so the walk is a straight horizontal 0.5-second
	    // linear move.
	    await PlayerControl.instance.transform.DOMove(new Vector3(52f, PlayerControl.instance.transform.position.y, PlayerControl.instance.transform.position.z), 0.5f, false).SetEase(Ease.Linear);
	    PlayerControl.instance.isAnimPlaying = false;
	    await UnityEngine.Object.FindObjectOfType<ProjectorPass>().ChangeScene();
	}

	/// <summary>
	/// Does nothing but mark the event finished.
	/// </summary>
	private async void HandleEventJ99(string eventId)
	{
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	}

	/// <summary>
	/// Turns camera follow back on after a scripted sequence left it off, then finishes.
	/// </summary>
	private async void HandleEventJ98(string eventId)
	{
	    this.cameraControl.enabled = true;
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	}

	/// <summary>
	/// Unregisters the J3 pair that the J2 chain registered. It then plays a fox dialog, fades the
	/// fox out, plays a further dialog and sets the exit state before finishing.
	/// </summary>
	private async void HandleEventJ1_1(string eventId)
	{
	    GameController.manager.envInfo.UnRegisterSkeleton("EventJ3YLNormal");
	    GameController.manager.envInfo.UnRegisterSkeleton("EventJ3PPNormal");
	    await ChapterThreeFox.instance.AsyncOrdinaryFadeInFox();
	    await QA.dialogUI.AsyncShowDialog(500450);
	    await ChapterThreeFox.instance.AsyncOrdinaryFadeOutFox();
	    await QA.dialogUI.AsyncShowDialog(500726);
	    QA.interfaceUIMan.SetExitState(true, null);
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	}

	/// <summary>
	/// The longest cutscene. After the first dialog, several tweens start at once while dialog
	/// 500723 plays. A completion callback chains the remaining steps and calls FinishEvent only at
	/// its very end. The J2 skeletons are swapped for the J3 ones there, so the event is not
	/// finished until that whole chain has run.
	/// </summary>
	private async void HandleEventJ2(string eventId)
	{
	    SkeletonAnimation eventJ2YLNormal = Util.Find<SkeletonAnimation>("EventJ2YLNormal", 0);
	    SkeletonAnimation eventJ2PPNormal = Util.Find<SkeletonAnimation>("EventJ2PPNormal", 0);
	    SkeletonAnimation eventJ2ZDSNormal = Util.Find<SkeletonAnimation>("EventJ2ZDSNormal", 0);
	    // The absolute x scale is kept so the skeleton can be mirrored below with a negative x
	    // while keeping its size.
	    float ppScale = Math.Abs(eventJ2PPNormal.transform.localScale.x);
	    GameController.manager.storyUI.Show();
	    this.cameraControl.enabled = false;
	    // This tween is not awaited, so the camera pans while the player walks to EventJ2MovePos0.
	    this.cameraControl.transform.DOMove(GameObject.Find("EventJ2CameraPos1").transform.position, 1f, false);
	    await PlayerControl.instance.AsyncMoveToPos(GameObject.Find("EventJ2MovePos0").transform.position, false);
	    SkeletonAnimationExtension.SetAnimation(eventJ2PPNormal, "idle", true);
	    eventJ2PPNormal.gameObject.transform.localScale = new Vector3(-ppScale, ppScale, ppScale);
	    Util.FadeInSkeleton(eventJ2ZDSNormal.gameObject, "idle", 0f, null);
	    Transform parents = GameObject.Find("EventJ2Parents").transform;
	    // Activates every child of EventJ2Parents. An object with no children activates nothing.
	    for (int i = 0; i < parents.childCount; i++)
	    {
	        GameObjectExtension.SetActiveFast(parents.GetChild(i).gameObject, true);
	    }
	    await QA.dialogUI.AsyncShowDialog(500443);
	    this.cameraControl.transform.DOMove(GameObject.Find("EventJ2CameraPos3").transform.position, 2f, false).SetEase(Ease.Linear);
	    // duration1 is the distance divided by playerWalkSpeedHV. Example: a distance of 6 at
	    // speed 3 gives 2 seconds. The PP skeleton below uses twice this value, so it covers its
	    // path at half that rate.
	    float duration1 = Vector3.Distance(eventJ2YLNormal.transform.position, GameObject.Find("EventJ2MovePos6").transform.position) / GameController.manager.baseSetting.playerWalkSpeedHV;
	    SkeletonAnimationExtension.SetAnimation(eventJ2YLNormal, "walk", true);
	    // Shows the player when the line with id 602237 stops speaking. The handler is removed in
	    // the completion callback after dialog 500724, so it does not fire in later dialogs.
	    UnityAction<DialogContentInfo> callback = (DialogContentInfo info) =>
	    {
	        if (info.id == 602237)
	        {
	            PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0f, null);
	        }
	    };
	    QA.dialogUI.stopSpeakCallback += callback;
	    // ShowDialog is not awaited, so the tweens below start at once and play under dialog
	    // 500723. The callback is an async lambda, so invoking it returns at its first await.
	    QA.dialogUI.ShowDialog(500723, new UnityAction(async () =>
	    {
	        await QA.dialogUI.AsyncShowDialog(500724);
	        QA.dialogUI.stopSpeakCallback -= callback;
	        PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0f, null);
	        SkeletonAnimationExtension.SetAnimation(eventJ2YLNormal, "run", true);
	        eventJ2YLNormal.transform.DOMove(GameObject.Find("EventJ2MovePos2").transform.position, duration1, false).SetEase(Ease.Linear).OnComplete(() =>
	        {
	            SkeletonAnimationExtension.SetAnimation(eventJ2YLNormal, "idle", true);
	        });
	        // Camera follow is on only while the player walks to EventJ2MovePos1. It is then
	        // turned off for the scripted pan to EventJ2CameraPos0 and back on after dialog
	        // 500445.
	        this.cameraControl.enabled = true;
	        await PlayerControl.instance.AsyncMoveToPos(GameObject.Find("EventJ2MovePos1").transform.position, true);
	        this.cameraControl.enabled = false;
	        await this.mainCamera.transform.DOMove(GameObject.Find("EventJ2CameraPos0").transform.position, 2f, false).SetEase(Ease.Linear);
	        await QA.dialogUI.AsyncShowDialog(500444);
	        await UniTask.Delay(TimeSpan.FromSeconds(1d));
	        await QA.dialogUI.AsyncShowDialog(500445);
	        this.cameraControl.enabled = true;
	        GameController.manager.storyUI.Hide();
	        // The J2 pair fades out and is unregistered, and the J3 pair fades in and is
	        // registered in their place. HandleEventJ1_1 and HandleEventJ4 later unregister that
	        // J3 pair.
	        Util.FadeOutSkeleton(eventJ2YLNormal.gameObject, "", 0f, null);
	        GameController.manager.envInfo.UnRegisterSkeleton("EventJ2YLNormal");
	        Util.FadeOutSkeleton(eventJ2PPNormal.gameObject, "", 0f, null);
	        GameController.manager.envInfo.UnRegisterSkeleton("EventJ2PPNormal");
	        SkeletonAnimation eventJ3YLNormal = Util.Find<SkeletonAnimation>("EventJ3YLNormal", 0);
	        SkeletonAnimation eventJ3PPNormal = Util.Find<SkeletonAnimation>("EventJ3PPNormal", 0);
	        Util.FadeInSkeleton(eventJ3YLNormal.gameObject, "Fade-frontage", 0f, null);
	        GameController.manager.envInfo.RegisterSkeleton("EventJ3YLNormal", eventJ3YLNormal.transform.localPosition, "Fade-frontage", true, 1);
	        Util.FadeInSkeleton(eventJ3PPNormal.gameObject, "Fade-frontage", 0f, null);
	        GameController.manager.envInfo.RegisterSkeleton("EventJ3PPNormal", eventJ3PPNormal.transform.localPosition, "Fade-frontage", true, 1);
	        QA.eventTriggerCtrl.FinishEvent(eventId);
	    }));
	    // These moves start while dialog 500723 is showing. YL reaches EventJ2MovePos7 in
	    // duration1 and PP reaches EventJ2MovePos2 in duration1 * 2. Each switches to idle on
	    // arrival.
	    eventJ2YLNormal.transform.DOMove(GameObject.Find("EventJ2MovePos7").transform.position, duration1, false).SetEase(Ease.Linear).OnComplete(() =>
	    {
	        SkeletonAnimationExtension.SetAnimation(eventJ2YLNormal, "idle", true);
	    });
	    SkeletonAnimationExtension.SetAnimation(eventJ2PPNormal, "run", true);
	    eventJ2PPNormal.transform.DOMove(GameObject.Find("EventJ2MovePos2").transform.position, duration1 * 2f, false).SetEase(Ease.Linear).OnComplete(() =>
	    {
	        SkeletonAnimationExtension.SetAnimation(eventJ2PPNormal, "idle", true);
	    });
	    // Not awaited, so the player walks to EventJ2MovePos6 alongside the characters' moves.
	    PlayerControl.instance.AsyncMoveToPos(GameObject.Find("EventJ2MovePos6").transform.position, false);
	}

	/// <summary>
	/// Restores the J2 pair: fades both in and registers them with envInfo, YL with "idle" and PP
	/// with "Fade-frontage". After dialog 500720 it turns back on the four controls that
	/// HandleEventJ0 disabled.
	/// </summary>
	private async void HandleEventJ2_1(string eventId)
	{
	    SkeletonAnimation eventJ2YLNormal = Util.Find<SkeletonAnimation>("EventJ2YLNormal", 0);
	    SkeletonAnimation eventJ2PPNormal = Util.Find<SkeletonAnimation>("EventJ2PPNormal", 0);
	    Util.FadeInSkeleton(eventJ2YLNormal.gameObject, "idle", 0f, null);
	    GameController.manager.envInfo.RegisterSkeleton("EventJ2YLNormal", eventJ2YLNormal.transform.localPosition, "idle", true, -1);
	    Util.FadeInSkeleton(eventJ2PPNormal.gameObject, "Fade-frontage", 0f, null);
	    GameController.manager.envInfo.RegisterSkeleton("EventJ2PPNormal", eventJ2PPNormal.transform.localPosition, "Fade-frontage", true, 1);
	    await QA.dialogUI.AsyncShowDialog(500720);
	    if (GameUI.instance.layer != null)
	    {
	        GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, true);
	        GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, true);
	        GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, true);
	        GameUI.instance.layer.SetHandleEnableState((InputControlType)308, true);
	    }
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	}

	/// <summary>
	/// Sets both J3 skeletons to idle and shows dialog 500446. Its completion callback awaits the
	/// ChapterThreePhoto page, adds task 300432 and only then finishes the event.
	/// </summary>
	private async void HandleEventJ2_2(string eventId)
	{
	    SkeletonAnimation eventJ3YLNormal = Util.Find<SkeletonAnimation>("EventJ3YLNormal", 0);
	    SkeletonAnimationExtension.SetAnimation(Util.Find<SkeletonAnimation>("EventJ3PPNormal", 0), "idle", true);
	    SkeletonAnimationExtension.SetAnimation(eventJ3YLNormal, "idle", true);
	    QA.dialogUI.ShowDialog(500446, new UnityAction(async () =>
	    {
	        await QA.interfaceUIMan.AsyncShowPage("ChapterThreePhoto", null);
	        QA.taskMan.AddTaskId(300432);
	        QA.eventTriggerCtrl.FinishEvent(eventId);
	    }));
	}

	/// <summary>
	/// Player movement is blocked from the start until the end of this cutscene. Both J3 skeletons
	/// turn around to face the other way. They then run to AscentPoint and fade out, PP about a
	/// second after YL.
	/// </summary>
	private async void HandleEventJ4(string eventId)
	{
	    GameController.manager.disablePlayerMove = true;
	    SkeletonAnimation eventJ3YLNormal = Util.Find<SkeletonAnimation>("EventJ3YLNormal", 0);
	    SkeletonAnimation eventJ3PPNormal = Util.Find<SkeletonAnimation>("EventJ3PPNormal", 0);
	    float ylScale = Math.Abs(eventJ3YLNormal.transform.localScale.x);
	    float ppScale = Math.Abs(eventJ3PPNormal.transform.localScale.x);
	    SkeletonAnimationExtension.SetAnimation(eventJ3YLNormal, "idle-long", true);
	    eventJ3YLNormal.transform.localScale = new Vector3(-ylScale, ylScale, ylScale);
	    SkeletonAnimationExtension.SetAnimation(eventJ3PPNormal, "idle-long", true);
	    eventJ3PPNormal.transform.localScale = new Vector3(-ppScale, ppScale, ppScale);
	    GameController.manager.storyUI.Show();
	    await QA.dialogUI.AsyncShowDialog(500451);
	    SkeletonAnimationExtension.SetAnimation(eventJ3YLNormal, "run", true);
	    // Not awaited: YL runs for 1 second and fades out on arrival while the code goes on.
	    eventJ3YLNormal.transform.DOMove(GameObject.Find("AscentPoint").transform.position, 1f, false).SetEase(Ease.Linear).OnComplete(() =>
	    {
	        SkeletonAnimationExtension.SetAnimation(eventJ3YLNormal, "idle", true);
	        Util.FadeOutSkeleton(eventJ3YLNormal.gameObject, "idle", 0.5f, null);
	    });
	    // Both J3 registrations are dropped right after YL starts running, while its tween and
	    // fade are still pending.
	    GameController.manager.envInfo.UnRegisterSkeleton("EventJ3PPNormal");
	    GameController.manager.envInfo.UnRegisterSkeleton("EventJ3YLNormal");
	    await UniTask.Delay(TimeSpan.FromSeconds(1d));
	    // Not awaited, so PP's run starts while dialog 500727 is showing. Only PP's 1-second move
	    // is awaited before the cleanup.
	    QA.dialogUI.ShowDialog(500727, null);
	    PlayerControl.instance.Show(PlayerControl.instance.transform.position, -1f, 0f, null);
	    SkeletonAnimationExtension.SetAnimation(eventJ3PPNormal, "run", true);
	    await eventJ3PPNormal.transform.DOMove(GameObject.Find("AscentPoint").transform.position, 1f, false).SetEase(Ease.Linear);
	    SkeletonAnimationExtension.SetAnimation(eventJ3PPNormal, "idle", true);
	    Util.FadeOutSkeleton(eventJ3PPNormal.gameObject, "idle", 0.5f, null);
	    GameController.manager.storyUI.Hide();
	    GameController.manager.disablePlayerMove = false;
	    QA.taskMan.AddTaskId(300396);
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	}

	/// <summary>
	/// Moves both J3 skeletons to the EventJ3YLPos0 and EventJ3PPPos0 markers and fades them in
	/// with "idle-P". It then registers them at those same marker positions.
	/// </summary>
	private async void HandleEventJ4_1(string eventId)
	{
	    SkeletonAnimation eventJ3YLNormal = Util.Find<SkeletonAnimation>("EventJ3YLNormal", 0);
	    SkeletonAnimation eventJ3PPNormal = Util.Find<SkeletonAnimation>("EventJ3PPNormal", 0);
	    float ylScale = Math.Abs(eventJ3YLNormal.transform.localScale.x);
	    eventJ3YLNormal.transform.localScale = new Vector3(-ylScale, ylScale, ylScale);
	    eventJ3YLNormal.transform.localPosition = GameObject.Find("EventJ3YLPos0").transform.localPosition;
	    eventJ3PPNormal.transform.localPosition = GameObject.Find("EventJ3PPPos0").transform.localPosition;
	    // The two fades are awaited one after the other, so PP starts fading in only after YL's
	    // fade has completed.
	    await Util.AsyncFadeInSkeleton(eventJ3YLNormal.gameObject, "idle-P", 1f);
	    await Util.AsyncFadeInSkeleton(eventJ3PPNormal.gameObject, "idle-P", 1f);
	    GameController.manager.envInfo.RegisterSkeleton("EventJ3YLNormal", GameObject.Find("EventJ3YLPos0").transform.localPosition, "idle-P", true, 1);
	    GameController.manager.envInfo.RegisterSkeleton("EventJ3PPNormal", GameObject.Find("EventJ3PPPos0").transform.localPosition, "idle-P", true, 1);
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	}

	/// <summary>
	/// Adds task 300398 first. It hides shanding_09 for the cutscene and shows it again at the end.
	/// The normal YL and PP skeletons walk in, then are replaced by registered frontage versions.
	/// The ChapterThreePhoto page opens one second after the story UI hides.
	/// </summary>
	private async void HandleEventJ5(string eventId)
	{
	    QA.taskMan.AddTaskId(300398);
	    SkeletonAnimation eventJ5YLNormal = Util.Find<SkeletonAnimation>("EventJ5YLNormal", 0);
	    SkeletonAnimation eventJ5PPNormal = Util.Find<SkeletonAnimation>("EventJ5PPNormal", 0);
	    SkeletonAnimation eventJ5YLFrontage = Util.Find<SkeletonAnimation>("EventJ5YLFrontage", 0);
	    SkeletonAnimation eventJ5PPFrontage = Util.Find<SkeletonAnimation>("EventJ5PPFrontage", 0);
	    SkeletonAnimation j8 = Util.Find<SkeletonAnimation>("J8", 0);
	    GameObject shanding = GameObject.Find("shanding_09");
	    GameObjectExtension.SetActiveFast(shanding, false);
	    GameController.manager.storyUI.Show();
	    this.mainCamera.orthographicSize = 5f;
	    await UniTask.Delay(TimeSpan.FromSeconds(1d));
	    // Not awaited, so the player walks while the awaited 2-second camera move to
	    // EventJ5CameraPos1 runs.
	    PlayerControl.instance.AsyncMoveToPos(GameObject.Find("EventJ5MovePos0").transform.position, false);
	    await this.mainCamera.transform.DOMove(GameObject.Find("EventJ5CameraPos1").transform.position, 2f, false).SetEase(Ease.Linear);
	    await UniTask.Delay(TimeSpan.FromSeconds(1d));
	    await QA.dialogUI.AsyncShowDialog(500452);
	    PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0f, null);
	    PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0f, null);
	    Util.FadeInSkeleton(eventJ5YLNormal.gameObject, "walk", 0f, null);
	    Util.FadeInSkeleton(eventJ5PPNormal.gameObject, "walk", 0f, null);
	    SkeletonAnimationExtension.SetAnimation(eventJ5YLNormal, "walk", true);
	    SkeletonAnimationExtension.SetAnimation(eventJ5PPNormal, "walk", true);
	    this.mainCamera.transform.DOMove(GameObject.Find("EventJ5CameraPos2").transform.position, 1f, false).SetEase(Ease.Linear);
	    // Both moves last 2 seconds and start together, so awaiting only PP's move also covers
	    // YL's.
	    eventJ5YLNormal.transform.DOMove(GameObject.Find("EventJ5MovePos1").transform.position, 2f, false).SetEase(Ease.Linear);
	    await eventJ5PPNormal.transform.DOMove(GameObject.Find("EventJ5MovePos2").transform.position, 2f, false).SetEase(Ease.Linear);
	    SkeletonAnimationExtension.SetAnimation(eventJ5PPNormal, "idle-long", true);
	    SkeletonAnimationExtension.SetAnimation(eventJ5YLNormal, "idle-long", true);
	    await UniTask.Delay(TimeSpan.FromSeconds(0.5));
	    await QA.dialogUI.AsyncShowDialog(500453);
	    this.mainCamera.transform.DOMove(GameObject.Find("EventJ5CameraPos3").transform.position, 2f, false).SetEase(Ease.Linear);
	    // From here the camera pan is not awaited. The player is hidden while the normal pair
	    // fades out over 0.2 and the frontage pair fades in.
	    PlayerControl.instance.Hide(0f, null);
	    Util.FadeInSkeleton(j8.gameObject, "beishen", 0f, null);
	    Util.FadeOutSkeleton(eventJ5YLNormal.gameObject, "idle-long", 0.2f, null);
	    Util.FadeOutSkeleton(eventJ5PPNormal.gameObject, "idle-long", 0.2f, null);
	    Util.FadeInSkeleton(eventJ5YLFrontage.gameObject, "idle-P", 0f, null);
	    GameController.manager.envInfo.RegisterSkeleton("EventJ5YLFrontage", eventJ5YLFrontage.transform.localPosition, "idle-P", false, 1);
	    Util.FadeInSkeleton(eventJ5PPFrontage.gameObject, "idle-P", 0f, null);
	    GameController.manager.envInfo.RegisterSkeleton("EventJ5PPFrontage", eventJ5PPFrontage.transform.localPosition, "idle-P", false, 1);
	    GameObjectExtension.SetActiveFast(shanding, true);
	    GameController.manager.storyUI.Hide();
	    await UniTask.Delay(TimeSpan.FromSeconds(1d));
	    // Not awaited here, unlike the AsyncShowPage call in HandleEventJ2_2, so the event
	    // finishes as the page opens.
	    QA.interfaceUIMan.ShowPage("ChapterThreePhoto");
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	}

	/// <summary>
	/// The fox dialog plays only when tool 1200079 is held. The event is finished in both cases.
	/// </summary>
	private async void HandleEventJ5_1(string eventId)
	{
	    if (DataUtil.HasTool(1200079))
	    {
	        await ChapterThreeFox.instance.AsyncOrdinaryFadeInFox();
	        await QA.dialogUI.AsyncShowDialog(500456);
	        await ChapterThreeFox.instance.AsyncOrdinaryFadeOutFox();
	    }
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	}

	private async void HandleEventJ6(string eventId)
	{
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	}

	/// <summary>
	/// Turns camera follow off for a 2.8-second linear pan to EventJ7CameraPos, plays dialog
	/// 500457, then turns follow back on and hides the story UI.
	/// </summary>
	private async void HandleEventJ7(string eventId)
	{
	    Vector3 cameraPos = GameObject.Find("EventJ7CameraPos").transform.position;
	    GameController.manager.storyUI.Show();
	    this.cameraControl.enabled = false;
	    await this.mainCamera.transform.DOMove(cameraPos, 2.8f, false).SetEase(Ease.Linear);
	    await QA.dialogUI.AsyncShowDialog(500457);
	    this.cameraControl.enabled = true;
	    GameController.manager.storyUI.Hide();
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	}

	/// <summary>
	/// Each SkeletonAnimation is taken from the first child of its named object. GetChild(0) throws
	/// if that object has no children. Both are set to idle at marker positions, and only YL is
	/// mirrored.
	/// </summary>
	private async void HandleEventJ7_1(string eventId)
	{
	    SkeletonAnimation pp = GameObject.Find("ChuanC_cc_PP").transform.GetChild(0).GetComponent<SkeletonAnimation>();
	    SkeletonAnimation yl = GameObject.Find("ChuanC_cc_YL").transform.GetChild(0).GetComponent<SkeletonAnimation>();
	    float ylScale = Math.Abs(yl.transform.localScale.x);
	    SkeletonAnimationExtension.SetAnimation(yl, "idle", true);
	    SkeletonAnimationExtension.SetAnimation(pp, "idle", true);
	    pp.transform.position = GameObject.Find("PPIdlePos0").transform.position;
	    yl.transform.position = GameObject.Find("YLIdlePos0").transform.position;
	    yl.transform.localScale = new Vector3(-ylScale, ylScale, ylScale);
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	}

	private async void HandleEventJ8(string eventId)
	{
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	}

	/// <summary>
	/// Sets changeSection to 200015 on the "nextDay" entry before finishing. The explicit cast
	/// throws InvalidCastException if that entry is not a NextDayMidMsgInfo.
	/// </summary>
	private async void HandleEventJ8_1(string eventId)
	{
	    ((NextDayMidMsgInfo)GameController.manager.midMsgInfoDict["nextDay"]).changeSection = 200015;
	    QA.eventTriggerCtrl.FinishEvent(eventId);
	}
}
