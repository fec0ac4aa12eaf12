/*
 * Plays scripted scenes for a fixed set of event ids. HandleEvent runs the base handling first,
 * then switches on the id; ids with no case get only the base handling. Most cases look up scene
 * objects and positions synchronously, then start a local async sequence without awaiting it, so
 * HandleEvent returns while the scene is still playing, and the sequence itself calls
 * QA.eventTriggerCtrl.FinishEvent(eventId) when it ends. The cases share the camera control flag,
 * the storyUI visibility and envInfo model-state registrations: L1 turns camera control off and L2
 * turns it back on, and L2 reuses the objects placed by L1.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;

#region 章节4

public class EventTriggerDetailController_100004_200016 : EventTriggerBaseDetailController
{
    /// <summary>
    /// Base handling runs before the id-specific scene, so anything the base class does for every
    /// event has already happened when a case starts.
    /// </summary>
    public override void HandleEvent(string eventId)
    {
        base.HandleEvent(eventId);
        switch (eventId)
        {
            // The only case that finishes synchronously: it silences one-shot and looping effects,
            // hides the loading screen and reports the event done before HandleEvent returns.
            case "L99":
                SoundManager.instance.StopAllEffect();
                SoundManager.instance.UnRegisterAllLoopEffect();
                GameController.manager.sceneLoadingUI.Hide();
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            case "L0":
            {
                // Drops the saved state of the two frontage models before the dialog sequence
                // starts.
                GameController.manager.envInfo.UnRegisterModelState("EventJ5YLFrontage");
                GameController.manager.envInfo.UnRegisterModelState("EventJ5PPFrontage");
                async void Action()
                {
                    await ChapterThreeFox.instance.AsyncOrdinaryFadeInFox();
                    await QA.dialogUI.AsyncShowDialog(500479);
                    await ChapterThreeFox.instance.AsyncOrdinaryFadeOutFox();
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }

                // Action is async void and is not awaited, so HandleEvent returns at its first
                // await, and an exception thrown inside it does not reach HandleEvent's caller;
                // the same pattern repeats in every later case.
                Action();
                break;
            }
            case "L1":
            {
                GameController.manager.sceneLoadingUI.Hide();
                GameController.manager.storyUI.Hide();
                // All lookups run here, inside HandleEvent, before Action starts; GameObject.Find
                // returns null for a missing or inactive object, so each named object must exist
                // and be active when the event fires or the .transform access throws at this
                // point.
                var pupuL1Skeleton = Util.Find<SkeletonAnimation>("EventL1PPSkeleton");
                var ylL1Skeleton = Util.Find<SkeletonAnimation>("EventL1YLSkeleton");
                var zdsL1Skeleton = Util.Find<SkeletonAnimation>("EventL1ZdsSkeleton");
                var zdsL1NavMesh = zdsL1Skeleton.gameObject.GetComponent<NavMeshAgent>();
                var zcyL1IdlePos = GameObject.Find("EventL1ZcyIdlePos").transform.position;
                var zdsL1MovePos = GameObject.Find("EventL1ZdsMovePos").transform.position;
                var cameraL1Pos = GameObject.Find("EventL1CameraPos").transform.position;
                var cameraL1MovePos = GameObject.Find("EventL1CameraMovePos").transform.position;
                // Takes only the magnitude so the sign can be set explicitly below; for example, a
                // localScale.x of -1.2 gives 1.2, which is later written as -1.2 or 1.2 to choose
                // the facing.
                var ylL1Scale = Mathf.Abs(ylL1Skeleton.transform.localScale.x);

                async void Action()
                {
                    PlayerControl.instance.Hide(0f);
                    // Camera control stays off from here until the L2 sequence re-enables it, so
                    // the manual camera placement and tween are not overridden in between.
                    cameraControl.enabled = false;
                    mainCamera.transform.position = cameraL1Pos;
                    ylL1Skeleton.gameObject.SetActiveFast(true);
                    pupuL1Skeleton.gameObject.SetActiveFast(true);
                    // Both skeletons get yl's magnitude on all three axes, so any earlier y or z
                    // value, and pupu's own x magnitude, are replaced.
                    pupuL1Skeleton.transform.localScale = new Vector3(-ylL1Scale, ylL1Scale, ylL1Scale);
                    ylL1Skeleton.transform.localScale = new Vector3(-ylL1Scale, ylL1Scale, ylL1Scale);
                    pupuL1Skeleton.SetAnimation("idle-long", true);
                    ylL1Skeleton.SetAnimation("idle-long", true);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    PlayerControl.instance.Show(zcyL1IdlePos, 1f);
                    await UniTask.Delay(TimeSpan.FromSeconds(2f));
                    GameController.manager.storyUI.Show();
                    await QA.dialogUI.AsyncShowDialog(500480);
                    zdsL1Skeleton.gameObject.SetActiveFast(true);
                    zdsL1Skeleton.SetAnimation("walk", true);
                    // The camera tween is not awaited, so it runs for its 3 seconds in parallel
                    // with the walk awaited on the next lines.
                    mainCamera.transform.DOMove(cameraL1MovePos, 3f).SetEase(Ease.Linear);
                    await zdsL1NavMesh.AsyncMoveToPos(zdsL1MovePos, -1);
                    zdsL1Skeleton.SetAnimation("idle", true);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    // The waits add up to 0.7 s before pupu's x sign flips, then 0.2 s more before
                    // yl's flips, staggering the two turns.
                    await UniTask.Delay(TimeSpan.FromSeconds(0.2));
                    pupuL1Skeleton.transform.localScale = new Vector3(ylL1Scale, ylL1Scale, ylL1Scale);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.2));
                    ylL1Skeleton.transform.localScale = new Vector3(ylL1Scale, ylL1Scale, ylL1Scale);
                    await QA.dialogUI.AsyncShowDialog(500482);
                    // The page opens before storyUI is hidden and before the event is reported
                    // finished.
                    QA.interfaceUIMan.ShowPage("ChapterThreeBlackmail");
                    GameController.manager.storyUI.Hide();
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }

                Action();
                break;
            }
            case "L2":
            {
                // Looks up the same L1-named skeletons and camera point, so this case expects the
                // objects L1 activated to still be in the scene.
                var pupuL2Skeleton = Util.Find<SkeletonAnimation>("EventL1PPSkeleton");
                var ylL2Skeleton = Util.Find<SkeletonAnimation>("EventL1YLSkeleton");
                var zdsL2Skeleton = Util.Find<SkeletonAnimation>("EventL1ZdsSkeleton");
                var pupuL2NavMesh = pupuL2Skeleton.gameObject.GetComponent<NavMeshAgent>();
                var ylL2NavMesh = ylL2Skeleton.gameObject.GetComponent<NavMeshAgent>();
                var zdsL2NavMesh = zdsL2Skeleton.gameObject.GetComponent<NavMeshAgent>();
                var cameraL2Pos = GameObject.Find("EventL1CameraPos").transform.position;
                var zdsL2MovePos = GameObject.Find("EventL2ZdsMovePos").transform.position;
                var ylL2Scale = Mathf.Abs(ylL2Skeleton.transform.localScale.x);
                // Unlike L1, pupu keeps its own magnitude here instead of taking yl's.
                var pupuL2Scale = Mathf.Abs(pupuL2Skeleton.transform.localScale.x);

                async void Action()
                {
                    GameController.manager.storyUI.Show();
                    await QA.dialogUI.AsyncShowDialog(500483);
                    zdsL2Skeleton.SetAnimation("walk", true);
                    await zdsL2NavMesh.AsyncMoveToPos(zdsL2MovePos, 1);
                    zdsL2Skeleton.SetAnimation("idle", true);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    // The zds fade is awaited, so the others only turn after it has finished
                    // fading.
                    await zdsL2Skeleton.gameObject.AsyncFadeOutSkeleton("", 0.2f);
                    ylL2Skeleton.transform.localScale = new Vector3(-ylL2Scale, ylL2Scale, ylL2Scale);
                    pupuL2Skeleton.transform.localScale = new Vector3(-pupuL2Scale, pupuL2Scale, pupuL2Scale);
                    // Awaiting the tween holds the sequence for the full 3-second camera move
                    // before the next dialog.
                    await mainCamera.transform.DOMove(cameraL2Pos, 3f).SetEase(Ease.Linear);
                    await QA.dialogUI.AsyncShowDialog(500485);
                    await GameController.manager.cameraEffect.AsyncPlayFoxEffect(1.2f);
                    await QA.dialogUI.AsyncShowDialog(500849);
                    GameController.manager.cameraEffect.RemoveFoxEffect();
                    SoundManager.instance.PlayMusic("Music/5 Background/3tansuo", 1f);
                    await QA.dialogUI.AsyncShowDialog(500850);
                    // Both agents are enabled before any move is requested on them.
                    ylL2NavMesh.enabled = true;
                    pupuL2NavMesh.enabled = true;
                    ylL2Skeleton.SetAnimation("walk", true);
                    pupuL2Skeleton.SetAnimation("walk", true);
                    // yl's move uses a completion callback and is not awaited, so yl and pupu walk
                    // at the same time; yl's fade inside the callback is also not awaited and may
                    // end before or after pupu's.
                    ylL2NavMesh.MoveToPos(zdsL2MovePos, 1, async () =>
                    {
                        ylL2Skeleton.SetAnimation("idle", true);
                        await UniTask.Delay(TimeSpan.FromSeconds(0.5));
                        ylL2Skeleton.gameObject.FadeOutSkeleton("", 0.2f);
                    });

                    await pupuL2NavMesh.AsyncMoveToPos(zdsL2MovePos, 1);
                    pupuL2Skeleton.SetAnimation("idle", true);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    await pupuL2Skeleton.gameObject.AsyncFadeOutSkeleton("", 0.2f);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.6));
                    await QA.dialogUI.AsyncShowDialog(500487);
                    // Restores the camera control that L1 disabled.
                    cameraControl.enabled = true;
                    GameController.manager.storyUI.Hide();
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }

                Action();
                break;
            }
            case "L4":
            {
                var zcyL4MovePos = GameObject.Find("EventL4ZcyMovePos").transform.position;
                var cameraL4NormalPos = GameObject.Find("EventL4CameraNormalPos").transform.position;
                var cameraL4MovePos = GameObject.Find("EventL4CameraMovePos").transform.position;

                async void Action()
                {
                    // Hides child 0 of each parent; the parents themselves must be active for
                    // GameObject.Find to return them.
                    GameObject.Find("ChuanC_cc_PP").transform.GetChild(0).gameObject.SetActiveFast(false);
                    GameObject.Find("ChuanC_cc_YL").transform.GetChild(0).gameObject.SetActiveFast(false);
                    GameController.manager.storyUI.Show();
                    await PlayerControl.instance.AsyncMoveToPos(zcyL4MovePos, false);
                    await QA.dialogUI.AsyncShowDialog(500496);
                    GameController.manager.storyUI.Hide();
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }

                Action();
                break;
            }
            case "L4_1":
            {
                async void Action()
                {
                    GameController.manager.storyUI.Show();
                    // Shows the player again at its current local position rather than moving it.
                    await PlayerControl.instance.AsyncShow(PlayerControl.instance.transform.localPosition, -1f);
                    await QA.dialogUI.AsyncShowDialog(500498);
                    GameController.manager.storyUI.Hide();
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }

                Action();
                break;
            }
            case "L5":
            {
                var ylL5Skeleton = Util.Find<SkeletonAnimation>("EventL5YLSkeleton");
                var pupuL5Skeleton = Util.Find<SkeletonAnimation>("EventL5PPSkeleton");
                // These lookup strings must match the scene object names exactly as written,
                // including spelling.
                var zcyL5Pos = GameObject.Find("EvnetL5ZcyPos").transform.position;
                var ylL5MovePos = GameObject.Find("EvnetL5YLMovePos").transform.position;
                var pupuL5MovePos = GameObject.Find("EvnetL5PPMovePos").transform.position;
                var cameraL5NormalPos = GameObject.Find("EventL5CameraNormalPos").transform.position;
                var cameraL5MovePos = GameObject.Find("EventL5CameraPos").transform.position;
                var pupuL5NavMesh = pupuL5Skeleton.GetComponent<NavMeshAgent>();
                var ylL5NavMesh = ylL5Skeleton.GetComponent<NavMeshAgent>();
                var pupuL5Scale = Mathf.Abs(pupuL5Skeleton.transform.localScale.x);
                var ylL5Scale = Mathf.Abs(ylL5Skeleton.transform.localScale.x);

                async void Action()
                {
                    cameraControl.enabled = false;
                    mainCamera.transform.position = cameraL5NormalPos;
                    ylL5Skeleton.gameObject.SetActiveFast(true);
                    pupuL5Skeleton.gameObject.SetActiveFast(true);
                    ylL5Skeleton.SetAnimation("idle", true);
                    pupuL5Skeleton.SetAnimation("idle", true);
                    ylL5Skeleton.transform.position = ylL5MovePos;
                    pupuL5Skeleton.transform.position = pupuL5MovePos;
                    // Only the x sign changes here; y and z keep their current values, unlike the
                    // L1 case, which overwrites all three axes.
                    pupuL5Skeleton.transform.localScale = new Vector3(-pupuL5Scale, pupuL5Skeleton.transform.localScale.y, pupuL5Skeleton.transform.localScale.z);
                    ylL5Skeleton.transform.localScale = new Vector3(-ylL5Scale, ylL5Skeleton.transform.localScale.y, ylL5Skeleton.transform.localScale.z);
                    PlayerControl.instance.Show(zcyL5Pos, 1f);
                    GameController.manager.sceneLoadingUI.Hide();
                    GameController.manager.storyUI.Show();
                    await QA.dialogUI.AsyncShowDialog(500501);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    // The event is reported finished before the cake page opens and before
                    // cleanup, so the remaining steps run after FinishEvent has already been
                    // called.
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                    QA.interfaceUIMan.ShowPage("ChapterThreeCake");
                    await UniTask.Delay(TimeSpan.FromSeconds(1f));
                    // One second after the page opens, the two skeletons are deactivated, storyUI
                    // is hidden and camera control returns.
                    pupuL5Skeleton.gameObject.SetActiveFast(false);
                    ylL5Skeleton.gameObject.SetActiveFast(false);
                    GameController.manager.storyUI.Hide();
                    cameraControl.enabled = true;
                }

                Action();
                break;
            }
            case "L6":
            {
                var zcyL6Skeleton = Util.Find<SkeletonAnimation>("EventL6ZcySkeleton");

                async void Action()
                {
                    GameController.manager.storyUI.Show();
                    GameObject.Find("Event6PPSit").transform.GetChild(0).gameObject.SetActiveFast(true);
                    GameObject.Find("Event6YLSit").transform.GetChild(0).gameObject.SetActiveFast(true);
                    // Registers both sit objects with a true state in envInfo, the counterpart of
                    // the unregister calls in L0.
                    GameController.manager.envInfo.RegisterModelState("Event6PPSit", true);
                    GameController.manager.envInfo.RegisterModelState("Event6YLSit", true);
                    await QA.dialogUI.AsyncShowDialog(500509);
                    // FinishEvent is called before storyUI is hidden.
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                    GameController.manager.storyUI.Hide();
                }

                Action();
                break;
            }
            case "L7":
            {
                async void Action()
                {
                    GameController.manager.sceneLoadingUI.Hide();
                    GameController.manager.storyUI.Show();
                    await QA.dialogUI.AsyncShowDialog(500511);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    // Awaits the page, so storyUI stays shown until AsyncShowPage completes.
                    await QA.interfaceUIMan.AsyncShowPage("ChapterThreeBookstoreDesk");
                    GameController.manager.storyUI.Hide();
                    // The indexer throws if no "nextDay" entry exists, and the cast throws if the
                    // stored value is not a NextDayMidMsgInfo.
                    var nextDayMidMsgInfo = (NextDayMidMsgInfo) GameController.manager.midMsgInfoDict["nextDay"];
                    // 200017 is one above the 200016 in this class name, and it is written before
                    // FinishEvent is called.
                    nextDayMidMsgInfo.changeSection = 200017;
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }

                Action();
                break;
            }
        }
    }
}

#endregion
