/*
 * Plays scripted story cutscenes for a set of event ids. HandleEvent first passes the id to the
 * base class, then starts one matching private async void handler and returns before the cutscene
 * ends. A handler usually shows the story UI, turns off cameraControl, and moves mainCamera
 * between marker objects found by name. It plays numbered dialogs and awaits DOTween tweens and
 * UniTask delays, then restores camera control, hides the story UI and calls
 * QA.eventTriggerCtrl.FinishEvent. The handlers keep no fields of their own and share state
 * through singletons such as PlayerControl, Fox, SoundManager and GameController.manager. g3 and
 * g4 belong together: g3 disables inputs and starts G4, and g4 enables those inputs again.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using UnityEngine.SceneManagement;

public class EventTriggerDetailController_100003_200011 : EventTriggerBaseDetailController
{
    /// <summary>
    /// The base class sees every id before the switch runs. Ids with no case here, such as "G5",
    /// "G7" or "G9", get only the base handling. The handlers are async void, so this method cannot
    /// wait for a cutscene to end.
    /// </summary>
    public override void HandleEvent(string eventId)
    {
        base.HandleEvent(eventId);
        switch (eventId)
        {
            case "G0":
                g0(eventId);
                break;
            case "G1":
                g1(eventId);
                break;
            case "G2":
                g2(eventId);
                break;
            case "G3":
                g3(eventId);
                break;
            case "G4":
                g4(eventId);
                break;
            case "G6":
                g6(eventId);
                break;
            case "G6_1":
                g6_1(eventId);
                break;
            case "G8":
                g8(eventId);
                break;
            case "G10":
                g10(eventId);
                break;
            case "G11":
                g11(eventId);
                break;
            case "G12":
                g12(eventId);
                break;
            case "G99":
                g99(eventId);
                break;
        }
    }
    /// <summary>
    /// Opens the chapter. It resets the two shared materials, shows the title fade, and pans the
    /// camera across four markers. The player walks to a spot and is hidden while a seated figure
    /// is shown. The figure's skin changes from "grey" to "white" around the shoes page, and the
    /// ship model fades in on a set dialog line. A second figure then walks off while the camera
    /// follows. At the end the player comes back with the "white" skin.
    /// </summary>
    private async void g0(string eventId)
    {
        DataUtil.ClearTool();
        var zypPackage = GameObject.Find("ZypPackage").transform.GetChild(0).gameObject;
        var zcyShipModel = GameObject.Find("ZcyShipModel").transform.GetChild(0).gameObject;
        var zcyShipModelMat = zcyShipModel.GetComponent<MeshRenderer>().sharedMaterial;
        // A zero-length DOFade sets alpha at once. These are sharedMaterial instances, so the
        // change reaches every renderer that uses the same material, not just this child.
        zcyShipModelMat.DOFade(0, 0);
        var zypPackageMat = zypPackage.GetComponent<MeshRenderer>().sharedMaterial;
        zypPackageMat.DOFade(1, 0);
        var eventG0ZYPSit = Util.Find<SkeletonAnimation>("EventG0ZYPSit");
        eventG0ZYPSit.gameObject.SetActiveFast(true);
        eventG0ZYPSit.SetAnimation("idle-sit", true);
        var eventG0ZYPNormal = Util.Find<SkeletonAnimation>("EventG0ZYPNormal");
        eventG0ZYPNormal.gameObject.SetActiveFast(false);
        var eventG0ZCYSit = Util.Find<SkeletonAnimation>("EventG0ZCYSit");
        eventG0ZCYSit.gameObject.SetActiveFast(false);
        // The absolute X scale is stored so the later flip always makes X negative, whatever sign
        // it starts with. For example, a local X of -0.8 gives 0.8, and the flip below sets (-0.8,
        // 0.8, 0.8). Y and Z are also set to this magnitude.
        var eventG0ZYPNormalScaleX = Mathf.Abs(eventG0ZYPNormal.transform.localScale.x);
        // The title fade is awaited before the loading UI is hidden and the story UI is shown.
        await GameController.manager.titleUI.AsyncPlayFadeTween(TitleType.ChapterTwo);
        GameController.manager.sceneLoadingUI.Hide();
        GameController.manager.storyUI.Show();
        cameraControl.enabled = false;
        mainCamera.transform.position = GameObject.Find("EventG0CameraPos0").transform.position;
        SoundManager.instance.PlayMusic("Music/5 Background/2tansuo");
        SoundManager.instance.ChangeMusicVolume(0.5f, 5f);
        await mainCamera.transform.DOMove(GameObject.Find("EventG0CameraPos1").transform.position, 6f);
        await mainCamera.transform.DOMove(GameObject.Find("EventG0CameraPos2").transform.position, 4f);
        await QA.dialogUI.AsyncShowDialog(500306);
        await mainCamera.transform.DOMove(GameObject.Find("EventG0CameraPos3").transform.position, 4f);
        await QA.dialogUI.AsyncShowDialog(500307);
        // Camera control is turned on only while the player walks to EventG0MovePos0. It is turned
        // off again before the half-second camera move back to CameraPos3.
        cameraControl.enabled = true;
        await PlayerControl.instance.AsyncMoveToPos(GameObject.Find("EventG0MovePos0").transform.position);
        cameraControl.enabled = false;
        // This tween is not awaited. The 0.5 s delay that follows matches its length, so the
        // camera has arrived before the player is hidden.
        mainCamera.transform.DOMove(GameObject.Find("EventG0CameraPos3").transform.position, 0.5f);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        await PlayerControl.instance.AsyncHide(0.5f);
        eventG0ZCYSit.gameObject.SetActiveFast(true);
        eventG0ZCYSit.SetAnimationSkin("grey");
        GameController.manager.userInfo.hasWhiteShoes = true;
        await QA.dialogUI.AsyncShowDialog(500308);
        QA.interfaceUIMan.ShowPage("ChapterTwoShoes");
        // The one-second delay before polling means the wait cannot end before the shoes page has
        // had time to appear on activePageStack.
        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        await UniTask.WaitUntil(() => QA.interfaceUIMan.activePageStack.Count <= 0);
        eventG0ZCYSit.SetAnimationSkin("white");
        UnityAction<DialogContentInfo> TemWhiteShipHandle = (info) =>
        {
            if (info.id == 601897)
            {
                zcyShipModel.SetActiveFast(true);
                // Records the ship as shown in envInfo. g11 later records the opposite for this
                // model and for ZypPackage.
                GameController.manager.envInfo.RegisterModelState("ZcyShipModel", true);
                zcyShipModelMat.DOFade(1, 1.38f);
            }
        };
        QA.dialogUI.startSpeakCallback += TemWhiteShipHandle;
        await QA.dialogUI.AsyncShowDialog(500310);
        QA.dialogUI.startSpeakCallback -= TemWhiteShipHandle;
        Util.FadeOutSkeleton(eventG0ZYPSit.gameObject, "", 0.2f);
        // The package fade is not awaited. Its OnComplete deactivates the object about 1.38 s
        // later, while the walking sequence below goes on.
        zypPackageMat.DOFade(0, 1.38f).OnComplete(() =>
        {
            zypPackage.SetActiveFast(false);
        });
        eventG0ZYPNormal.gameObject.SetActiveFast(true);
        await UniTask.Delay(TimeSpan.FromSeconds(0.68f));
        eventG0ZYPNormal.transform.localScale = new Vector3(-eventG0ZYPNormalScaleX, eventG0ZYPNormalScaleX, eventG0ZYPNormalScaleX);
        GameController.manager.envInfo.RegisterModelState("ZypPackage", false);
        eventG0ZYPNormal.SetAnimation("walk", true);
        Util.FadeInSkeleton(eventG0ZYPNormal.gameObject, "", 0.2f);
        // The 15 s walk is not awaited. The camera's 4.8 s move is awaited, and the figure is then
        // deactivated 1.2 s later, about 6 s into its walk, so the walk never reaches its end on
        // screen.
        eventG0ZYPNormal.transform.DOMove(GameObject.Find("EventG0MovePos1").transform.position, 15f).SetEase(Ease.Linear);
        await mainCamera.transform.DOMove(GameObject.Find("EventG0CameraPos4").transform.position, 4.8f).SetEase(Ease.Linear);
        Util.DelayExecuteWithSecond(1.2f, () =>
        {
            eventG0ZYPNormal.gameObject.SetActiveFast(false);
        });
        await mainCamera.transform.DOMove(GameObject.Find("EventG0CameraPos5").transform.position, 4f);
        await UniTask.Delay(TimeSpan.FromSeconds(0.68f));
        await QA.dialogUI.AsyncShowDialog(500312);
        eventG0ZCYSit.gameObject.SetActiveFast(false);
        // Brings the player back at the same spot facing -1, then swaps the player's skeleton skin
        // to match the "white" skin shown on the seated figure.
        await PlayerControl.instance.AsyncShow(PlayerControl.instance.transform.position, -1, 0.2f);
        PlayerControl.instance.playerAnimControl.runtimeSkeletonAnimation.SetAnimationSkin("white");
        cameraControl.enabled = true;
        GameController.manager.storyUI.Hide();
        QA.eventTriggerCtrl.FinishEvent(eventId);
    }
    /// <summary>
    /// Shows the fox scene. The music volume drops to 0 over 0.5 s, and the callback then switches
    /// to the fox track and raises it again. The story UI is hidden before dialog 500314, so that
    /// dialog plays outside story mode. FinishEvent runs before the track goes back to "2tansuo",
    /// and the crossfade continues after the event is reported done.
    /// </summary>
    private async void g1(string eventId)
    {
        GameController.manager.storyUI.Show();
        SoundManager.instance.ChangeMusicVolume(0, 0.5f, () =>
        {
            SoundManager.instance.PlayMusic("Music/5 Background/fox");
            SoundManager.instance.ChangeMusicVolume(1, 0.5f);
        });
        await Fox.instance.AsyncShow(GameObject.Find("EventG1FoxPos0").transform.position, 1);
        await QA.dialogUI.AsyncShowDialog(500313);
        await Fox.instance.AsyncHide();
        GameController.manager.storyUI.Hide();
        await QA.dialogUI.AsyncShowDialog(500314);
        QA.eventTriggerCtrl.FinishEvent(eventId);
        await SoundManager.instance.AsyncChangeMusicVolume(0, 2);
        SoundManager.instance.PlayMusic("Music/5 Background/2tansuo");
        await SoundManager.instance.AsyncChangeMusicVolume(1, 2);
    }
    /// <summary>
    /// Two characters walk in and stop. The camera's 4 s move is awaited, and that matches the
    /// longer of their walks (3.55 s and 4 s), so both are idle when dialog 500315 starts. One then
    /// walks off on a 20 s tween that is never awaited, and both are deactivated and unregistered
    /// from envInfo before the event finishes.
    /// </summary>
    private async void g2(string eventId)
    {
        var eventG2YLNormal = Util.Find<SkeletonAnimation>("EventG2YLNormal"); //怡鸢
        eventG2YLNormal.gameObject.SetActiveFast(true);
        eventG2YLNormal.SetAnimation("walk", true);
        var eventG2PPNormal = Util.Find<SkeletonAnimation>("EventG2PPNormal"); //皮皮
        eventG2PPNormal.gameObject.SetActiveFast(true);
        eventG2PPNormal.SetAnimation("walk", true);
        GameController.manager.storyUI.Show();
        cameraControl.enabled = false;
        // Not awaited, so the player moves at the same time as the two characters and the camera.
        PlayerControl.instance.MoveToPos(GameObject.Find("EventG2MovePos2").transform.position);
        eventG2YLNormal.transform.DOMove(GameObject.Find("EventG2YLMovePos").transform.position, 3.55f).SetEase(Ease.Linear).OnComplete(() =>
        {
            eventG2YLNormal.SetAnimation("idle", true);
        });
        eventG2PPNormal.transform.DOMove(GameObject.Find("EventG2PPMovePos").transform.position, 4f).SetEase(Ease.Linear).OnComplete(() =>
        {
            eventG2PPNormal.SetAnimation("idle", true);
        });
        await mainCamera.transform.DOMove(GameObject.Find("EventG2CameraPos0").transform.position, 4f);
        await QA.dialogUI.AsyncShowDialog(500315);
        eventG2YLNormal.SetAnimation("walk", true);
        eventG2YLNormal.transform.DOMove(GameObject.Find("EventG2MovePos0").transform.position, 20f).SetEase(Ease.Linear);
        await UniTask.Delay(TimeSpan.FromSeconds(4f));
        await QA.dialogUI.AsyncShowDialog(500316);
        eventG2PPNormal.SetAnimation("run", true);
        // The player is shown facing 1 halfway through the 3 s run that follows.
        Util.DelayExecuteWithSecond(1.5f, () =>
        {
            PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1);
        });
        await eventG2PPNormal.transform.DOMove(GameObject.Find("EventG2MovePos1").transform.position, 3f).SetEase(Ease.Linear);
        eventG2PPNormal.SetAnimation("idle", true);
        await Util.AsyncFadeInSkeleton(eventG2PPNormal.gameObject, "", 1);
        eventG2PPNormal.gameObject.SetActiveFast(false);
        eventG2YLNormal.gameObject.SetActiveFast(false);
        await QA.dialogUI.AsyncShowDialog(500317);
        cameraControl.enabled = true;
        GameController.manager.storyUI.Hide();
        // Both skeletons are unregistered after they are deactivated, at the end of the scene.
        GameController.manager.envInfo.UnRegisterSkeleton("EventG2YLNormal");
        GameController.manager.envInfo.UnRegisterSkeleton("EventG2PPNormal");
        PlayerControl.instance.Show(PlayerControl.instance.transform.position, -1);
        QA.eventTriggerCtrl.FinishEvent(eventId);
    }
    /// <summary>
    /// Disables Tab, Escape and two controller actions while GameUI's layer exists; g4 enables the
    /// same four inputs. FinishEvent runs almost at once, and most of the cutscene lives in a
    /// callback on one line of dialog 500318. At its end, the callback starts G4 itself through
    /// HandleEventWithId.
    /// </summary>
    private async void g3(string eventId)
    {
        if (GameUI.instance.layer != null)
        {
            GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
            GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
            GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Action4, false);
            GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.RightCommand, false);
        }
        var eventG3WYNormal = Util.Find<SkeletonAnimation>("EventG3WYNormal");
        var eventG3ZJJNormal = Util.Find<SkeletonAnimation>("EventG3ZJJNormal");
        // The ZJJ skeleton's X scale magnitude, used by the first flip in the callback.
        var zjjG3ScaleX = Mathf.Abs(eventG3ZJJNormal.transform.localScale.x);
        GameController.manager.storyUI.Show();
        QA.eventTriggerCtrl.FinishEvent(eventId);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Iron door open");
        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        cameraControl.enabled = false;
        PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1);
        await QA.dialogUI.AsyncShowDialog(500608);
        Util.FadeInSkeleton(eventG3WYNormal.gameObject, "", 0.5f);
        eventG3WYNormal.SetAnimation("idle", true);
        Util.FadeInSkeleton(eventG3ZJJNormal.gameObject, "", 0.5f);
        eventG3ZJJNormal.SetAnimation("idle", true);
        await mainCamera.transform.DOMove(GameObject.Find("EventG3CameraPos0").transform.position, 1f).SetEase(Ease.Linear);
        UnityAction<DialogContentInfo> temHandleG3Movement = async (info) =>
        {
            if (info.id == 602631)
            {
                // Flips the character to face negative X, using the magnitude stored before the
                // callback was built.
                eventG3ZJJNormal.transform.localScale = new Vector3(-zjjG3ScaleX, zjjG3ScaleX, zjjG3ScaleX);
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
                // The camera's 9.5 s pan is not awaited. It overlaps the 9 s and 8 s walks, and
                // only the 8 s walk is awaited.
                mainCamera.transform.DOMove(GameObject.Find("EventG3CameraPos2").transform.position, 9.5f).SetEase(Ease.Linear);
                eventG3WYNormal.SetAnimation("walk", true);
                eventG3WYNormal.transform.DOMove(GameObject.Find("EventG3MovePos0").transform.position, 9f).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    eventG3WYNormal.SetAnimation("idle", true);
                });
                eventG3ZJJNormal.SetAnimation("walk", true);
                await eventG3ZJJNormal.transform.DOMove(GameObject.Find("EventG3MovePos1").transform.position, 8f).SetEase(Ease.Linear);
                eventG3ZJJNormal.SetAnimation("idle", true);
                await QA.dialogUI.AsyncShowDialog(500609);
                eventG3ZJJNormal.SetAnimation("walk", true);
                eventG3ZJJNormal.transform.DOMove(GameObject.Find("EventG3MovePos2").transform.position, 5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    eventG3ZJJNormal.SetAnimation("idle", true);
                });
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                await QA.dialogUI.AsyncShowDialog(500438);
                QA.interfaceUIMan.ShowPage("ChapterTwoShoes");
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                await UniTask.WaitUntil(() => QA.interfaceUIMan.activePageStack.Count <= 0);
                mainCamera.transform.DOMove(GameObject.Find("EventG3CameraPos3").transform.position, 1.15f).SetEase(Ease.Linear);
                eventG3ZJJNormal.SetAnimation("walk", true);
                await eventG3ZJJNormal.transform.DOMove(GameObject.Find("EventG3MovePos3").transform.position, 1.2f).SetEase(Ease.Linear);
                eventG3ZJJNormal.SetAnimation("idle", true);
                await QA.dialogUI.AsyncShowDialog(500319);
                eventG3ZJJNormal.transform.localScale = new Vector3(Mathf.Abs(eventG3ZJJNormal.transform.localScale.x), eventG3ZJJNormal.transform.localScale.y, eventG3ZJJNormal.transform.localScale.z);
                await QA.dialogUI.AsyncShowDialog(500610);
                eventG3ZJJNormal.SetAnimation("walk", true);
                eventG3ZJJNormal.transform.localScale = new Vector3(-Mathf.Abs(eventG3ZJJNormal.transform.localScale.x), eventG3ZJJNormal.transform.localScale.y, eventG3ZJJNormal.transform.localScale.z);
                await eventG3ZJJNormal.transform.DOMove(GameObject.Find("EventG3MovePos5").transform.position, 3f).SetEase(Ease.Linear);
                eventG3ZJJNormal.gameObject.SetActiveFast(false);
                await QA.dialogUI.AsyncShowDialog(500320);
                eventG3WYNormal.SetAnimation("walk", true);
                // The camera moves 3.2 units along X from where it is now, over the same 1.5 s as
                // the awaited walk, so both stop together.
                mainCamera.transform.DOMove(mainCamera.transform.position + new Vector3(3.2f, 0, 0), 1.5f).SetEase(Ease.Linear);
                await eventG3WYNormal.transform.DOMove(GameObject.Find("EventG3MovePos4").transform.position, 1.5f).SetEase(Ease.Linear);
                eventG3WYNormal.SetAnimation("idle", true);
                await QA.dialogUI.AsyncShowDialog(500611);
                eventG3WYNormal.SetAnimation("walk", true);
                await eventG3WYNormal.transform.DOMove(GameObject.Find("EventG3MovePos6").transform.position, 6.25f).SetEase(Ease.Linear);
                eventG3WYNormal.gameObject.SetActiveFast(false);
                // After the task id is added, the shoes page is shown a second time. Camera
                // control comes back before the wait for the page stack to empty, not after it.
                QA.taskMan.AddTaskId(300345);
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                GameController.manager.storyUI.Hide();
                QA.interfaceUIMan.ShowPage("ChapterTwoShoes");
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                cameraControl.enabled = true;
                await UniTask.WaitUntil(() => QA.interfaceUIMan.activePageStack.Count <= 0);
                // The story UI is shown again before G4 starts. g4 hides it at its end but never
                // shows it.
                GameController.manager.storyUI.Show();
                GameController.manager.steamAchi.UnlockAchievements("What Are the Odds");
                GameController.manager.eventTriggerController.HandleEventWithId("G4");
                // Open is called right after HandleEventWithId returns, not after the G4 cutscene
                // ends.
                GameObject.Find("PalaceDoor").GetComponent<Door201>().Open();
            }
        };
        QA.dialogUI.startSpeakCallback += temHandleG3Movement;
        await QA.dialogUI.AsyncShowDialog(500318);
        QA.dialogUI.startSpeakCallback -= temHandleG3Movement;
    }
    /// <summary>
    /// Swaps to the fox track, shows the fox facing -1 for one dialog, and swaps back to "2tansuo".
    /// The same volume-down, switch, volume-up pattern is used each time. It then hides the story
    /// UI, finishes the event, and sets the four inputs disabled in g3 to enabled. It sets them
    /// whether or not g3 ran first.
    /// </summary>
    private async void g4(string eventId)
    {
        SoundManager.instance.ChangeMusicVolume(0, 0.5f, () =>
        {
            SoundManager.instance.PlayMusic("Music/5 Background/fox");
            SoundManager.instance.ChangeMusicVolume(1, 0.5f);
        });
        await Fox.instance.AsyncShow(GameObject.Find("EventG4FoxPos0").transform.position, -1);
        await QA.dialogUI.AsyncShowDialog(500321);
        await Fox.instance.AsyncHide();
        SoundManager.instance.ChangeMusicVolume(0, 0.5f, () =>
        {
            SoundManager.instance.PlayMusic("Music/5 Background/2tansuo");
            SoundManager.instance.ChangeMusicVolume(1, 0.5f);
        });
        await QA.dialogUI.AsyncShowDialog(500612);
        GameController.manager.storyUI.Hide();
        QA.eventTriggerCtrl.FinishEvent(eventId);
        if (GameUI.instance.layer != null)
        {
            GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, true);
            GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, true);
            GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Action4, true);
            GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.RightCommand, true);
        }
    }
    /// <summary>
    /// A character comes down the stairs. Two stair skeletons, L and R, take turns: each fades in
    /// for 0.3 s, holds for 0.2 s and fades out for 0.3 s. After its first turn, each skeleton is
    /// moved to its marker, so the order is L at start, R at start, L at LeftPos, R at RightPos.
    /// The looping footstep effect plays only during these four steps.
    /// </summary>
    private async void g6(string eventId)
    {
        var eventG6ZJJStairsLeftPos = GameObject.Find("EventG6ZJJStairsLeftPos").transform.position;
        var eventG6ZJJStairsRightPos = GameObject.Find("EventG6ZJJStairsRightPos").transform.position;
        GameController.manager.storyUI.Show();
        var eventG6ZJJNormal = Util.Find<SkeletonAnimation>("EventG6ZJJNormal"); //朱静静
        // Both standing skeletons are hidden first. The idle one fades in only after the stairs
        // steps, and the blocking one after dialog 500325.
        eventG6ZJJNormal.gameObject.SetActiveFast(false);
        var eventG6ZJJPositive = Util.Find<SkeletonAnimation>("EventG6ZJJPositive");
        eventG6ZJJPositive.gameObject.SetActiveFast(false);
        var eventG6ZJJStairsL = Util.Find<SkeletonAnimation>("EventG6ZJJStairs-L");
        var eventG6ZJJStairsR = Util.Find<SkeletonAnimation>("EventG6ZJJStairs-R");
        cameraControl.enabled = false;
        PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1);
        await mainCamera.transform.DOMove(GameObject.Find("EventG6CameraPos").transform.position, 0.5f).SetEase(Ease.Linear);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Zhu Jingjing goes downstairs", true);
        await Util.AsyncFadeInSkeleton(eventG6ZJJStairsL.gameObject, "WalkDownTheStairs-L", 0.3f);
        await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
        await Util.AsyncFadeOutSkeleton(eventG6ZJJStairsL.gameObject, "WalkDownTheStairs-L", 0.3f);
        await Util.AsyncFadeInSkeleton(eventG6ZJJStairsR.gameObject, "WalkDownTheStairs-R", 0.3f);
        eventG6ZJJStairsL.transform.position = eventG6ZJJStairsLeftPos;
        await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
        await Util.AsyncFadeOutSkeleton(eventG6ZJJStairsR.gameObject, "WalkDownTheStairs-R", 0.3f);
        await Util.AsyncFadeInSkeleton(eventG6ZJJStairsL.gameObject, "WalkDownTheStairs-L", 0.3f);
        eventG6ZJJStairsR.transform.position = eventG6ZJJStairsRightPos;
        await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
        await Util.AsyncFadeOutSkeleton(eventG6ZJJStairsL.gameObject, "WalkDownTheStairs-L", 0.3f);
        await Util.AsyncFadeInSkeleton(eventG6ZJJStairsR.gameObject, "WalkDownTheStairs-R", 0.3f);
        await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
        await Util.AsyncFadeOutSkeleton(eventG6ZJJStairsR.gameObject, "WalkDownTheStairs-R", 0.3f);
        SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 1/Zhu Jingjing goes downstairs");
        await Util.AsyncFadeInSkeleton(eventG6ZJJNormal.gameObject, "idle", 0.5f);
        eventG6ZJJNormal.SetAnimation("idle", true);
        await QA.dialogUI.AsyncShowDialog(500325);
        Util.FadeOutSkeleton(eventG6ZJJNormal.gameObject, "idle", 0.5f);
        await Util.AsyncFadeInSkeleton(eventG6ZJJPositive.gameObject, "BlockTheWay-R", 0.5f);
        // Records the blocking pose in envInfo as "BlockTheWay-R" on a loop. g6_1 removes this
        // record when the character leaves.
        GameController.manager.envInfo.RegisterSkeleton("EventG6ZJJPositive", eventG6ZJJPositive.transform.localPosition, "BlockTheWay-R", true, 1);
        GameController.manager.storyUI.Hide();
        cameraControl.enabled = true;
        QA.eventTriggerCtrl.FinishEvent(eventId);
    }
    /// <summary>
    /// Loads scene "203", plays the character walking off, then loads scene "202" and puts the
    /// player back near where they stood. After a load, the camera, its CameraControl and the
    /// markers are looked up again, with a wait for each one. The mainCamera and cameraControl
    /// members are not used here, and curMainCamera is used in their place.
    /// </summary>
    private async void g6_1(string eventId)
    {
        GameController.manager.storyUI.Show();
        var playerPosition = PlayerControl.instance.transform.position;
        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        await GameController.manager.sceneLoadingUI.AsyncShow();
        QA.sceneLoadMan.LoadScene("210", "203");
        await UniTask.WaitUntil(() => SceneManager.GetActiveScene().name == "203");
        var curMainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        await UniTask.WaitUntil(() => curMainCamera.GetComponent<CameraControl>() != null);
        var curCameraControl = curMainCamera.GetComponent<CameraControl>();
        await UniTask.WaitUntil(() => GameObject.Find("EventG6_1CameraPos0") != null);
        curCameraControl.enabled = false;
        // Zero duration, so the camera is placed at the marker at once.
        curMainCamera.transform.DOMove(GameObject.Find("EventG6_1CameraPos0").transform.position, 0f);
        var eventG6ZJJPositive = Util.Find<SkeletonAnimation>("EventG6ZJJPositive");
        var eventG6ZJJNormal = Util.Find<SkeletonAnimation>("EventG6ZJJNormal");
        // Zero-length fades swap the blocking pose for the walking skeleton in a single frame,
        // after it is moved to EventG6MovePos0.
        Util.FadeOutSkeleton(eventG6ZJJPositive.gameObject, "", 0f);
        eventG6ZJJNormal.transform.position = GameObject.Find("EventG6MovePos0").transform.position;
        Util.FadeInSkeleton(eventG6ZJJNormal.gameObject, "", 0f);
        eventG6ZJJNormal.SetAnimation("walk", true);
        // The 10 s walk is not awaited. Scene "202" is loaded once dialog 500326 closes, whether
        // or not the walk has ended.
        eventG6ZJJNormal.transform.DOMove(GameObject.Find("EventG6_1MovePos0").transform.position, 10f).SetEase(Ease.Linear);
        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        await QA.dialogUI.AsyncShowDialog(500326);
        await GameController.manager.sceneLoadingUI.AsyncShow();
        QA.sceneLoadMan.LoadScene("", "202");
        await UniTask.WaitUntil(() => SceneManager.GetActiveScene().name == "202");
        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        GameController.manager.sceneLoadingUI.Hide();
        // Waits for PlayerControl.instance to be set again after the scene change, before its
        // position is written.
        await UniTask.WaitUntil(() => PlayerControl.instance != null);
        PlayerControl.instance.transform.position = playerPosition + new Vector3(0, 0.5f, 0);
        await QA.dialogUI.AsyncShowDialog(500327);
        GameController.manager.storyUI.Hide();
        GameController.manager.envInfo.UnRegisterSkeleton("EventG6ZJJPositive");
        QA.eventTriggerCtrl.FinishEvent(eventId);
    }
    /// <summary>
    /// A character goes up the stairs. The idle model's shared material is set back to alpha 1
    /// before it is activated, because the delayed fade below leaves that material at 0. Stair
    /// skeletons take turns as in g6, with a 0.4 s hold: L at start, R at start, then L at LeftPos.
    /// FinishEvent runs before the player's walk and the last dialog.
    /// </summary>
    private async void g8(string eventId)
    {
        var eventG8ZYPNormal = GameObject.Find("EventG8ZYPIdle").transform.GetChild(0).gameObject;
        var eventG8ZYPMat = eventG8ZYPNormal.GetComponent<MeshRenderer>().sharedMaterial;
        var eventG8ZYPStairsL = Util.Find<SkeletonAnimation>("EventG8ZYPStairsL");
        var eventG8ZYPStairsR = Util.Find<SkeletonAnimation>("EventG8ZYPStairsR");
        eventG8ZYPMat.DOFade(1, 0);
        var eventG8MovePos1 = GameObject.Find("EventG8MovePos1").transform.position;
        var eventG8ZYPStairsLeftPos = GameObject.Find("EventG8ZYPStairsLeftPos").transform.position;
        var eventG8ZYPStairsRightPos = GameObject.Find("EventG8ZYPStairsRightPos").transform.position;
        eventG8ZYPNormal.SetActiveFast(true);
        GameController.manager.storyUI.Show();
        cameraControl.enabled = false;
        // Starts 1.4 s into the 2 s camera move and takes 0.5 s. The idle model is gone at about
        // 1.9 s, before the first stairs step begins.
        Util.DelayExecuteWithSecond(1.4f, () =>
        {
            eventG8ZYPMat.DOFade(0, 0.5f).OnComplete(() =>
            {
                eventG8ZYPNormal.SetActiveFast(false);
            });
        });
        await mainCamera.transform.DOMove(GameObject.Find("EventG8CameraPos0").transform.position, 2f);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/zypslou", true);
        await Util.AsyncFadeInSkeleton(eventG8ZYPStairsL.gameObject, "GoUpstairs-L", 0.3f);
        await UniTask.Delay(TimeSpan.FromSeconds(0.4f));
        await Util.AsyncFadeOutSkeleton(eventG8ZYPStairsL.gameObject, "GoUpstairs-L", 0.3f);
        await Util.AsyncFadeInSkeleton(eventG8ZYPStairsR.gameObject, "GoUpstairs-R", 0.3f);
        eventG8ZYPStairsL.transform.position = eventG8ZYPStairsLeftPos;
        await UniTask.Delay(TimeSpan.FromSeconds(0.4f));
        await Util.AsyncFadeOutSkeleton(eventG8ZYPStairsR.gameObject, "GoUpstairs-R", 0.3f);
        await Util.AsyncFadeInSkeleton(eventG8ZYPStairsL.gameObject, "GoUpstairs-L", 0.3f);
        // R is moved to its marker after its only turn. Unlike in g6, it does not fade in again
        // after this.
        eventG8ZYPStairsR.transform.position = eventG8ZYPStairsRightPos;
        await UniTask.Delay(TimeSpan.FromSeconds(0.4f));
        await Util.AsyncFadeOutSkeleton(eventG8ZYPStairsL.gameObject, "GoUpstairs-L", 0.3f);
        SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 1/zypslou");
        QA.eventTriggerCtrl.FinishEvent(eventId);
        await PlayerControl.instance.AsyncMoveToPos(eventG8MovePos1);
        await QA.dialogUI.AsyncShowDialog(500329);
        cameraControl.enabled = true;
        GameController.manager.storyUI.Hide();
    }
    /// <summary>
    /// The player walks to a marker with the extra argument set to false. The player then faces -1
    /// for 1.5 s and faces 1 again before dialog 500331. After that comes the fox scene, with the
    /// same music swap to "fox" and back to "2tansuo" used in g1 and g4.
    /// </summary>
    private async void g10(string eventId)
    {
        GameController.manager.storyUI.Show();
        await PlayerControl.instance.AsyncMoveToPos(GameObject.Find("EventG10MovePos0").transform.position, false);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        PlayerControl.instance.Show(PlayerControl.instance.transform.position, -1);
        await UniTask.Delay(TimeSpan.FromSeconds(1.5f));
        PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1);
        await QA.dialogUI.AsyncShowDialog(500331);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1);
        SoundManager.instance.ChangeMusicVolume(0, 0.5f, () =>
        {
            SoundManager.instance.PlayMusic("Music/5 Background/fox");
            SoundManager.instance.ChangeMusicVolume(1, 0.5f);
        });
        await Fox.instance.AsyncShow(GameObject.Find("EventG10FoxPos0").transform.position, -1);
        await QA.dialogUI.AsyncShowDialog(500623);
        await Fox.instance.AsyncHide();
        SoundManager.instance.ChangeMusicVolume(0, 0.5f, () =>
        {
            SoundManager.instance.PlayMusic("Music/5 Background/2tansuo");
            SoundManager.instance.ChangeMusicVolume(1, 0.5f);
        });
        GameController.manager.storyUI.Hide();
        QA.eventTriggerCtrl.FinishEvent(eventId);
    }
    /// <summary>
    /// Sets envInfo back to the ship model hidden and the package shown, the reverse of what g0
    /// recorded. It places the player at EventG11MovePos0 facing 1 and turns on the Animator of a
    /// named scene object. It starts the looping "Wind blowing" effect with a volume of 0 and
    /// raises it to 0.5 over 2 s. The same effect is also registered as a loop effect.
    /// </summary>
    private async void g11(string eventId)
    {
        _ = GameObject.Find("EventG11CameraPos").transform.position;
        GameController.manager.envInfo.RegisterModelState("ZcyShipModel", false);
        GameController.manager.envInfo.RegisterModelState("ZypPackage", true);
        PlayerControl.instance.Show(GameObject.Find("EventG11MovePos0").transform.position, 1);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Wind blowing", true, 0, 0);
        SoundManager.instance.ChangeEffectVolume("Music/2 ChapterTwo/Section 1/Wind blowing", 0.5f, 2);
        SoundManager.instance.RegisterLoopEffect("Music/2 ChapterTwo/Section 1/Wind blowing", true, "", 0, 0, 0, 0.5f, 2, false, Vector3.zero, 10, 20);
        GameObject.Find("ShaoNG_lt(gl)_tieTu6").GetComponent<Animator>().enabled = true;
        await UniTask.Delay(TimeSpan.FromSeconds(2f));
        await QA.dialogUI.AsyncShowDialog(500624);
        QA.eventTriggerCtrl.FinishEvent(eventId);
    }
    /// <summary>
    /// Shows the story UI and lowers the wind effect to 0.3 over 2 s before awaiting the
    /// "ChapterTwoFirstEnd" page. Unlike the other handlers, it never hides the story UI or calls
    /// FinishEvent.
    /// </summary>
    private async void g12(String eventId)
    {
        GameController.manager.storyUI.Show();
        SoundManager.instance.ChangeEffectVolume("Music/2 ChapterTwo/Section 1/Wind blowing", 0.3f, 2);
        await QA.interfaceUIMan.AsyncShowPage("ChapterTwoFirstEnd");
    }
    /// <summary>
    /// Marks G99 finished at once, without a cutscene.
    /// </summary>
    private void g99(string eventId)
    {
        QA.eventTriggerCtrl.FinishEvent(eventId);
    }
}
