/*
 * Plays scripted cutscene and story sequences, one per event id, by overriding HandleEvent from
 * EventTriggerBaseDetailController. Each case first looks up the scene objects, marker positions
 * and Spine skeletons it needs. It then starts a local async function that chains dialogs, walks,
 * fades, camera moves and scene loads in a fixed order. HandleEvent returns as soon as that
 * function is started, so a sequence signals its end only by calling
 * QA.eventTriggerCtrl.FinishEvent with the same id. Several cases depend on state left by earlier
 * ones: K4 picks up the skeletons K3 placed and registered, K5 re-enables the agents and camera
 * control that K4 turned off, and K7 and K10 reuse the skeletons K6 registered.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Spine;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.AI;

public class EventTriggerDetailController_100004_200015 : EventTriggerBaseDetailController
{
    /// <summary>
    /// Takes an event id and dispatches on it. An id with no case below runs only the base handler
    /// and gets no FinishEvent call from this method.
    /// </summary>
    public override void HandleEvent( string eventId )
    {
        // The base handler always runs first, before any case-specific setup or lookups.
        base.HandleEvent( eventId );
        switch (eventId)
        {
            // Stops every sound effect, drops the registered looping effects and hides the loading
            // screen, then finishes at once with no awaited steps.
            case "K99":
                SoundManager.instance.StopAllEffect();
                SoundManager.instance.UnRegisterAllLoopEffect();
                GameController.manager.sceneLoadingUI.Hide(null, -1, 0);
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            case "K98":
                K98();
                // Declared async void, so nothing can await it. The caller has already returned,
                // and the event ends only when FinishEvent runs after the fox has faded out again.
                async void K98()
                {
                    // Both frontage models are registered as hidden before the fox appears, so
                    // envInfo holds that state for the whole time the dialog below stays open.
                    GameController.manager.envInfo.RegisterModelState("EventJ5YLFrontage", false);
                    GameController.manager.envInfo.RegisterModelState("EventJ5PPFrontage", false);
                    await ChapterThreeFox.instance.AsyncOrdinaryFadeInFox();
                    await QA.dialogUI.AsyncShowDialog(500737);
                    await ChapterThreeFox.instance.AsyncOrdinaryFadeOutFox();
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }
                break;
            case "K0":
                // Hides the loading screen with the same arguments as K99 and finishes
                // immediately, with nothing awaited.
                GameController.manager.sceneLoadingUI.Hide(null, -1, 0);
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            case "K1":
                // The skeleton is found once, synchronously, when the event fires. The local
                // function keeps using that captured reference after every await.
                Spine.Unity.SkeletonAnimation zcyK1Back = Util.Find<Spine.Unity.SkeletonAnimation>("EventK1ZcyBack");
                K1();
                // Not awaited: HandleEvent returns while the sequence runs, and the event
                // completes only through the FinishEvent call at its end.
                async UniTask K1()
                {

                    GameController.manager.storyUI.Show();
                    await QA.dialogUI.AsyncShowDialog(500738);
                    // The player walks onto the skeleton's position and is hidden, and the
                    // skeleton then fades in at that spot. The visible player is swapped for a
                    // posed Spine copy in the same place.
                    await PlayerControl.instance.AsyncMoveToPos(zcyK1Back.transform.position);
                    await PlayerControl.instance.AsyncHide(0.2f);
                    await Util.AsyncFadeInSkeleton(zcyK1Back.gameObject, "");
                    zcyK1Back.SetAnimation("idle", true);
                    await QA.dialogUI.AsyncShowDialog(500464);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.38));
                    // The fox effect stays on only for the next dialog. It is removed right after,
                    // before the background music changes.
                    await GameController.manager.cameraEffect.AsyncPlayFoxEffect(1.2f);
                    await QA.dialogUI.AsyncShowDialog(500847);
                    GameController.manager.cameraEffect.RemoveFoxEffect();
                    SoundManager.instance.PlayMusic("Music/5 Background/3tansuo");
                    await QA.dialogUI.AsyncShowDialog(500848);
                    // The task id is added and the event finished only after this awaited page
                    // call completes.
                    await QA.interfaceUIMan.AsyncShowPage("ChapterThreeThreatingLetter");
                    GameController.manager.storyUI.Hide();
                    QA.taskMan.AddTaskId(300402);
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }
                break;
            case "K2":
                // These lookups and the marker positions below all run at once, before any await.
                // Every named object must exist when K2 fires.
                Spine.Unity.SkeletonAnimation ppK1Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK0PPIdle");
                Spine.Unity.SkeletonAnimation ylK1Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK0YLIdle");
                Spine.Unity.SkeletonAnimation zcyK2Back = Util.Find<Spine.Unity.SkeletonAnimation>("EventK1ZcyBack");
                NavMeshAgent ppNavMesh = ppK1Skeleton.gameObject.GetComponent<NavMeshAgent>();
                NavMeshAgent ylNavMesh = ylK1Skeleton.gameObject.GetComponent<NavMeshAgent>();

                // GameObject.Find returns null for a name that is not present, so the .transform
                // access would throw before the sequence starts.
                Vector3 entrancePos = GameObject.Find("EventK2EntrancePos").transform.position;
                Vector3 entrancePos1 = GameObject.Find("EventK2EntrancePos1").transform.position;
                Vector3 entrancePos2 = GameObject.Find("EventK2EntrancePos2").transform.position;
                Vector3 entrancePos3 = GameObject.Find("EventK2EntrancePos3").transform.position;

                // The absolute x scale is stored so the skeleton can later be mirrored to a fixed
                // facing whatever its current sign. For example, an x scale of -0.8 gives 0.8, and
                // the arrival callback then sets (-0.8, 0.8, 0.8).
                float ylScale = Mathf.Abs(ylNavMesh.transform.localScale.x); 
                K2();
                async UniTask K2()
                {
                    GameController.manager.storyUI.Show();
                    // Shrinks the player's agent radius for the walk so it can pass close to the
                    // companion agents. It is set back to 0.5 after the camera move.
                    PlayerControl.instance.navMeshAgent.radius = 0.01f;
                    await QA.dialogUI.AsyncShowDialog(500465);
                    // The posed back-view skeleton fades out and the player is shown at its
                    // position. This reverses the swap made in K1.
                    await Util.AsyncFadeOutSkeleton(zcyK2Back.gameObject, "", 0f);
                    PlayerControl.instance.Show(zcyK2Back.transform.position, 1);
                    // Hides the first child of each of the two scene objects and records both
                    // models as hidden through envInfo.
                    GameObject.Find("ChuanC_cc_PP").transform.GetChild(0).gameObject.SetActiveFast(false);
                    GameObject.Find("ChuanC_cc_YL").transform.GetChild(0).gameObject.SetActiveFast(false);
                    GameController.manager.envInfo.RegisterModelState("ChuanC_cc_PP", false);
                    GameController.manager.envInfo.RegisterModelState("ChuanC_cc_YL", false);
                    // The first fade is not awaited, so both companions fade in together. Only the
                    // second fade is waited on before they start walking.
                    Util.FadeInSkeleton(ppK1Skeleton.gameObject, "idle", 0f);
                    await Util.AsyncFadeInSkeleton(ylK1Skeleton.gameObject, "idle", 0f);
                    ppK1Skeleton.SetAnimation("walk", true);
                    ylK1Skeleton.SetAnimation("walk", true);
                    // Not awaited: this companion walks while the sequence continues. On arrival
                    // it switches to idle and is mirrored to negative x using the stored
                    // magnitude.
                    ylNavMesh.MoveToPos(entrancePos, 1, onArrivedStartFunction: () =>
                    {

                        ylK1Skeleton.SetAnimation("idle", true);
                        ylK1Skeleton.transform.localScale = new Vector3(-ylScale, ylScale, ylScale);
                        
                    });
                    // The player's walk speed is lowered for the escorted walk. It is raised to 11
                    // once the companions have stopped and the camera has moved.
                    GameController.manager.baseSetting.playerWalkSpeedHV = 5;
                    await Cysharp.Threading.Tasks.UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    // This move is also not awaited. The companion is set to idle as soon as the
                    // player reaches entrancePos2, whether or not it has arrived itself.
                    ppNavMesh.MoveToPos(entrancePos1, 1);
                    await PlayerControl.instance.AsyncMoveToPos(entrancePos2);
                    ppK1Skeleton.SetAnimation("idle", true);
                    // cameraControl is inherited. Disabling it keeps it from competing with the
                    // tween that moves mainCamera, and it is turned back on once the dialog ends.
                    cameraControl.enabled = false;
                    await mainCamera.transform.DOMove(GameObject.Find("EventK2CameraPos0").transform.position, 1f);
                    PlayerControl.instance.navMeshAgent.radius = 0.5f;
                    GameController.manager.baseSetting.playerWalkSpeedHV = 11;
                    await QA.dialogUI.AsyncShowDialog(500801);
                    cameraControl.enabled = true;
                    await PlayerControl.instance.AsyncMoveToPos(entrancePos3);
                    await QA.interfaceUIMan.AsyncShowPage("ChapterThreeYLBag");
                    // Both companions fade out without waiting, and the event finishes in the same
                    // step.
                    Util.FadeOutSkeleton(ylK1Skeleton.gameObject, "", 0f);
                    Util.FadeOutSkeleton(ppK1Skeleton.gameObject, "", 0f);

                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }     
                break;
            case "K3":
                Spine.Unity.SkeletonAnimation pupuK3Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK3PPSkeleton");
                Spine.Unity.SkeletonAnimation zdsK3Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK3ZdsSkeleton");
                Vector3 zcyK3MovePos = GameObject.Find("EventK3ZcyMovePos").transform.position;
                // A new NavMeshAgent is added at runtime each time K3 fires. K4 later checks for
                // this agent with TryGetComponent and reuses it if present.
                NavMeshAgent pupuNavMesh = pupuK3Skeleton.gameObject.AddComponent<NavMeshAgent>();
                pupuNavMesh.speed = 5.0f; // Set movement speed
                // With zero angular speed the agent never turns the flat Spine object, so facing
                // is left to scale flips. The very high acceleration below makes it reach full
                // speed at once.
                pupuNavMesh.angularSpeed = 0f; // Disable rotation
                pupuNavMesh.acceleration = 9999f; // High acceleration for instant speed
                pupuNavMesh.radius = 0.3f; // Small radius for maneuverability
                pupuNavMesh.baseOffset = 0f; 
                pupuNavMesh.height = 20f;
                Vector3 pupuK3MovePos = GameObject.Find("EventK3PPMovePos").transform.position;
                Vector3 pupuK3IdlePos = GameObject.Find("EventK3PPIdlePos").transform.position;

                K3();
                async UniTask K3()
                {
                    // Both skeletons are activated only when the sequence starts, then PP begins
                    // in idle before the player walks over.
                    pupuK3Skeleton.gameObject.SetActive(true);
                    zdsK3Skeleton.gameObject.SetActive(true);
                    pupuK3Skeleton.SetAnimation("idle", true);
                    GameController.manager.storyUI.Show();
                    await Cysharp.Threading.Tasks.UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    await PlayerControl.instance.AsyncMoveToPos(zcyK3MovePos);
                    await QA.dialogUI.AsyncShowDialog(500467);
                    pupuK3Skeleton.SetAnimation("walk", true);
                    // Awaited, so the snap to pupuK3IdlePos happens only after the walk target is
                    // reached. The agent is then disabled so it no longer drives the transform
                    // that was just set.
                    await pupuNavMesh.AsyncMoveToPos(pupuK3MovePos, -1);
                    pupuK3Skeleton.transform.position = pupuK3IdlePos;
                    pupuK3Skeleton.SetAnimation("Fade-back", true);
                    pupuNavMesh.enabled = false;

                    // The two skeletons' names, positions and looping animations are registered
                    // with envInfo. K4 unregisters these same names at its start.
                    GameController.manager.envInfo.RegisterSkeleton("EventK3PPSkeleton",pupuK3IdlePos, "Fade-back", true);
                    GameController.manager.envInfo.RegisterSkeleton("EventK3ZdsSkeleton", zdsK3Skeleton.transform.position, "zhengli", true);
                    GameController.manager.storyUI.Hide();
                    QA.eventTriggerCtrl.FinishEvent(eventId);

                }

                break;
                
            case "K4":
                // K4 reads its marker positions and skeletons up front. A missing marker makes
                // GameObject.Find return null, and the .transform access throws before the
                // sequence begins.
                Vector3 zcyK4MovePos = GameObject.Find("EventK4ZcyMovePos").transform.position;

                Vector3 zdsK4BeishenMovePos = GameObject.Find("EventK4ZdsBeishenMovePos").transform.position;
                Vector3 zdsK4IdlePos = GameObject.Find("EventK4ZdsIdlePos").transform.position;
                Vector3 zdsK4MovePos = GameObject.Find("EventK4ZdsMovePos").transform.position;
                Vector3 zdsK4DoorPos = GameObject.Find("EventK4ZdsDoorPos").transform.position;
                Vector3 zdsK4MovePos2 = GameObject.Find("EventK4ZdsMovePos2").transform.position;
                Vector3 zdsK4MovePos3 = GameObject.Find("EventK4ZdsMovePos3").transform.position;
                Vector3 zdsK4MovePos4 = GameObject.Find("EventK4ZdsMovePos4").transform.position;

                Vector3 ylK4MovePos = GameObject.Find("EventK4YLMovePos").transform.position;
                Vector3 ylK4IdlePos = GameObject.Find("EventK4YLIdlePos").transform.position;
                Vector3 pupuK4IdlePos = GameObject.Find("EventK4PPIdlePos").transform.position;
                Vector3 pupuK4DoorPos = GameObject.Find("EventK4PPDoorPos").transform.position;

                Vector3 cameraK4MovePos = GameObject.Find("EventK4CameraMovePos").transform.position;
                Vector3 cameraK4MovePos1 = GameObject.Find("EventK4CameraMovePos1").transform.position;
                Vector3 cameraK4FrontDeskPos = GameObject.Find("EventK4CameraDoorPos").transform.position;
                Vector3 cameraK4NormalPos = GameObject.Find("EventK4CameraNormalPos").transform.position;
                Vector3 cameraK4DoorMovePos = GameObject.Find("EventK4CameraDoorMovePos").transform.position;

                Spine.Unity.SkeletonAnimation zcyK4TurnAround = Util.Find<Spine.Unity.SkeletonAnimation>("EventK4ZcyTurnAround");
                // This is the same PP skeleton that K3 moved and registered.
                Spine.Unity.SkeletonAnimation pupuK4Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK3PPSkeleton");
                // Left null here and assigned inside K4 once it is known whether the agent from K3
                // still exists.
                NavMeshAgent pupuK4NavMesh = null;

                Spine.Unity.SkeletonAnimation zdsK4IdleSkeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK4ZdsIdleSkeleton");
                Spine.Unity.SkeletonAnimation zdsK4Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK3ZdsSkeleton");
                // The agent lives on the idle skeleton, not on the EventK3ZdsSkeleton copy, which
                // is only hidden during the sequence.
                NavMeshAgent zdsK4NavMesh = zdsK4IdleSkeleton.gameObject.GetComponent<NavMeshAgent>();

                Spine.Unity.SkeletonAnimation ylK4Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK4YLSkeleton");
                NavMeshAgent ylK4NavMesh = ylK4Skeleton.gameObject.GetComponent<NavMeshAgent>();

                // Magnitudes are stored before any flips, so later mirroring sets a fixed facing.
                // For example, -0.7 is stored as 0.7 and mirrored to -0.7.
                float zdsK4Scale = Mathf.Abs(zdsK4IdleSkeleton.transform.localScale.x);
                float ylK4Scale = Mathf.Abs(ylK4Skeleton.transform.localScale.x);

                GameObject mobileOfEventK4ZdsIdleSkeleton = zdsK4IdleSkeleton.transform.GetChild(0).gameObject; 
                          

                K4();
                async UniTask K4()
                {
                    // Unregisters the two K3 skeletons first, so envInfo no longer records them
                    // while this sequence moves, hides and reposes them.
                    GameController.manager.envInfo.UnRegisterSkeleton("EventK3PPSkeleton");
                    GameController.manager.envInfo.UnRegisterSkeleton("EventK3ZdsSkeleton");
                    GameController.manager.storyUI.Show();
                    // The player walks to the marker and is hidden, and a turning-around skeleton
                    // takes the player's place.
                    await PlayerControl.instance.AsyncMoveToPos(zcyK4MovePos, true);
                    await PlayerControl.instance.AsyncHide(0.2f);
                    zcyK4TurnAround.gameObject.SetActiveFast(true);
                    zcyK4TurnAround.SetAnimation("ZCYopendoorNO2", false);
                    // timeScale 0 freezes the non-looping animation on its first pose until the
                    // sequence resumes it later.
                    zcyK4TurnAround.timeScale = 0;
                    await UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    cameraControl.enabled = false;
                    // The field-of-view tween to 15 and the camera move share the 4.5 s duration
                    // and linear ease, so zoom and pan end together. Only the move is awaited.
                    DOTween.To(()=>mainCamera.fieldOfView, x => mainCamera.fieldOfView = x, 15, 4.5f).SetEase(Ease.Linear);
                    await mainCamera.transform.DOMove(cameraK4MovePos, 4.5f).SetEase(Ease.Linear);

                    // Reuses the agent left by K3 and re-enables it when present, otherwise adds a
                    // new one. K3 disabled that agent, so the enable is needed before any move.
                    pupuK4Skeleton.gameObject.TryGetComponent<NavMeshAgent>(out var ppNavMesh);
                    {
                        if(ppNavMesh == null)
                        {
                            pupuK4NavMesh = pupuK4Skeleton.gameObject.AddComponent<NavMeshAgent>();
                        }
                        else
                        {
                            pupuK4NavMesh = ppNavMesh;
                            pupuK4NavMesh.enabled = true;
                        }
                        // The agent settings are applied two frames later and match K3's except
                        // for speed 7 instead of 5. Several awaited dialogs pass before the first
                        // move that uses them.
                        Util.DelayExecuteWithFrame(2,()=>
                        {
                            pupuK4NavMesh.speed = 7f; // Set movement speed
                            pupuK4NavMesh.angularSpeed = 0f; // Disable rotation
                            pupuK4NavMesh.acceleration = 9999f; // High acceleration for instant speed
                            pupuK4NavMesh.radius = 0.3f; // Small radius for maneuverability
                            pupuK4NavMesh.baseOffset = 0f;
                            pupuK4NavMesh.height = 20f;
                        });
                    }

                    await QA.dialogUI.AsyncShowDialog(500468);
                    await QA.dialogUI.AsyncShowDialog(500469);
                    // Negative x mirrors the idle skeleton using the magnitude saved before the
                    // sequence, whatever the old sign was.
                    zdsK4IdleSkeleton.transform.localScale = new Vector3(-zdsK4Scale, zdsK4Scale, zdsK4Scale);
                    // Zooms back to 30 over 4.5 s while the awaited move takes only 2 s, so the
                    // zoom keeps running after the camera stops.
                    DOTween.To(() => mainCamera.fieldOfView, x => mainCamera.fieldOfView = x, 30, 4.5f).SetEase(Ease.Linear);
                    await mainCamera.transform.DOMove(cameraK4MovePos1, 2f).SetEase(Ease.Linear);
                    // The registered K3 copy is hidden and the idle skeleton fades in in its
                    // place, so the swap reads as one character.
                    zdsK4Skeleton.gameObject.SetActiveFast(false);
                    await Util.AsyncFadeInSkeleton(zdsK4IdleSkeleton.gameObject, "idle", 0.2f);
                    zdsK4IdleSkeleton.SetAnimation("walk", true);
                    // This short 0.8 s step uses a plain transform tween rather than the agent.
                    // The skeleton is set back to idle once the tween completes.
                    await zdsK4IdleSkeleton.transform.DOMove(GameObject.Find("EventK4ZDSBookPos").transform.position,0.8f);
                    zdsK4IdleSkeleton.SetAnimation("idle", true);
                    await Cysharp.Threading.Tasks.UniTask.Delay(TimeSpan.FromSeconds(0.3));
                    await QA.dialogUI.AsyncShowDialog(500749);
                    // Switches to the next turning animation and lets it play for 2.5 s before
                    // freezing it again with a delayed callback.
                    zcyK4TurnAround.SetAnimation("ZCYopendoorNO3", false);
                    zcyK4TurnAround.timeScale = 1;
                    Util.DelayExecuteWithSecond(2.5f, () =>
                    {
                        zcyK4TurnAround.timeScale = 0;
                    });
                    await QA.dialogUI.AsyncShowDialog(500470);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.6));
                    zdsK4IdleSkeleton.SetAnimation("walk", true);
                    // Walks by agent and waits for arrival. The transform then jumps to
                    // zdsK4MovePos and the skeleton is hidden until the cut below.
                    await zdsK4NavMesh.AsyncMoveToPos(zdsK4BeishenMovePos, 1);
                    zdsK4NavMesh.enabled = true;
                    zdsK4IdleSkeleton.transform.position = zdsK4MovePos;
                    zdsK4IdleSkeleton.gameObject.SetActiveFast(false);
                    await Util.AsyncFadeOutSkeleton(zcyK4TurnAround.gameObject, "", 0.2f);
                    await PlayerControl.instance.AsyncShow(zcyK4MovePos, 1, 0.2f);
                    await QA.dialogUI.AsyncShowDialog(500471);
                    // The K3 skeleton is faded in instantly and runs to zdsK4MovePos with the
                    // agent set up above. Its arrival is awaited before the next dialog.
                    Util.FadeInSkeleton(pupuK4Skeleton.gameObject,"", 0f);
                    pupuK4Skeleton.SetAnimation("run", true);
                    await pupuK4NavMesh.AsyncMoveToPos(zdsK4MovePos, -1);
                    pupuK4Skeleton.SetAnimation("idle", true);
                    await QA.dialogUI.AsyncShowDialog(500472);
                    pupuK4Skeleton.SetAnimation("run", true);
                    // This second run is not awaited. A fixed 2.2 s wait decides when the loading
                    // screen covers the view, after which the agent is disabled and the skeleton
                    // is placed at pupuK4DoorPos directly.
                    pupuK4NavMesh.AsyncMoveToPos(zdsK4IdlePos, 1);
                    await UniTask.Delay(TimeSpan.FromSeconds(2.2));
                    // While the loading screen covers the view, the characters and the camera are
                    // teleported to the door markers so the cut is hidden.
                    await GameController.manager.sceneLoadingUI.AsyncShow(0.2f);
                    zdsK4IdleSkeleton.SetAnimation("walk", true);
                    pupuK4NavMesh.enabled = false;
                    pupuK4Skeleton.SetAnimation("idle", true);
                    zdsK4IdleSkeleton.gameObject.SetActiveFast(true);
                    zdsK4IdleSkeleton.transform.position = zdsK4DoorPos;
                    pupuK4Skeleton.transform.position = pupuK4DoorPos;
                    mainCamera.transform.position = cameraK4FrontDeskPos;
                    await Cysharp.Threading.Tasks.UniTask.Delay(TimeSpan.FromSeconds(0.3));
                     // Started without waiting, with an arrival callback that sets idle. The
                     // dialog callback below may stop the path first with ResetPath.
                     zdsK4NavMesh.MoveToPos(zdsK4MovePos2, 1, onArrivedStartFunction: () =>
                    {
                        zdsK4IdleSkeleton.SetAnimation("idle", true);
                    });
                    await GameController.manager.sceneLoadingUI.AsyncHide(0.2f);
                    // The rest of the sequence runs in this dialog's callback. The K4 function
                    // itself ends here, and FinishEvent is reached only from inside the callback.
                    QA.dialogUI.ShowDialog(500473, async () =>
                    {
                        await UniTask.Delay(TimeSpan.FromSeconds(1.0));
                        // ResetPath stops the current walk one second after the dialog closes,
                        // whether or not zdsK4MovePos2 was reached.
                        zdsK4NavMesh.ResetPath();
                        zdsK4IdleSkeleton.SetAnimation("idle", true);
                        zdsK4IdleSkeleton.transform.localScale = new Vector3(-zdsK4Scale, zdsK4Scale, zdsK4Scale);
                        await QA.dialogUI.AsyncShowDialog(500474);
                        Util.FadeInSkeleton(ylK4Skeleton.gameObject, "", 0.2f);
                        ylK4Skeleton.SetAnimation("walk", true);
                        // On arrival, the YL skeleton is teleported to the EventK4YLMovePos1
                        // marker, which is looked up only at that moment, and set to positive x.
                        ylK4NavMesh.MoveToPos(ylK4MovePos, -1, onArrivedStartFunction: () =>
                        {
                            ylK4NavMesh.gameObject.transform.position = GameObject.Find("EventK4YLMovePos1").transform.position;
                            ylK4NavMesh.gameObject.transform.localScale = new Vector3(ylK4Scale, ylK4Scale, ylK4Scale);
                            ylK4Skeleton.SetAnimation("idle", true);

                        });
                        zdsK4IdleSkeleton.SetAnimation("walk", true);
                        zdsK4NavMesh.MoveToPos(zdsK4MovePos3, 1);
                        await UniTask.Delay(TimeSpan.FromSeconds(1.3));
                        cameraControl.enabled = false;
                        // Slows the whole game to 0.3 speed while the flash sound plays and the
                        // white loading screen shows. Normal speed returns once that show
                        // completes.
                        Time.timeScale = 0.3f;
                        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Flashing memory");
                        await GameController.manager.sceneLoadingUI.AsyncShow(Color.white, -1f);
                        Time.timeScale = 1;
                        await QA.interfaceUIMan.AsyncShowPage("ChapterThreeBrushPast");
                        // A zero-length tween jumps the camera to cameraK4DoorMovePos.
                        // SetUpdate(true) makes DOTween run it on unscaled time, so Time.timeScale
                        // does not hold it back.
                        DOTween.To(() => mainCamera.transform.position,
                        x => mainCamera.transform.position = x,
                        cameraK4DoorMovePos,
                        0f)
                        .SetEase(Ease.Linear)
                        .SetUpdate(true);
                        zdsK4IdleSkeleton.SetAnimation("idle", true);
                        await Cysharp.Threading.Tasks.UniTask.Delay(TimeSpan.FromSeconds(0.3));
                        zdsK4IdleSkeleton.transform.localScale = new Vector3(-zdsK4Scale, zdsK4Scale, zdsK4Scale);
                        await Cysharp.Threading.Tasks.UniTask.Delay(TimeSpan.FromSeconds(0.7));
                        // Time.timeScale was already restored to 1 after the white flash, so this
                        // keeps normal speed for the final walks.
                        Time.timeScale = 1;
                        DOTween.To(() => mainCamera.fieldOfView, x => mainCamera.fieldOfView = x, 30, 3f).SetEase(Ease.Linear);
                        ylK4Skeleton.SetAnimation("walk", true);
                        ylK4NavMesh.MoveToPos(ylK4MovePos, -1);
                        zdsK4IdleSkeleton.SetAnimation("walk", true);
                        // Only this walk is awaited. The YL walk started just above runs alongside
                        // it.
                        await zdsK4NavMesh.AsyncMoveToPos(zdsK4MovePos4, 1);
                        zdsK4IdleSkeleton.SetAnimation("idle", true);
                        await Util.AsyncFadeOutSkeleton(zdsK4IdleSkeleton.gameObject, "", 0.2f); 
                        // Behind a loading screen, the companions are set to idle-long, mirrored
                        // and teleported, and the camera is returned to cameraK4MovePos.
                        await GameController.manager.sceneLoadingUI.AsyncShow(0.5f);
                        ylK4NavMesh.enabled = false;
                        pupuK4Skeleton.gameObject.SetActiveFast(true);
                        pupuK4Skeleton.SetAnimation("idle-long", true);
                        ylK4Skeleton.SetAnimation("idle-long", true);
                        pupuK4Skeleton.transform.localScale = new Vector3(-Mathf.Abs(pupuK4Skeleton.transform.localScale.x), pupuK4Skeleton.transform.localScale.y, pupuK4Skeleton.transform.localScale.y);
                        ylK4Skeleton.transform.localScale = new Vector3(-Mathf.Abs(ylK4Skeleton.transform.localScale.x), ylK4Skeleton.transform.localScale.y, ylK4Skeleton.transform.localScale.y);
                        pupuK4Skeleton.transform.position = pupuK4IdlePos;
                        ylK4Skeleton.transform.position = ylK4IdlePos;
                        mainCamera.transform.position = cameraK4MovePos;
                        // cameraControl is retargeted to the player but left disabled here. K5
                        // turns it back on.
                        cameraControl.ChangeTarget(PlayerControl.instance.gameObject, PlayerControl.instance.cameraTarget.gameObject, PlayerControl.instance.navMeshAgent);
                        await Cysharp.Threading.Tasks.UniTask.Delay(TimeSpan.FromSeconds(0.2));
                        await GameController.manager.sceneLoadingUI.AsyncHide(0.2f);
                        await QA.dialogUI.AsyncShowDialog(500475);
                        await QA.dialogUI.AsyncShowDialog(500750);
                        await Cysharp.Threading.Tasks.UniTask.Delay(TimeSpan.FromSeconds(0.5));
                        // The page opens without waiting, then the tool id is added and the event
                        // ends.
                        QA.interfaceUIMan.ShowPage("ChapterThreeMobile");
                        DataUtil.AddTool(1200087);
                        GameController.manager.storyUI.Hide();
                        QA.eventTriggerCtrl.FinishEvent(eventId);
                    });

                }
                break;
            case "K5":
                // K4 left both agents disabled, so they are re-enabled here before any move is
                // issued.
                Vector3 K5MovePos = GameObject.Find("EventK4ZdsIdlePos1").transform.position;
                Spine.Unity.SkeletonAnimation pupuK5Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK3PPSkeleton");
                Spine.Unity.SkeletonAnimation ylK5Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK4YLSkeleton");
                NavMeshAgent ylK5NavMesh = ylK5Skeleton.gameObject.GetComponent<NavMeshAgent>();
                NavMeshAgent pupuK5NavMesh = pupuK5Skeleton.gameObject.GetComponent<NavMeshAgent>();
                pupuK5NavMesh.enabled = true;
                ylK5NavMesh.enabled = true;

                K5();
                async UniTask K5()
                {
                    GameController.manager.storyUI.Show();
                    await QA.dialogUI.AsyncShowDialog(500476);
                    pupuK5Skeleton.SetAnimation("walk", true);
                    ylK5Skeleton.SetAnimation("walk", true);
                    // Both companions walk to the same marker. Only the PP move is awaited, so
                    // both are set to idle when that one arrives.
                    ylK5NavMesh.MoveToPos(K5MovePos, 1);
                    await pupuK5NavMesh.AsyncMoveToPos(K5MovePos, 1);
                    pupuK5Skeleton.SetAnimation("idle", true);
                    ylK5Skeleton.SetAnimation("idle", true);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    Util.FadeOutSkeleton(pupuK5Skeleton.gameObject, "",0.2f);
                    Util.FadeOutSkeleton(ylK5Skeleton.gameObject, "", 0.2f);
                    // Re-enables camera control, which K4 disabled and never turned back on.
                    cameraControl.enabled = true;
                    GameController.manager.storyUI.Hide();
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }
                break;
            case "K6":
                // Runs without awaits: activates, poses and records the two K6 skeletons, then
                // finishes in the same call.
                Spine.Unity.SkeletonAnimation pupuK6EventSkeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK6PPSkeleton");
                Spine.Unity.SkeletonAnimation ylK6EventSkeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK6YLSkeleton");
                float ylK6Scale = Mathf.Abs(ylK6EventSkeleton.transform.localScale.x);
                float pupuK6Scale = Mathf.Abs(pupuK6EventSkeleton.transform.localScale.x);
                pupuK6EventSkeleton.gameObject.SetActiveFast(true);
                ylK6EventSkeleton.gameObject.SetActiveFast(true);
                pupuK6EventSkeleton.SetAnimation("idle", true);
                ylK6EventSkeleton.SetAnimation("idle", true);
                // Mirrors YL using its stored magnitude; for example, 0.6 becomes -0.6.
                ylK6EventSkeleton.transform.localScale = new Vector3(-ylK6Scale, ylK6Scale, ylK6Scale);
                // Both are registered with "idle", though the lines below switch them to
                // "idle-long".
                GameController.manager.envInfo.RegisterSkeleton("EventK6PPSkeleton", pupuK6EventSkeleton.transform.position, "idle", true);
                GameController.manager.envInfo.RegisterSkeleton("EventK6YLSkeleton", ylK6EventSkeleton.transform.position, "idle", true);
                pupuK6EventSkeleton.SetAnimation("idle-long", true);
                ylK6EventSkeleton.SetAnimation("idle-long", true);
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            case "K7":
                // Uses the skeletons K6 registered, and unregisters them at the start of the
                // sequence.
                Spine.Unity.SkeletonAnimation pupuK7Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK6PPSkeleton");
                Spine.Unity.SkeletonAnimation ylK7Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK6YLSkeleton");
                NavMeshAgent pupuK7NavMesh = pupuK7Skeleton.gameObject.GetComponent<NavMeshAgent>();
                NavMeshAgent ylK7NavMesh = ylK7Skeleton.gameObject.GetComponent<NavMeshAgent>();
                Vector3 zcyK7MovePos = GameObject.Find("EventK7ZcyMovePos").transform.position;
                Vector3 ylK7MovePos = GameObject.Find("EventK7YLMovePos").transform.position;
                Vector3 cameraK7Pos = GameObject.Find("EventK7CameraPos").transform.position;
                float ylK7Scale = Mathf.Abs(ylK7Skeleton.transform.localScale.x);
                K7();
                async UniTask K7()
                {
                    GameController.manager.envInfo.UnRegisterSkeleton("EventK6PPSkeleton");
                    GameController.manager.envInfo.UnRegisterSkeleton("EventK6YLSkeleton");
                    GameController.manager.storyUI.Show();
                    await PlayerControl.instance.AsyncMoveToPos(zcyK7MovePos,true);
                    cameraControl.enabled = false;
                    // The camera tween is not awaited. The 0.38 s delays that follow total 1.14 s
                    // while the 3 s move continues.
                    mainCamera.transform.DOMove(cameraK7Pos, 3f);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.38));
                    pupuK7Skeleton.transform.localScale = new Vector3(ylK7Scale, ylK7Scale, ylK7Scale);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.38));
                    await UniTask.Delay(TimeSpan.FromSeconds(0.38));
                    await QA.dialogUI.AsyncShowDialog(500541);
                    ylK7Skeleton.transform.localScale = new Vector3(ylK7Scale, ylK7Scale, ylK7Scale);
                    await QA.dialogUI.AsyncShowDialog(500793);
                    ylK7Skeleton.SetAnimation("walk", true);
                    pupuK7Skeleton.SetAnimation("walk", true);
                    // YL fades out on arrival through its callback, while the PP walk is the one
                    // awaited. After PP arrives, both are set to idle and PP fades out.
                    ylK7NavMesh.MoveToPos(ylK7MovePos, -1, onArrivedStartFunction: () =>
                    {
                        Util.FadeOutSkeleton(ylK7Skeleton.gameObject, "", 0.2f);
                    });
                    await pupuK7NavMesh.AsyncMoveToPos(ylK7MovePos, -1);
                    ylK7Skeleton.SetAnimation("idle", true);
                    pupuK7Skeleton.SetAnimation("idle", true);
                    Util.FadeOutSkeleton(pupuK7Skeleton.gameObject, "", 0.2f);
                    
                    GameController.manager.storyUI.Hide();
                    cameraControl.enabled = true;
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }
                break;
            case "K9":
                Vector3 zcyK9MovePos = GameObject.Find("EventK9ZcyMovePos").transform.position;
                Vector3 zcyK9IdlePos = GameObject.Find("EventK9ZcyIdlePos").transform.position;
                Vector3 cameraK9Pos = GameObject.Find("EventK9CameraPos").transform.position;
                Spine.Unity.SkeletonAnimation pupuK9Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK9PPSkeleton");

                float pupuK9Scale = Mathf.Abs(pupuK9Skeleton.transform.localScale.x);

                K9();
                async UniTask K9()
                {
                    cameraControl.enabled = false;
                    GameController.manager.storyUI.Show();
                    // The camera is placed directly, not tweened, right after its control is
                    // disabled.
                    mainCamera.transform.position = cameraK9Pos;

                    pupuK9Skeleton.gameObject.SetActiveFast(true);
                    pupuK9Skeleton.SetAnimation("idle", true);
                    PlayerControl.instance.Show(zcyK9IdlePos,1);
                    pupuK9Skeleton.transform.localScale = new Vector3(-pupuK9Scale, pupuK9Scale, pupuK9Scale);

                    await UniTask.Delay(TimeSpan.FromSeconds(1));
                    await PlayerControl.instance.AsyncMoveToPos(zcyK9MovePos);
                    // The dialog callback shows the loading screen, and that callback loads scene
                    // "306", re-enables camera control, hides the story UI and finishes the event.
                    // The 1.6 s wait after it gates none of these steps.
                    QA.dialogUI.ShowDialog(500543, () =>
                    {
                        GameController.manager.sceneLoadingUI.Show(() =>
                        {
                            QA.sceneLoadMan.LoadScene("", "306");
                            cameraControl.enabled = true;
                            GameController.manager.storyUI.Hide();
                            QA.eventTriggerCtrl.FinishEvent(eventId);
                        }, -1f);
                    });
                    await UniTask.Delay(TimeSpan.FromSeconds(1.6));
                }
                break;
            case "K10":
                Spine.Unity.SkeletonAnimation pupuK10Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK6PPSkeleton");
                Spine.Unity.SkeletonAnimation ylK10Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK6YLSkeleton");
                Vector3 zcyK10Pos = GameObject.Find("EventK10ZcyPos").transform.position;
                Vector3 pupuK10Pos = GameObject.Find("EventK10PPPos").transform.position;
                Vector3 ylK10Pos = GameObject.Find("EventK10YLPos").transform.position;
                Vector3 cameraK10Pos = GameObject.Find("EventK10CameraPos").transform.position;
                // The marker's rotation is stored so it can be restored after the intro runs with
                // an identity camera rotation.
                Quaternion cameraK10Rotation = GameObject.Find("EventK10CameraPos").transform.rotation;
                float ylK10Scale = Mathf.Abs(ylK10Skeleton.transform.localScale.x);
                float pupuK10Scale = Mathf.Abs(pupuK10Skeleton.transform.localScale.x);
                K10();
                async UniTask K10()
                {
                    cameraControl.enabled = false;
                    // Takes the position from the marker but forces identity rotation. The stored
                    // marker rotation is applied as local rotation at the end.
                    mainCamera.transform.SetPositionAndRotation(cameraK10Pos,Quaternion.identity);
                    PlayerControl.instance.Hide();

                    pupuK10Skeleton.SetAnimation("idle", true);
                    pupuK10Skeleton.transform.localScale = new Vector3(-pupuK10Scale, pupuK10Scale, pupuK10Scale);
                    ylK10Skeleton.SetAnimation("idle", true);
                    ylK10Skeleton.transform.localScale = new Vector3(-ylK10Scale, ylK10Scale, ylK10Scale);
                    // The skeletons are posed, mirrored and placed while the player is hidden.
                    // They are activated and shown, with the player, only after a 0.5 s delay,
                    // just before the loading screen is hidden.
                    pupuK10Skeleton.transform.position = pupuK10Pos;
                    ylK10Skeleton.transform.position = ylK10Pos;

                    await UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    PlayerControl.instance.Show(zcyK10Pos,1);
                    pupuK10Skeleton.gameObject.SetActiveFast(true);
                    ylK10Skeleton.gameObject.SetActiveFast(true);
                    GameController.manager.storyUI.Show();
                    GameController.manager.sceneLoadingUI.Hide(null, -1, 0);
                    await UniTask.Delay(TimeSpan.FromSeconds(1.8));
                    //地图界面
                    QA.interfaceUIMan.ShowPage("ChapterThreeFloorMap");
                    cameraControl.enabled = true;
                    mainCamera.transform.localRotation = cameraK10Rotation;
                    GameController.manager.storyUI.Hide();
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }
                break;
            case "K14":
                GameController.manager.sceneLoadingUI.Hide(null, -1, 0);
                // The dialog and FinishEvent both run 1.2 s after the loading screen is hidden.
                // The dialog is not waited on, so the event finishes while it is still showing.
                Util.DelayExecuteWithSecond(1.2f, () =>
                {
                    QA.dialogUI.ShowDialog(500589, null);
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                });
                break;
            case "K15":
                Spine.Unity.SkeletonAnimation pupuK15Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK9PPSkeleton");
                Spine.Unity.SkeletonAnimation zjjK15Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK15ZjjSkeleton");
                // GetComponent on the SkeletonAnimation returns the agent on the same GameObject.
                NavMeshAgent pupuK15NavMesh = pupuK15Skeleton.GetComponent<NavMeshAgent>();
                NavMeshAgent zjjK15NavMesh = zjjK15Skeleton.GetComponent<NavMeshAgent>();
                Vector3 cameraK15MovePos = GameObject.Find("EventK15CameraMovePos").transform.position;
                Vector3 cameraK15MovePos2 = GameObject.Find("EventK15CameraMovePos2").transform.position;
                Vector3 cameraK15NormalPos = GameObject.Find("EventK15CameraNormalPos").transform.position;
                Vector3 zcyK15MovePos = GameObject.Find("EventK15ZcyMovePos").transform.position;
                
                Vector3 pupuK15Pos = GameObject.Find("EventK15PPPos").transform.position;

                K15();
                async UniTask K15()
                {
                    GameController.manager.storyUI.Show();
                    cameraControl.enabled = false;
                    pupuK15Skeleton.transform.position = pupuK15Pos;

                    pupuK15Skeleton.SetAnimation("idle", true);
                    zjjK15Skeleton.SetAnimation("idle", true);
                    pupuK15Skeleton.gameObject.SetActiveFast(true);
                    zjjK15Skeleton.gameObject.SetActiveFast(true);

                    mainCamera.transform.DOMove(cameraK15MovePos, 3f).SetEase(Ease.Linear);
                    await UniTask.Delay(TimeSpan.FromSeconds(2.2));
                    zjjK15Skeleton.SetAnimation("walk", true);
                    pupuK15Skeleton.SetAnimation("walk", true);
                    // Both characters walk toward the player's marker while the camera pans for
                    // 8.5 s. Neither move is awaited.
                    zjjK15NavMesh.MoveToPos(zcyK15MovePos, 1);
                    pupuK15NavMesh.MoveToPos(zcyK15MovePos, 1);
                    mainCamera.transform.DOMove(cameraK15MovePos2, 8.5f).SetEase(Ease.Linear);
                    await QA.dialogUI.AsyncShowDialog(500594);
                    await QA.dialogUI.AsyncShowDialog(500744);
                    // DOTween.KillAll stops every running tween, including the 8.5 s pan. The next
                    // move to cameraK15NormalPos starts from wherever the pan stopped.
                    DOTween.KillAll();
                    await mainCamera.transform.DOMove(cameraK15NormalPos, 3f).SetEase(Ease.Linear);
                    cameraControl.enabled = true;
                    // Both characters are teleported onto the marker whether or not they arrived,
                    // and hidden 0.5 s later.
                    pupuK15Skeleton.transform.position = zcyK15MovePos;
                    zjjK15Skeleton.transform.position = zcyK15MovePos;
                    Util.DelayExecuteWithSecond(0.5f, () =>
                    {
                        pupuK15Skeleton.gameObject.SetActiveFast(false);
                        zjjK15Skeleton.gameObject.SetActiveFast(false);
                    });
                    await QA.dialogUI.AsyncShowDialog(500595);
                    // The player's walk is not awaited. After a fixed 3.8 s and a loading screen,
                    // the player is teleported to the marker, so the end position is the same even
                    // if the walk was unfinished.
                    PlayerControl.instance.MoveToPos(zcyK15MovePos, true);
                    await UniTask.Delay(TimeSpan.FromSeconds(3.8));
                    await GameController.manager.sceneLoadingUI.AsyncShow(0.2f);
                    PlayerControl.instance.transform.position = zcyK15MovePos;
                    await GameController.manager.sceneLoadingUI.AsyncShow(0.5f);
                    await QA.dialogUI.AsyncShowDialog(500745);
                    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Zhu Jingjing Falls");
                    GameController.manager.storyUI.Show();
                    await UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    await GameController.manager.posterChangeSceneUI.AsyncShow();
                    await UniTask.Delay(TimeSpan.FromSeconds(0.6));
                    // FinishEvent runs before scene "207" is requested.
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                    QA.sceneLoadMan.LoadScene("", "207");
                    GameController.manager.storyUI.Hide();
                    UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    GameController.manager.posterChangeSceneUI.AsyncHide();
                }
                break;
            case "K16":
                Spine.Unity.SkeletonAnimation pupuK16Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK16PPIdle");
                Spine.Unity.SkeletonAnimation ylK16Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK16YLIdle");
                Vector3 ylK16MovePos = GameObject.Find("EventK16YLMovePos").transform.position;
                Transform Camera = GameObject.Find("EventK16Camera").transform;
                // Only YL's magnitude is stored, and it is used for both skeletons' scale.
                float ylK16Scale = Mathf.Abs(ylK16Skeleton.transform.localScale.x);

                K16();
                async UniTask K16()
                {
                    await UniTask.Delay(TimeSpan.FromSeconds(1));
                    cameraControl.enabled = false;
                    pupuK16Skeleton.gameObject.SetActiveFast(true);
                    ylK16Skeleton.gameObject.SetActiveFast(true);
                    pupuK16Skeleton.SetAnimation("idle", true);
                    ylK16Skeleton.SetAnimation("idle", true);
                    // PP gets positive x and YL negative, so the two face opposite ways.
                    pupuK16Skeleton.transform.localScale = new Vector3(ylK16Scale, ylK16Scale, ylK16Scale);
                    ylK16Skeleton.transform.localScale = new Vector3(-ylK16Scale, ylK16Scale, ylK16Scale);
                    GameController.manager.storyUI.Show();
                    await GameController.manager.sceneLoadingUI.AsyncHide(0.2f);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.5));
                    await QA.dialogUI.AsyncShowDialog(500591);
                    SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/pliacasoman1");
                    await UniTask.Delay(TimeSpan.FromSeconds(2));
                    await QA.dialogUI.AsyncShowDialog(500592);
                    // The rest of the event runs in the arrival callback, while the K16 function
                    // itself continues in parallel.
                    PlayerControl.instance.MoveToPos(ylK16MovePos,onArrivedStartFunction: async()=>
                    {
                        ylK16Skeleton.transform.localScale = new Vector3(-ylK16Scale, ylK16Scale, ylK16Scale);
                        await UniTask.Delay(TimeSpan.FromSeconds(0.8));
                        await QA.dialogUI.AsyncShowDialog(500747);
                        GameController.manager.storyUI.Hide();
                        QA.eventTriggerCtrl.FinishEvent(eventId);



                        // The dictionary value is cast directly. A missing "nextDay" key throws
                        // KeyNotFoundException, and a value of another type throws
                        // InvalidCastException.
                        NextDayMidMsgInfo nextDayInfo = (NextDayMidMsgInfo)GameController.manager.midMsgInfoDict["nextDay"];
                        // The shared info and envInfo are set to the same section id, 200016,
                        // before scene "301" is loaded.
                        nextDayInfo.changeSection = 200016;
                        GameController.manager.envInfo.curSection = nextDayInfo.changeSection;
                        SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 3/pliacasoman1");
                        GameController.manager.storyUI.Show();
                        await UniTask.Delay(TimeSpan.FromSeconds(0.5));
                        await GameController.manager.posterChangeSceneUI.AsyncShow();
                        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Crossing 2");
                        await UniTask.Delay(TimeSpan.FromSeconds(0.6));
                        // Awaited, so the story UI is hidden and the music changed only after
                        // WaitForLoadScene completes.
                        await QA.sceneLoadMan.WaitForLoadScene("301", "301");
                        GameController.manager.storyUI.Hide();
                        UniTask.Delay(TimeSpan.FromSeconds(0.5));
                        SoundManager.instance.PlayMusic("Music/5 Background/neixinshijiebgm", 0);
                        SoundManager.instance.ChangeMusicVolume(1, 2);
                        GameController.manager.posterChangeSceneUI.AsyncHide();
                        // Two model states are removed from envInfo after the scene change.
                        GameController.manager.envInfo.UnRegisterModelState("UnderworldTeacher");
                        GameController.manager.envInfo.UnRegisterModelState("NormalTeacher");
                    });
                    // This branch runs 1.2 s after the walk starts, whether or not the player has
                    // arrived. It shows dialog 500746 and sets YL to positive x, while the arrival
                    // callback sets it to negative x. Whichever runs later decides the final
                    // facing.
                    await UniTask.Delay(TimeSpan.FromSeconds(1.2));
                    QA.dialogUI.ShowDialog(500746, null);
                    ylK16Skeleton.transform.localScale = new Vector3(ylK16Scale, ylK16Scale, ylK16Scale);

                }
                break;
            case "K17":
                Spine.Unity.SkeletonAnimation zcyK17Skeleton = Util.Find<Spine.Unity.SkeletonAnimation>("EventK17ZcySkeleton");

                K17();
                async UniTask K17()
                {
                    await QA.dialogUI.AsyncShowDialog(500490);
                    await QA.interfaceUIMan.AsyncShowPage("ChapterThreePhoto");
                    await QA.dialogUI.AsyncShowDialog(500494);

                    // Same swap as in K1: the player walks to the skeleton and is hidden, and the
                    // skeleton fades in at that spot.
                    await PlayerControl.instance.AsyncMoveToPos(zcyK17Skeleton.transform.position);

                    await PlayerControl.instance.AsyncHide(0.2f);
                    await Util.AsyncFadeInSkeleton(zcyK17Skeleton.gameObject, "");
                    zcyK17Skeleton.SetAnimation("beishen", true);
                    await SoundManager.instance.AsyncPlayEffect("Music/3 ChapterThree/Section 2/lottery");
                    // Freezes the skeleton's animation 1 s after the awaited sound call returns,
                    // while the raffle page is being shown.
                    Util.DelayExecuteWithSecond(1f, () =>
                    {
                        zcyK17Skeleton.timeScale = 0f;
                    });
                    await QA.interfaceUIMan.AsyncShowPage("ChapterThreeRaffleTicket");
                    await QA.dialogUI.AsyncShowDialog(500500);
                    await Util.AsyncFadeOutSkeleton(zcyK17Skeleton.gameObject, "");
                    await PlayerControl.instance.AsyncShow(zcyK17Skeleton.transform.position, 1, 0.2f);
                    // No callback is passed, so the event finishes right after the backpack move
                    // is started.
                    Util.MoveToBackpack(PlayerControl.instance.transform, 1200097, true, null);
                    QA.eventTriggerCtrl.FinishEvent(eventId);

                }
                break;
            case "K18":
                // Looked up before the loading screen hides. Enabling it starts its animation, and
                // the scene switch comes 5 s later.
                Animator animator = GameObject.Find("ShaoNG_lt(gl)_tieTu6").GetComponent<Animator>();
                GameController.manager.sceneLoadingUI.Hide(null, -1f, 0f);
                PlayerControl.instance.Hide();
                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/chbfck");
                SoundManager.instance.PlayEffect("Music/5 Background/Dafengsheng");
                animator.enabled = true;
                K18();
                async void K18()
                {
                    await UniTask.Delay(TimeSpan.FromSeconds(5));
                    // FinishEvent runs after the load request for scene "308". Both sound effects
                    // started above are stopped only after that.
                    QA.sceneLoadMan.LoadScene("", "308");
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                    SoundManager.instance.StopEffect("Music/5 Background/Dafengsheng");
                    SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 1/chbfck");
                }
                break;
            case "K19":
                K19();
                async void K19()
                {
                    await QA.dialogUI.AsyncShowDialog(500748);
                    //UI下移到道具盒并消失
                    Util.MoveToBackpack(PlayerControl.instance.transform, 1200090, true, () =>
                    {
                        // Finishes only when MoveToBackpack calls back, unlike K17, which passes
                        // null and finishes at once.
                        QA.eventTriggerCtrl.FinishEvent(eventId);
                    });
                }
                break;
            case "K21":
                K21();
                async void K21()
                {
                    // Shows the player at its current transform position before the dialog.
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                    await QA.dialogUI.AsyncShowDialog(500802);
                    GameController.manager.storyUI.Hide();
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                    // The save is made after FinishEvent, so it is taken once this event has been
                    // marked finished.
                    GameController.manager.SaveGame("autoSave");
                }
                break;
        }
    }
}
