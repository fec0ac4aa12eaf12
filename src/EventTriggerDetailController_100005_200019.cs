/*
 * Plays scripted story sequences, choosing one by the event id string passed to HandleEvent and
 * running it as a chain of awaited steps. Each sequence drives shared singletons in a fixed order:
 * the loading screen, player movement and animation, the camera, Spine skeletons found by name,
 * music and effects, and dialog boxes, with DOTween moves and UniTask delays used as timing. State
 * that crosses sequences lives on those singletons, such as the player walk speed,
 * disablePlayerMove, enableRun, the music volume and the plot-branch isKill value. Most sequences
 * end by calling FinishEvent with the same id once every awaited step has finished.
 */
using System;
using DG.Tweening;
using InControl;
using Scene.Game._401;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using Cysharp.Threading.Tasks;
using UB.Simple2dWeatherEffects.Standard;

/// <summary>
/// Supplies the per-event behaviour for one event-trigger controller through its single HandleEvent
/// override. The three nested holder classes carry the two skeletons used by the three O4_0 ending
/// branches.
/// </summary>
public class EventTriggerDetailController_100005_200019 : EventTriggerBaseDetailController
{
    /// <summary>
    /// Holds the "plotBranch" entry of midMsgInfoDict cast to PlotBranchInfoMidMsgInfo. It stays
    /// null until one of O10_1, O10_2 or O10_3 runs, and each of those overwrites it before writing
    /// isKill. A hard cast is used, so an entry of any other type throws InvalidCastException at
    /// that point.
    /// </summary>
    private PlotBranchInfoMidMsgInfo plotBranchInfoMidMsgInfo;
    /// <summary>
    /// Because the method is async void, the caller gets control back at the first await, and the
    /// rest of the chosen case keeps running on later frames with no task to wait on.
    /// base.HandleEvent runs before the switch. An id that matches no case does nothing beyond the
    /// base call.
    /// </summary>
    public override async void HandleEvent(string eventId)
    {
        base.HandleEvent(eventId);
        switch (eventId)
        {
            // Opening chase. Everything up to the second AsyncHide happens behind the loading
            // screen, so clearing tools, stopping effects, the title tween and adding task 300628
            // are not seen half-done.
            case "O0":
            {
                // Awaiting AsyncShow first means the loading screen fully covers the scene before
                // state is cleared and the music changes.
                await GameController.manager.sceneLoadingUI.AsyncShow();
                DataUtil.ClearTool();
                SoundManager.instance.StopAllEffect();
                SoundManager.instance.PlayMusic("Music/5 Background/Secret Corner Duel");
                await GameController.manager.titleUI.AsyncPlayFadeTween(TitleType.Final);
                QA.taskMan.AddTaskId(300628);
                // The 1.5 s wait keeps the loading screen up after the title tween ends, and the
                // 0.5 s wait after AsyncHide lets the fade-out settle before input is changed.
                await UniTask.Delay(TimeSpan.FromSeconds(1.5f));
                await GameController.manager.sceneLoadingUI.AsyncHide();
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
                // The layer may be null, so the null check wraps the calls. Inside it, Tab,
                // Escape, controller Action4 and Start are disabled for the scripted part. The
                // same four-call block appears in O1_1 and O9.
                if (GameUI.instance.layer != null)
                {
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
                    GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, false);
                    GameUI.instance.layer.SetHandleEnableState(InputControlType.Start, false);
                }

                // GameObject.Find returns null when no active object has that name, and reading
                // .transform on null then throws. Every Find(...).transform chain in this method
                // depends on the named object existing and being active.
                GameObject yiliang = GameObject.Find("EventI2ZcyRetreat").transform.GetChild(0).gameObject;
                await QA.dialogUI.AsyncShowDialog(500796);

                // Player input movement is blocked before the scripted MoveToPos. It is released
                // again only after dialog 500640, once the chaser is set up.
                GameController.manager.disablePlayerMove = true;
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                // MoveToPos is not awaited. The fixed 3 s delay is the only thing that spaces the
                // move from Hide, so a longer route would still be in progress when the player is
                // hidden.
                PlayerControl.instance.MoveToPos(GameObject.Find("TargetPos").transform.position, false, null);
                await UniTask.Delay(TimeSpan.FromSeconds(3f));
                // Hiding the player and, 0.05 s later, activating the DieBody child swaps the live
                // player for a body at nearly the same moment.
                PlayerControl.instance.Hide(0f, null);
                await UniTask.Delay(TimeSpan.FromSeconds(0.05f));
                GameObject Die = GameObject.Find("DieBody").transform.GetChild(0).gameObject;
                GameObjectExtension.SetActiveFast(Die, true);
                await QA.dialogUI.AsyncShowDialog(500639);
                // The camera controller is turned off before its transform is tweened directly. It
                // is switched back on only after dialog 500641.
                CameraManager.instance.cameraControl.enabled = false;
                GameObject Zds = GameObject.Find("ChaseZDS").transform.GetChild(0).gameObject;

                GameObjectExtension.SetActiveFast(Zds, true);
                // This is the same child that was activated just above, looked up a second time as
                // a Transform so it can be tweened and queried for components.
                Transform ChaseZDS = GameObject.Find("ChaseZDS").transform.GetChild(0);
                // Awaiting a DOTween tween suspends this case until the tween completes. Here the
                // camera moves linearly over 1 s to local (-6.3, -3.1, -61).
                await CameraManager.instance.cameraControl.transform.DOLocalMove(new Vector3(-6.3f, -3.1f, -61), 1f).SetEase(Ease.Linear);
                // The chaser slides linearly over 3.82 s. In OnComplete, NavMeshAgent.isStopped =
                // true halts the agent's path movement, so it holds its place until isStopped is
                // cleared after dialog 500640.
                await ChaseZDS.DOLocalMove(new Vector3(25.7f, 6.3f, 0), 3.82f).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        ChaseZDS.GetComponent<NavMeshAgent>().isStopped = true;
                    });
                // This pan is not awaited, so the idle animation, player Show and body removal
                // below start while the camera is still moving.
                CameraManager.instance.cameraControl.transform.DOLocalMove(new Vector3(10f, -3, -45), 1f).SetEase(Ease.Linear);
                ChaseZDS.GetComponent<SkeletonAnimation>().SetAnimation("kbp-idle", true);
                // Show is called twice, once with defaults and once with (1f, 0, null), with the
                // DieBody child hidden in between, so the player reappears as the body disappears.
                PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                GameObjectExtension.SetActiveFast(Die, false);
                PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0, null);
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                // isAnimPlaying brackets the one-shot "shock" animation and the dialog that
                // follows it. Every case in this method that sets it true sets it back to false
                // later in the same case.
                PlayerControl.instance.isAnimPlaying = true;
                PlayerControl.instance.SetAnimation("shock", false);
                await QA.dialogUI.AsyncShowDialog(500640);
                PlayerControl.instance.isAnimPlaying = false;
                CameraManager.instance.cameraControl.transform.DOLocalMove(new Vector3(20f, -3, -45), 1f).SetEase(Ease.Linear);
                // Movement is handed back and the agent resumed before dialog 500641, so the chase
                // can begin moving under the dialog.
                GameController.manager.disablePlayerMove = false;
                ChaseZDS.GetComponent<NavMeshAgent>().isStopped = false;
                await QA.dialogUI.AsyncShowDialog(500641);
                // Camera follow, isRunning and StartRun are set only after that final dialog
                // closes, and FinishEvent comes last.
                CameraManager.instance.cameraControl.enabled = true;
                GameController.manager.isRunning = true;
                PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0, null);
                ChaseZDS401.instance.StartRun();
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // Bridge collapse. The synchronous Hide drops the loading screen at once, and then
            // input is locked as in O0.
            case "O1_1":
            {
                GameController.manager.sceneLoadingUI.Hide();

                if (GameUI.instance.layer != null)
                {
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
                    GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, false);
                    GameUI.instance.layer.SetHandleEnableState(InputControlType.Start, false);
                }

                GameController.manager.disablePlayerMove = true;
                PlayerControl.instance.isAnimPlaying = true;
                // "fushenpao" loops while the awaited move to PlayerTargetPos runs. The next move
                // is not awaited, so the fall animation and the blast effects overlap the player's
                // travel to PlayerTargetGoPos.
                PlayerControl.instance.SetAnimation("fushenpao", true);
                await PlayerControl.instance.AsyncMoveToPos(GameObject.Find("PlayerTargetPos").transform.position, true);
                PlayerControl.instance.SetAnimation("ZCYrunfell", false);
                PlayerControl.instance.AsyncMoveToPos(GameObject.Find("PlayerTargetGoPos").transform.position, true);
                // The blast and hole objects appear 0.2 s after the second move starts, together
                // with the break sound.
                await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
                GameObject Bloom = GameObject.Find("Blast").transform.GetChild(0).gameObject;
                GameObjectExtension.SetActiveFast(Bloom, true);
                GameObject Hole = GameObject.Find("BridgeDestroy").transform.GetChild(0).gameObject;
                GameObjectExtension.SetActiveFast(Hole, true);
                SoundManager.instance.PlayEffect("Music/4 ChapterFinal/sacwef0");
                // The intact bridge is hidden right after the broken one is shown, so one of the
                // two is visible at every moment.
                GameObject Bridge = GameObject.Find("BridgeNormal").transform.GetChild(0).gameObject;
                GameObjectExtension.SetActiveFast(Bridge, false);
                // The two states are recorded under the same names given to GameObject.Find, so
                // each record matches the SetActiveFast call made just above.
                GameController.manager.envInfo.RegisterModelState("BridgeDestroy", true);
                GameController.manager.envInfo.RegisterModelState("BridgeNormal", false);
                await UniTask.Delay(TimeSpan.FromSeconds(2f));
                // "ZCYup" is set as a one-shot and "idle" as a loop on the next line, after which
                // isAnimPlaying is cleared.
                PlayerControl.instance.SetAnimation("ZCYup", false);
                PlayerControl.instance.SetAnimation("idle", true);
                PlayerControl.instance.isAnimPlaying = false;
                await UniTask.Delay(TimeSpan.FromSeconds(1.2f));
                // AsyncShow is not awaited, so the hole marker is activated and recorded while the
                // show runs.
                PlayerControl.instance.AsyncShow(PlayerControl.instance.transform.position, 1f, 0f);
                Transform Point = GameObject.Find("Hole").transform.GetChild(0);
                GameObjectExtension.SetActiveFast(Point.gameObject, true);
                GameController.manager.envInfo.RegisterModelState("Hole", true);
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // The volume change is started but not awaited, so the music keeps fading while the
            // loading screen hides and the event finishes.
            case "O2":
            {
                SoundManager.instance.ChangeMusicVolume(0.0f, 2.0f, null);
                await GameController.manager.sceneLoadingUI.AsyncHide();
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // Activates the first child of MuOu and of SceneEventTrigger and records both states,
            // in the same pattern as the bridge objects.
            case "O2_1":
            {

                Transform MobChange = GameObject.Find("MuOu").transform.GetChild(0);
                GameObjectExtension.SetActiveFast(MobChange.gameObject, true);
                Transform NewMob = GameObject.Find("SceneEventTrigger").transform.GetChild(0);
                GameObjectExtension.SetActiveFast(NewMob.gameObject, true);
                // Both volume changes are issued in the same frame with no await between them,
                // with the effect start and loop registration placed between the two.
                SoundManager.instance.ChangeMusicVolume(0.0f, 0.5f, null);
                GameController.manager.envInfo.RegisterModelState("MuOu", true);
                GameController.manager.envInfo.RegisterModelState("SceneEventTrigger", true);
                // The loop effect is played and registered under one path string. O3 unregisters
                // it with the same string, so the two must stay identical.
                SoundManager.instance.PlayEffect("Music/4 ChapterFinal/ylszsewe", true);
                SoundManager.instance.RegisterLoopEffect("Music/4 ChapterFinal/ylszsewe", true, "", 1f, 0f, 0, 1f, 0f, false, Vector3.zero, 10f, 20f);
                SoundManager.instance.ChangeMusicVolume(1.0f, 0.5f, null);
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // Walk to the chapter page and on to scene 407. The walk speed is scaled four times
            // here: 0.7, 1.3, 0.5 and 2. These multiply to 0.91, so a starting speed of 10 runs 7,
            // 9.1, 4.55 and ends at 9.1.
            case "O3":
            {
                // Stops effects and unregisters the loop started in O2_1 before new music begins.
                SoundManager.instance.StopAllEffect();
                SoundManager.instance.UnRegisterLoopEffect("Music/4 ChapterFinal/ylszsewe", true);
                SoundManager.instance.PlayMusic("Music/5 Background/MOJUHBGM");
                SoundManager.instance.ChangeMusicVolume(1.0f, 1f, null);
                GameController.manager.operatingTipsUI.SetShowState(false);
                GameController.manager.baseSetting.playerWalkSpeedHV *= 0.7f;
                GameController.manager.storyUI.Show();
                SoundManager.instance.ChangeMusicVolume(1f, 2f, null);
                // The target position is read once before the awaited move. If Pos moves during
                // the walk, the player still goes to where it was.
                GameObject PosFrist = GameObject.Find("Pos");
                Vector3 posf = PosFrist.transform.position;

                await PlayerControl.instance.AsyncMoveToPos(posf, false);

                GameController.manager.baseSetting.playerWalkSpeedHV *= 1.3f;
                // The synchronous Show covers the screen, the chapter page is awaited behind it,
                // and AsyncHide reveals the result.
                GameController.manager.sceneLoadingUI.Show();
                await QA.interfaceUIMan.AsyncShowPage("ChapterFourZYP");
                await GameController.manager.sceneLoadingUI.AsyncHide();
                GameController.manager.baseSetting.playerWalkSpeedHV *= 0.5f;

                GameObject PosSceond = GameObject.Find("PosTwo");
                Vector3 posSe = PosSceond.transform.position;

                await PlayerControl.instance.AsyncMoveToPos(posSe, false);

                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0, null);

                await QA.dialogUI.AsyncShowDialog(500805);

                await UniTask.Delay(TimeSpan.FromSeconds(2f));
                PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                GameController.manager.baseSetting.playerWalkSpeedHV *= 2f;
                GameController.manager.storyUI.Hide();
                // LoadScene("", "407", -1, false) is not awaited. The skin change and AsyncHide
                // follow it directly, all while the loading screen is up.
                await GameController.manager.sceneLoadingUI.AsyncShow();
                QA.sceneLoadMan.LoadScene("", "407", -1, false);
                PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.Mourn);
                await GameController.manager.sceneLoadingUI.AsyncHide();
                PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // Confrontation whose branch depends on GetEnding(false, false). Each of the three if
            // blocks calls GetEnding again. If it returns none of Fail, Commonly or Success, the
            // case goes straight to FinishEvent.
            case "O4_0":
            {
                GameController.manager.storyUI.Show();
                SoundManager.instance.ChangeMusicVolume(0f, 2f, null);
                // The profile path is built from the scene active now, before any branch loads
                // scene 410. For a scene named A, the path is "PostProcess/A". The same profile
                // object is used for both vignette writes.
                UnityEngine.SceneManagement.Scene scene = SceneManager.GetActiveScene();
                PostProcessProfile profile = QA.resourceMan.GetResource<PostProcessProfile>("PostProcess/" + scene.name);
                PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                await GameController.manager.sceneLoadingUI.AsyncHide();
                GameController.manager.operatingTipsUI.SetShowState(false);

                if (QA.plotBranchMan.GetEnding(false, false) == KillType.Fail)
                {
                    // A fresh holder keeps this branch's two skeletons. It is set to null once the
                    // branch ends.
                    EventTriggerDetailController_100005_200019.O4_0Controller O4_0C = new EventTriggerDetailController_100005_200019.O4_0Controller();

                    Debug.LogError("杀严良-纯善");

                    // Vignette intensity drops to 0.5 for the scene. The null checks on both the
                    // profile and the setting skip the write when either is absent, and the same
                    // guard restores 1 after scene 410 loads.
                    if (profile != null)
                    {
                        Vignette vignette = profile.GetSetting<Vignette>();
                        if (vignette != null)
                        {
                            vignette.intensity.value = 0.5f;
                        }
                    }
                    PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.Mourn);
                    // Util.Find resolves both skeletons by object name right after the holder is
                    // created. Only the YL skeleton fades in here, and the ZDS skeleton fades in
                    // later.
                    O4_0C.eventO4YLNormal = Util.Find<SkeletonAnimation>("EventO4YLNormal");
                    O4_0C.eventO4ZDSNormal = Util.Find<SkeletonAnimation>("EventO4ZDSNormal");
                    Util.FadeInSkeleton(O4_0C.eventO4YLNormal.gameObject, "");
                    // The walk speed is halved here and doubled before the dash, so across the
                    // branch it returns to its start: 4 becomes 2 and then 4.
                    GameController.manager.baseSetting.playerWalkSpeedHV *= 0.5f;
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                    await QA.dialogUI.AsyncShowDialog(500653);
                    PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.None);
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0, null);
                    O4_0C.eventO4YLNormal.SetAnimation("run", true);
                    // The awaited 4 s linear move ends before "idle" and dialog 500654, so the
                    // dialog opens only after the character stops.
                    await O4_0C.eventO4YLNormal.transform.DOMove(GameObject.Find("YLPos").transform.position, 4f).SetEase(Ease.Linear);
                    O4_0C.eventO4YLNormal.SetAnimation("idle", true);
                    await QA.dialogUI.AsyncShowDialog(500654);
                    SoundManager.instance.StopAllEffect();
                    SoundManager.instance.PlayMusic("Music/5 Background/The final chapter pursues silence");
                    // A positive x scale of 0.28 faces one way. Setting x to -0.28 further down
                    // mirrors the skeleton horizontally, and the delegate sets it back to 0.28.
                    O4_0C.eventO4YLNormal.transform.localScale = new Vector3(0.28f, 0.28f, 0.28f);

                    Util.FadeInSkeleton(O4_0C.eventO4ZDSNormal.gameObject, "");
                    O4_0C.eventO4ZDSNormal.SetAnimation("kbp-walk", true);
                    await O4_0C.eventO4ZDSNormal.transform.DOMove(GameObject.Find("ZDSPos").transform.position, 4f).SetEase(Ease.Linear);
                    O4_0C.eventO4ZDSNormal.SetAnimation("kbp-idle", true);
                    await QA.dialogUI.AsyncShowDialog(500655);

                    O4_0C.eventO4YLNormal.transform.localScale = new Vector3(-0.28f, 0.28f, 0.28f);
                    GameController.manager.baseSetting.playerWalkSpeedHV *= 2f;
                    O4_0C.eventO4YLNormal.SetAnimation("run", true);
                    // The YL move is not awaited, but the ZDS move below uses the same 0.9 s, so
                    // both finish together when that await returns.
                    O4_0C.eventO4YLNormal.transform.DOMove(GameObject.Find("YLPos3").transform.position, 0.9f).SetEase(Ease.Linear);

                    O4_0C.eventO4ZDSNormal.SetAnimation("kbp-run", true);
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                    // The player's move to ZCYPos2 is not awaited and runs alongside the 0.9 s
                    // tweens.
                    PlayerControl.instance.AsyncMoveToPos(GameObject.Find("ZCYPos2").transform.position, true);

                    await O4_0C.eventO4ZDSNormal.transform.DOMove(GameObject.Find("ZDSPos2").transform.position, 0.9f).SetEase(Ease.Linear);
                    // The face-off animations and the sheath sound are queued through
                    // DelayExecuteWithSecond with a zero-second delay instead of running inline.
                    Util.DelayExecuteWithSecond(0f, delegate
                    {
                        O4_0C.eventO4YLNormal.transform.localScale = new Vector3(0.28f, 0.28f, 0.28f);
                        O4_0C.eventO4YLNormal.SetAnimation("jiangchi", true);
                        O4_0C.eventO4ZDSNormal.SetAnimation("jiangchi", true);
                        SoundManager.instance.PlayEffect("Music/4 ChapterFinal/Knife out of sheath");
                    });
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0, null);
                    PlayerControl.instance.isAnimPlaying = true;
                    PlayerControl.instance.SetAnimation("shock", false);
                    await QA.dialogUI.AsyncShowDialog(500656);
                    PlayerControl.instance.isAnimPlaying = false;
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0, null);
                    // The right camera transform is placed at local x = 33 before the player walks
                    // to ZCYPosEnd.
                    SceneSetting.instance.cameraSetting.rightTrans.localPosition = new Vector3(33f, 0, 0);
                    await PlayerControl.instance.AsyncMoveToPos(GameObject.Find("ZCYPosEnd").transform.position, true);
                    // Camera control is disabled before the last move. In this branch, MoveToPos
                    // to ZCYPosEnd2 is not awaited, so the sound and dialog 500663 start while the
                    // player is still moving.
                    CameraManager.instance.cameraControl.enabled = false;
                    PlayerControl.instance.MoveToPos(GameObject.Find("ZCYPosEnd2").transform.position, true);
                    SoundManager.instance.PlayEffect("Music/4 ChapterFinal/cisha as");
                    await QA.dialogUI.AsyncShowDialog(500663);
                    GameController.manager.storyUI.Hide();
                    await GameController.manager.sceneLoadingUI.AsyncShow();
                    // Scene 410 loads between the loading screen's show and hide, and the vignette
                    // on the earlier profile goes back to 1 before the reveal.
                    QA.sceneLoadMan.LoadScene("", "410", -1, false);
                    if (profile != null)
                    {
                        Vignette vignette = profile.GetSetting<Vignette>();
                        if (vignette != null)
                        {
                            vignette.intensity.value = 1f;
                        }
                    }
                    await GameController.manager.sceneLoadingUI.AsyncHide();

                    GameController.manager.operatingTipsUI.SetShowState(true);
                    O4_0C = null;
                }

                // The Commonly branch repeats the Fail sequence with dialogs 500658 to 500662, 1.5
                // s dash tweens and an awaited final move. It also sets enableRun true and shows
                // storyUI and hides the loading screen a second time.
                if (QA.plotBranchMan.GetEnding(false, false) == KillType.Commonly)
                {
                    EventTriggerDetailController_100005_200019.O4_1Controller O4_1C = new EventTriggerDetailController_100005_200019.O4_1Controller();

                    Debug.LogError("杀严良-一般");

                    if (profile != null)
                    {
                        Vignette vignette = profile.GetSetting<Vignette>();
                        if (vignette != null)
                        {
                            vignette.intensity.value = 0.5f;
                        }
                    }

                    // enableRun is turned on here. O8 turns it off.
                    PlayerControl.instance.enableRun = true;
                    PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.Mourn);
                    GameController.manager.storyUI.Show();
                    await GameController.manager.sceneLoadingUI.AsyncHide();

                    GameController.manager.operatingTipsUI.SetShowState(false);

                    O4_1C.eventO4YLNormal = Util.Find<SkeletonAnimation>("EventO4YLNormal");
                    O4_1C.eventO4ZDSNormal = Util.Find<SkeletonAnimation>("EventO4ZDSNormal");
                    Util.FadeInSkeleton(O4_1C.eventO4YLNormal.gameObject, "");
                    GameController.manager.baseSetting.playerWalkSpeedHV *= 0.5f;
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                    await QA.dialogUI.AsyncShowDialog(500658);
                    PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.None);
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0, null);
                    O4_1C.eventO4YLNormal.SetAnimation("run", true);
                    await O4_1C.eventO4YLNormal.transform.DOMove(GameObject.Find("YLPos").transform.position, 4f).SetEase(Ease.Linear);
                    O4_1C.eventO4YLNormal.SetAnimation("idle", true);
                    await QA.dialogUI.AsyncShowDialog(500659);
                    SoundManager.instance.StopAllEffect();
                    SoundManager.instance.PlayMusic("Music/5 Background/The final chapter pursues silence");
                    O4_1C.eventO4YLNormal.transform.localScale = new Vector3(0.28f, 0.28f, 0.28f);

                    Util.FadeInSkeleton(O4_1C.eventO4ZDSNormal.gameObject, "");
                    O4_1C.eventO4ZDSNormal.SetAnimation("kbp-walk", true);
                    await O4_1C.eventO4ZDSNormal.transform.DOMove(GameObject.Find("ZDSPos").transform.position, 4f).SetEase(Ease.Linear);
                    O4_1C.eventO4ZDSNormal.SetAnimation("kbp-idle", true);
                    await QA.dialogUI.AsyncShowDialog(500660);

                    O4_1C.eventO4YLNormal.transform.localScale = new Vector3(-0.28f, 0.28f, 0.28f);
                    GameController.manager.baseSetting.playerWalkSpeedHV *= 2f;
                    O4_1C.eventO4YLNormal.SetAnimation("run", true);
                    O4_1C.eventO4YLNormal.transform.DOMove(GameObject.Find("YLPos3").transform.position, 1.5f).SetEase(Ease.Linear);

                    O4_1C.eventO4ZDSNormal.SetAnimation("kbp-run", true);
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                    // Here the move to ZCYPos2 uses the non-async MoveToPos, and it runs during
                    // the 1.5 s ZDS tween.
                    PlayerControl.instance.MoveToPos(GameObject.Find("ZCYPos2").transform.position, true);

                    await O4_1C.eventO4ZDSNormal.transform.DOMove(GameObject.Find("ZDSPos2").transform.position, 1.5f).SetEase(Ease.Linear);
                    Util.DelayExecuteWithSecond(0f, delegate
                    {
                        O4_1C.eventO4YLNormal.transform.localScale = new Vector3(0.28f, 0.28f, 0.28f);
                        O4_1C.eventO4YLNormal.SetAnimation("jiangchi", true);
                        O4_1C.eventO4ZDSNormal.SetAnimation("jiangchi", true);
                        SoundManager.instance.PlayEffect("Music/4 ChapterFinal/Knife out of sheath");
                    });
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0, null);
                    // Dialog 500661 plays before the shock animation, and 500662 plays while it is
                    // active.
                    await QA.dialogUI.AsyncShowDialog(500661);
                    PlayerControl.instance.isAnimPlaying = true;
                    PlayerControl.instance.SetAnimation("shock", false);
                    await QA.dialogUI.AsyncShowDialog(500662);
                    PlayerControl.instance.isAnimPlaying = false;
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0, null);
                    SceneSetting.instance.cameraSetting.rightTrans.localPosition = new Vector3(33f, 0, 0);
                    await PlayerControl.instance.AsyncMoveToPos(GameObject.Find("ZCYPosEnd").transform.position, true);
                    CameraManager.instance.cameraControl.enabled = false;
                    await PlayerControl.instance.AsyncMoveToPos(GameObject.Find("ZCYPosEnd2").transform.position, true);
                    SoundManager.instance.PlayEffect("Music/4 ChapterFinal/cisha as");
                    await QA.dialogUI.AsyncShowDialog(500663);
                    GameController.manager.storyUI.Hide();
                    await GameController.manager.sceneLoadingUI.AsyncShow();
                    QA.sceneLoadMan.LoadScene("", "410", -1, false);

                    if (profile != null)
                    {
                        Vignette vignette1 = profile.GetSetting<Vignette>();
                        if (vignette1 != null)
                        {
                            vignette1.intensity.value = 1f;
                        }
                    }

                    await GameController.manager.sceneLoadingUI.AsyncHide();

                    GameController.manager.operatingTipsUI.SetShowState(true);
                    O4_1C = null;

                }

                // The Success branch never sets the Mourn skin at its start. It turns YL back and
                // forth between dialogs 500665, 500666 and 500667, and walks ZDS on to ZDSPos3
                // over 2 s before the face-off.
                if (QA.plotBranchMan.GetEnding(false, false) == KillType.Success)
                {
                    EventTriggerDetailController_100005_200019.O4_2Controller O4_2C = new EventTriggerDetailController_100005_200019.O4_2Controller();

                    Debug.LogError("杀严良-纯恶");

                    if (profile != null)
                    {
                        Vignette vignette = profile.GetSetting<Vignette>();
                        if (vignette != null)
                        {
                            vignette.intensity.value = 0.5f;
                        }
                    }

                    GameController.manager.storyUI.Show();
                    await GameController.manager.sceneLoadingUI.AsyncHide();

                    GameController.manager.operatingTipsUI.SetShowState(false);

                    O4_2C.eventO4YLNormal = Util.Find<SkeletonAnimation>("EventO4YLNormal");
                    O4_2C.eventO4ZDSNormal = Util.Find<SkeletonAnimation>("EventO4ZDSNormal");
                    Util.FadeInSkeleton(O4_2C.eventO4YLNormal.gameObject, "");
                    GameController.manager.baseSetting.playerWalkSpeedHV *= 0.5f;
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                    await QA.dialogUI.AsyncShowDialog(500664);
                    PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.None);
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0, null);
                    O4_2C.eventO4YLNormal.SetAnimation("run", true);
                    await O4_2C.eventO4YLNormal.transform.DOMove(GameObject.Find("YLPos").transform.position, 4f).SetEase(Ease.Linear);
                    O4_2C.eventO4YLNormal.SetAnimation("idle", true);
                    await QA.dialogUI.AsyncShowDialog(500665);
                    SoundManager.instance.StopAllEffect();
                    SoundManager.instance.PlayMusic("Music/5 Background/The final chapter pursues silence");

                    Util.FadeInSkeleton(O4_2C.eventO4ZDSNormal.gameObject, "");
                    O4_2C.eventO4ZDSNormal.SetAnimation("kbp-walk", true);
                    await O4_2C.eventO4ZDSNormal.transform.DOMove(GameObject.Find("ZDSPos").transform.position, 4f).SetEase(Ease.Linear);
                    O4_2C.eventO4ZDSNormal.SetAnimation("kbp-idle", true);
                    O4_2C.eventO4YLNormal.transform.localScale = new Vector3(0.28f, 0.28f, 0.28f);
                    await QA.dialogUI.AsyncShowDialog(500666);

                    O4_2C.eventO4YLNormal.transform.localScale = new Vector3(-0.28f, 0.28f, 0.28f);
                    await QA.dialogUI.AsyncShowDialog(500667);

                    O4_2C.eventO4YLNormal.transform.localScale = new Vector3(0.28f, 0.28f, 0.28f);
                    O4_2C.eventO4ZDSNormal.SetAnimation("kbp-walk", true);
                    // The awaited 2 s walk finishes before "kbp-idle" is set and the face-off is
                    // queued.
                    await O4_2C.eventO4ZDSNormal.transform.DOMove(GameObject.Find("ZDSPos3").transform.position, 2f).SetEase(Ease.Linear);
                    O4_2C.eventO4ZDSNormal.SetAnimation("kbp-idle", true);

                    Util.DelayExecuteWithSecond(0f, delegate
                    {
                        SkeletonAnimation skeletonAnimation2 = O4_2C.eventO4YLNormal;
                        skeletonAnimation2.SetAnimation("jiangchi", true);
                        O4_2C.eventO4ZDSNormal.SetAnimation("jiangchi", true);
                        SoundManager.instance.PlayEffect("Music/4 ChapterFinal/Knife out of sheath");
                    });
                    await QA.dialogUI.AsyncShowDialog(500668);
                    // The speed is doubled only after dialog 500668, later than in the other two
                    // branches. The product across the branch is still 0.5 × 2 = 1.
                    GameController.manager.baseSetting.playerWalkSpeedHV *= 2f;

                    SceneSetting.instance.cameraSetting.rightTrans.localPosition = new Vector3(33f, 0, 0);
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                    await PlayerControl.instance.AsyncMoveToPos(GameObject.Find("ZCYPosEnd").transform.position, true);
                    CameraManager.instance.cameraControl.enabled = false;
                    await PlayerControl.instance.AsyncMoveToPos(GameObject.Find("ZCYPosEnd2").transform.position, true);
                    SoundManager.instance.PlayEffect("Music/4 ChapterFinal/cisha as");
                    // All three branches close with dialog 500663 and a load of scene 410.
                    await QA.dialogUI.AsyncShowDialog(500663);

                    GameController.manager.storyUI.Hide();
                    await GameController.manager.sceneLoadingUI.AsyncShow();
                    QA.sceneLoadMan.LoadScene("", "410", -1, false);

                    if (profile != null)
                    {
                        Vignette vignette = profile.GetSetting<Vignette>();
                        if (vignette != null)
                        {
                            vignette.intensity.value = 1f;
                        }
                    }

                    await GameController.manager.sceneLoadingUI.AsyncHide();

                    GameController.manager.operatingTipsUI.SetShowState(true);
                    O4_2C = null;
                }
                // Reached after whichever branch ran, or directly when none matched.
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // The camera target is read before the dialog so the later tween uses that position.
            // The unqualified cameraControl and mainCamera are not declared in this class, so they
            // come from the base controller.
            case "O5":
            {
                Vector3 cameraPos = GameObject.Find("CameraO81Pos").transform.position;
                GameController.manager.storyUI.Show();
                await QA.dialogUI.AsyncShowDialog(500808);
                await PlayerControl.instance.AsyncHide(0.5f);
                cameraControl.enabled = false;
                await mainCamera.transform.DOMove(cameraPos, 1f).SetEase(Ease.Linear);
                // After the camera arrives, Init is called on the ZDSQTE component of the first
                // child of ZdsQTE.
                GameObject.Find("ZdsQTE").transform.GetChild(0).GetComponent<ZDSQTE>().Init();
                GameController.manager.storyUI.Hide();
                break;
            }

            // The fox is shrunk to 0.6 for this scene and set to 1.6 inside the Hide callback.
            case "O5_1":
            {
                Fox.instance.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                // The new track and the raise to volume 1 run from the callback, so they start
                // only after the fade to 0 over 0.5 s reports completion.
                SoundManager.instance.ChangeMusicVolume(0f, 0.5f, delegate
                {
                    SoundManager.instance.PlayMusic("Music/5 Background/fox", 0.0f);
                    SoundManager.instance.ChangeMusicVolume(1f, 0.5f, null);
                });
                Fox.instance.Show(GameObject.Find("FoxPosition").transform.position, 1f, -1f, null);
                await QA.dialogUI.AsyncShowDialog(500809);
                // Both the switch back to the chapter music and FinishEvent run inside the
                // delegate given to Hide. The event finishes when Hide invokes it, not at break.
                Fox.instance.Hide(delegate
                {
                    SoundManager.instance.ChangeMusicVolume(0f, 1f, delegate
                    {
                        SoundManager.instance.PlayMusic("Music/5 Background/The final chapter pursues silence", 0f);
                        SoundManager.instance.ChangeMusicVolume(0.7f, 1f, null);
                    });
                    Fox.instance.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                });
                break;
            }

            // All four sound calls are issued in the same frame: stop effects, a fade to 0 over
            // 1.5 s, the new track, then a change to 0.6 over 0.1 s.
            case "O6":
            {
                SoundManager.instance.StopAllEffect();
                SoundManager.instance.ChangeMusicVolume(0f, 1.5f, null);
                SoundManager.instance.PlayMusic("Music/5 Background/The final chapter pursues silence12");
                SoundManager.instance.ChangeMusicVolume(0.6f, 0.1f, null);
                await GameController.manager.sceneLoadingUI.AsyncHide();
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // The lie tip shows two localized texts looked up by key and is awaited before the
            // loading screen hides.
            case "O7":
            {
                await GameController.manager.lieTipUI.AsyncShow(I18NManager.instance.GetText("100004_common_250"), I18NManager.instance.GetText("100005_common_19"));
                await GameController.manager.sceneLoadingUI.AsyncHide();
                SoundManager.instance.StopAllEffect();
                // The chapter track is played as a looping effect rather than through PlayMusic,
                // after StopAllEffect clears the others.
                SoundManager.instance.PlayEffect("Music/5 Background/The final chapter pursues silence", loop:true);
                SkeletonAnimation ZCYBack = Util.Find<SkeletonAnimation>("EventO79ZCYBack");
                // FoxSkeletonDataObj is looked up before any await. Its first two children are
                // hidden at the end, after the page is opened.
                GameObject FoxBodys = GameObject.Find("FoxSkeletonDataObj").transform.gameObject;
                D2FogsNoiseTexPE fog = CameraManager.instance.mainCamera.GetComponent<D2FogsNoiseTexPE>();
                // The player is hidden at once, the back-view skeleton fades in, and "yangtou"
                // plays once before a 3.5 s hold.
                await PlayerControl.instance.AsyncHide(0f);
                await Util.AsyncFadeInSkeleton(ZCYBack.gameObject, "");
                ZCYBack.SetAnimation("yangtou", false);
                await UniTask.Delay(TimeSpan.FromSeconds(3.5f));
                CameraManager.instance.cameraControl.enabled = false;
                // The camera controller is off, and the 4 s linear move to EventO79CameraPos2
                // finishes before dialog 500813.
                await mainCamera.transform.DOMove(GameObject.Find("EventO79CameraPos2").transform.position, 4f).SetEase(Ease.Linear);
                await QA.dialogUI.AsyncShowDialog(500813);
                // ShowPage is not awaited, so the fox bodies are hidden and the event finishes
                // while the page opens.
                QA.interfaceUIMan.ShowPage("ChapterFourFoxLie");
                GameObjectExtension.SetActiveFast(FoxBodys.transform.GetChild(0).gameObject, false);
                GameObjectExtension.SetActiveFast(FoxBodys.transform.GetChild(1).gameObject, false);
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // O7_1 and O7_2 differ only in their log text. Fog density tweens to 1.5 over 2 s
            // alongside a 2 s camera move, then a second 2 s tween toward 0.5 starts without being
            // awaited.
            case "O7_1":
            {
                SkeletonAnimation skeletonAnimation = Util.Find<SkeletonAnimation>("EventO79ZCYBack");

                D2FogsNoiseTexPE fog = CameraManager.instance.mainCamera.GetComponent<D2FogsNoiseTexPE>();

                Debug.LogError("狐狸纯恶");

                // DOTween.To uses this getter and setter pair to tween fog.Density from its
                // current value to 1.5.
                DOTween.To(() => fog.Density, x => fog.Density = x, 1.5f, 2f);

                await mainCamera.transform.DOMove(GameObject.Find("EventO79CameraPos1").transform.position, 2f).SetEase(Ease.Linear);

                DOTween.To(() => fog.Density, x => fog.Density = x, 0.5f, 2f);
                // Camera follow is restored before the skeleton fades out and the player
                // reappears.
                CameraManager.instance.cameraControl.enabled = true;

                await Util.AsyncFadeOutSkeleton(skeletonAnimation.gameObject, "");
                await PlayerControl.instance.AsyncShow(PlayerControl.instance.transform.position);
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // Same sequence as O7_1: fog up with the camera move, fog down, camera control back,
            // skeleton fade-out, player shown.
            case "O7_2":
            {
                SkeletonAnimation skeletonAnimation = Util.Find<SkeletonAnimation>("EventO79ZCYBack");

                D2FogsNoiseTexPE fog = CameraManager.instance.mainCamera.GetComponent<D2FogsNoiseTexPE>();

                Debug.LogError("狐狸纯善");

                DOTween.To(() => fog.Density, x => fog.Density = x, 1.5f, 2f);

                await mainCamera.transform.DOMove(GameObject.Find("EventO79CameraPos1").transform.position, 2f).SetEase(Ease.Linear);

                DOTween.To(() => fog.Density, x => fog.Density = x, 0.5f, 2f);

                CameraManager.instance.cameraControl.enabled = true;
                await Util.AsyncFadeOutSkeleton(skeletonAnimation.gameObject, "");
                await PlayerControl.instance.AsyncShow(PlayerControl.instance.transform.position);
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // Turns off the player model's shadow casting and disables running before the lie tip,
            // then hides the loading screen.
            case "O8":
            {
                PlayerControl.instance.playerAnimControl.playerModel.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
                PlayerControl.instance.enableRun = false;

                await GameController.manager.lieTipUI.AsyncShow(I18NManager.instance.GetText("100004_common_251"), I18NManager.instance.GetText("100005_common_20"));
                await GameController.manager.sceneLoadingUI.AsyncHide();
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // GetEnding(false, true) picks the shadow. On Success, the FoxShadow child is shown
            // and reparented under the player. Otherwise the player model casts its own shadow
            // during the lightning.
            case "O8_1":
            {
                if (QA.plotBranchMan.GetEnding(false, true) == KillType.Success)
                {
                    PlayerControl.instance.playerAnimControl.playerModel.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
                    GameObject Shadow = GameObject.Find("FoxShadow").transform.GetChild(0).transform.gameObject;

                    GameObjectExtension.SetActiveFast(Shadow, true);
                    // SetParent with one argument keeps world position, so the shadow stays where
                    // it is and then follows the player.
                    Shadow.transform.SetParent(PlayerControl.instance.gameObject.transform);
                    Debug.LogError("最后大门狐狸影子");
                }
                else
                {
                    Debug.LogError("最后大门朱朝阳影子");
                    PlayerControl.instance.playerAnimControl.playerModel.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.On;
                }

                Light light = GameObject.Find("Directional Light").GetComponent<Light>();

                // AsyncPlayEffect is not awaited, so each thunder sound plays during its flash.
                // There are three flashes, each rising to 2 in 0.01 s and falling in 0.1, 0.5 and
                // 1 s, for 1.63 s in total.
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/dalei2");
                await light.DOIntensity(2f, 0.01f);
                await light.DOIntensity(0f, 0.1f);
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/dalei3");
                await light.DOIntensity(2f, 0.01f);
                await light.DOIntensity(0f, 0.5f);
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/dalei3");
                await light.DOIntensity(2f, 0.01f);
                await light.DOIntensity(0f, 1f);

                // Shadow casting is switched off after the flashes whichever branch ran, and
                // storyUI is hidden.
                PlayerControl.instance.playerAnimControl.playerModel.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
                GameController.manager.storyUI.Hide();
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // The loading screen is dropped at once and input locked as in O0. The ZDSRage
            // skeleton is looked up before any delay.
            case "O9":
            {
                GameController.manager.sceneLoadingUI.Hide();

                SkeletonAnimation ZDSRage = Util.Find<SkeletonAnimation>("EventO5ZDSRage");

                if (GameUI.instance.layer != null)
                {
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
                    GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, false);
                    GameUI.instance.layer.SetHandleEnableState(InputControlType.Start, false);
                }
                GameController.manager.storyUI.Show();
                SoundManager.instance.PlayEffect("Music/ChapterFour/408/Marina waves");
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                await QA.dialogUI.AsyncShowDialog(500672);
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0, null);
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                // The fade-in to "idle-Wig" over 1 s is not awaited. The walk starts 0.5 s later,
                // while the fade is still running.
                Util.FadeInSkeleton(ZDSRage.gameObject, "idle-Wig", 1f, null);
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

                ZDSRage.SetAnimation("walk", true);
                await ZDSRage.transform.DOMove(GameObject.Find("EventO5MovePos0").transform.position, 3f).SetEase(Ease.Linear);

                ZDSRage.SetAnimation("idle-Wig", true);
                await QA.dialogUI.AsyncShowDialog(500673);
                // A white loading screen over 0.1 s, an awaited sound and the awaited duel page
                // follow in strict order, and storyUI hides afterwards.
                await GameController.manager.sceneLoadingUI.AsyncShow(Color.white, 0.1f);
                await SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/406/Hands down");
                await QA.interfaceUIMan.AsyncShowPage("ChapterFourDuel");
                GameController.manager.storyUI.Hide();
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // Switches to the ship ambience, fades in ZDSBack, runs four dialogs around a 3 s walk
            // to Pos, then opens ChapterFourKillZDS behind the loading screen and hides it.
            case "O10":
            {
                SoundManager.instance.StopAllEffect();
                SoundManager.instance.ChangeMusicVolume(0f, 1f, null);
                SoundManager.instance.PlayMusic("Music/4 ChapterFinal/Final chapter Ship ambient sound");
                SkeletonAnimation ZDSBack = Util.Find<SkeletonAnimation>("EventO8ZDSNormal");

                PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f, 0, null);
                await Util.AsyncFadeInSkeleton(ZDSBack.gameObject, "");
                ZDSBack.SetAnimation("idle-Wig", true);
                SoundManager.instance.ChangeMusicVolume(1f, 1f, null);
                GameController.manager.sceneLoadingUI.Hide();

                await QA.dialogUI.AsyncShowDialog(500683);
                await QA.dialogUI.AsyncShowDialog(500684);
                ZDSBack.SetAnimation("walk", true);
                await ZDSBack.transform.DOMove(GameObject.Find("Pos").transform.position, 3f).SetEase(Ease.Linear);
                ZDSBack.SetAnimation("idle-Wig", true);
                await QA.dialogUI.AsyncShowDialog(500685);
                await QA.dialogUI.AsyncShowDialog(500686);
                await GameController.manager.sceneLoadingUI.AsyncShow();
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                QA.interfaceUIMan.ShowPage("ChapterFourKillZDS");
                await GameController.manager.sceneLoadingUI.AsyncHide();
                break;
            }

            // The "sos" effect is not awaited but "daoluodizds" is, so the two overlap and the
            // loading screen hides only when the second ends.
            case "O10_1":
            {
                await GameController.manager.sceneLoadingUI.AsyncShow();
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/sos");
                await SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/daoluodizds");
                await GameController.manager.sceneLoadingUI.AsyncHide();
                await QA.dialogUI.AsyncShowDialog(500690);
                GameController.manager.steamAchi.UnlockAchievements("Another Sunrise, Another Day");
                await GameController.manager.sceneLoadingUI.AsyncShow();
                // isKill is set to 1 on plotBranchMan.info and on the mid-message copy, and only
                // after both writes is the ending page name built.
                QA.plotBranchMan.info.isKill = 1;
                plotBranchInfoMidMsgInfo = (PlotBranchInfoMidMsgInfo)GameController.manager.midMsgInfoDict["plotBranch"];
                plotBranchInfoMidMsgInfo.plotBranchInfo.isKill = 1;
                // The page name is "ChapterEnd" followed by the integer value of GetEnding(true,
                // true). An enum whose underlying value is 2 gives "ChapterEnd2".
                string pathTa1 = "ChapterEnd" + (int)QA.plotBranchMan.GetEnding(true, true);
                GameController.manager.interfaceUIManager.ShowPage(pathTa1);
                GameController.manager.steamAchi.UnlockAchievements("Another Sunrise, Another Day");
                await GameController.manager.sceneLoadingUI.AsyncHide();
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // Same opening sounds as O10_1, then the ZDS skeleton fades in and plays a cut-short
            // attack before isKill is set to 2.
            case "O10_2":
            {
                await GameController.manager.sceneLoadingUI.AsyncShow();
                SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/sos");
                await SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/daoluodizds");
                await GameController.manager.sceneLoadingUI.AsyncHide();
                SkeletonAnimation eventO8ZDSNormal = Util.Find<SkeletonAnimation>("EventO8ZDSNormal");
                await Util.AsyncFadeInSkeleton(eventO8ZDSNormal.gameObject, "");
                // A timeScale of 0.1 slows the skeleton to a tenth of normal speed during dialogs
                // 500693 and 500694.
                eventO8ZDSNormal.timeScale = 0.1f;
                await QA.dialogUI.AsyncShowDialog(500693);
                await QA.dialogUI.AsyncShowDialog(500694);
                eventO8ZDSNormal.SetAnimation("attack", false);
                eventO8ZDSNormal.timeScale = 0.5f;
                // GetCurrent(0) reads the track entry just set by SetAnimation. Limiting playback
                // to 0 to 0.2 s of the attack at timeScale 0.5 makes that span last 0.4 s of real
                // time.
                eventO8ZDSNormal.AnimationState.GetCurrent(0).AnimationStart = 0f;
                eventO8ZDSNormal.AnimationState.GetCurrent(0).AnimationEnd = 0.2f;
                await UniTask.Delay(TimeSpan.FromSeconds(0.05f));
                await QA.dialogUI.AsyncShowDialog(500695);
                PlayerControl.instance.isAnimPlaying = true;
                PlayerControl.instance.SetAnimation("shock", false);
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                await GameController.manager.sceneLoadingUI.AsyncShow();
                PlayerControl.instance.isAnimPlaying = false;
                await SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/kxiqhn1");
                GameController.manager.steamAchi.UnlockAchievements("Another Sunrise, Another Day");
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                QA.plotBranchMan.info.isKill = 2;
                plotBranchInfoMidMsgInfo = (PlotBranchInfoMidMsgInfo)GameController.manager.midMsgInfoDict["plotBranch"];
                plotBranchInfoMidMsgInfo.plotBranchInfo.isKill = 2;
                string pathTa2 = "ChapterEnd" + (int)QA.plotBranchMan.GetEnding(true, true);
                GameController.manager.interfaceUIManager.ShowPage(pathTa2);
                // The music fade to 0 over 1 s is started while the ending page is up and is not
                // awaited.
                SoundManager.instance.ChangeMusicVolume(0f, 1f, null);
                await GameController.manager.sceneLoadingUI.AsyncHide();
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // Unlocks "Deep Grudges" first, awaits "sos" alone, then follows the O10_2 attack
            // pattern with dialogs 500697 to 500699 and isKill 3.
            case "O10_3":
            {
                await GameController.manager.sceneLoadingUI.AsyncShow();
                GameController.manager.steamAchi.UnlockAchievements("Deep Grudges");
                await SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/sos");
                await GameController.manager.sceneLoadingUI.AsyncHide();
                SkeletonAnimation eventO8ZDSNormal = Util.Find<SkeletonAnimation>("EventO8ZDSNormal");
                await Util.AsyncFadeInSkeleton(eventO8ZDSNormal.gameObject, "");
                eventO8ZDSNormal.timeScale = 0.1f;
                await QA.dialogUI.AsyncShowDialog(500697);
                // Here the shock animation starts between dialogs 500697 and 500698, before the
                // attack, and is cleared after the loading screen shows.
                PlayerControl.instance.isAnimPlaying = true;
                PlayerControl.instance.SetAnimation("shock", false);
                await QA.dialogUI.AsyncShowDialog(500698);
                eventO8ZDSNormal.SetAnimation("attack", false);
                eventO8ZDSNormal.timeScale = 0.5f;
                eventO8ZDSNormal.AnimationState.GetCurrent(0).AnimationStart = 0f;
                eventO8ZDSNormal.AnimationState.GetCurrent(0).AnimationEnd = 0.2f;
                await QA.dialogUI.AsyncShowDialog(500699);
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                await GameController.manager.sceneLoadingUI.AsyncShow();
                PlayerControl.instance.isAnimPlaying = false;
                await SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/kxiqhn1");
                GameController.manager.steamAchi.UnlockAchievements("Another Sunrise, Another Day");
                await UniTask.Delay(TimeSpan.FromSeconds(1f));
                QA.plotBranchMan.info.isKill = 3;
                plotBranchInfoMidMsgInfo = (PlotBranchInfoMidMsgInfo)GameController.manager.midMsgInfoDict["plotBranch"];
                plotBranchInfoMidMsgInfo.plotBranchInfo.isKill = 3;
                string pathTa3 = "ChapterEnd" + (int)QA.plotBranchMan.GetEnding(true, true);
                GameController.manager.interfaceUIManager.ShowPage(pathTa3);
                await GameController.manager.sceneLoadingUI.AsyncHide();
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }

            // Plays the fox track once as an effect, unlocks "Welcome back again" and hides the
            // loading screen before finishing.
            case "O11":
            {
                SoundManager.instance.StopAllEffect();
                SoundManager.instance.PlayEffect("Music/5 Background/fox", loop: false);
                GameController.manager.steamAchi.UnlockAchievements("Welcome back again");
                await GameController.manager.sceneLoadingUI.AsyncHide();
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            }
        }
    }

    /// <summary>
    /// Holds the YL and ZDS skeletons for the Fail branch. Both fields are filled by Util.Find
    /// right after construction and read by that branch's delegate.
    /// </summary>
    private class O4_0Controller
    {
        public SkeletonAnimation eventO4YLNormal;

        public SkeletonAnimation eventO4ZDSNormal;
    }

    /// <summary>
    /// Holds the same two skeleton references for the Commonly branch.
    /// </summary>
    private class O4_1Controller
    {
        public SkeletonAnimation eventO4YLNormal;
        public SkeletonAnimation eventO4ZDSNormal;
    }

    /// <summary>
    /// Holds the same two skeleton references for the Success branch.
    /// </summary>
    private class O4_2Controller
    {
        public SkeletonAnimation eventO4YLNormal;
        public SkeletonAnimation eventO4ZDSNormal;
    }
}
