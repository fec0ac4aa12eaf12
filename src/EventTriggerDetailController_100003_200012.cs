/*
 * Plays scripted story sequences chosen by event id. HandleEvent matches the id in a switch, finds
 * the scene objects that sequence needs by name, and caches their positions, Spine skeletons and
 * NavMesh agents in locals declared at the top of the method. It then starts a local async
 * function that plays the cutscene. Those local functions capture the locals and eventId, and
 * chain dialogs, camera tweens, agent walks, music changes and fades through awaits or nested
 * callbacks, so HandleEvent itself returns at the first pending await. Each handled id reaches a
 * call to QA.eventTriggerCtrl.FinishEvent(eventId) at its end point; in H5 and H12 that point lies
 * inside a callback.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
using Spine.Unity;
using System;

/// <summary>
/// Overrides only HandleEvent and declares no fields, so all per-event state lives in the locals of
/// one call; two events started close together each get their own captured copies.
/// </summary>
public class EventTriggerDetailController_100003_200012:EventTriggerBaseDetailController{
	/// <summary>
	/// The switch compares exact, case-sensitive strings, so "H3" and "H3_0" run different code,
	/// and an id with no case does nothing beyond the base call.
	/// </summary>
	public override void HandleEvent(string eventId){
        base.HandleEvent(eventId);

        // Every event's locals are declared here at method scope so the local functions below can
        // capture them. C# checks definite assignment of captured locals at each call of a local
        // function, so any local a sequence reads must be assigned in its case before that call,
        // or the code will not compile.
        Vector3 cameraH0Pos, zypH0MovePos, zcyH0IdlePos;
        SkeletonAnimation zcyH0SitSkeleton, zypH0SitSkeleton, zypH0IdleSkeleton, zcyH0StealSkeleton;
        NavMeshAgent zypNavMesh;

        GameObject zcyH1Steal, zypPackageH1;
        Vector3 foxH1Pos, zcyH1Pos, zypH1IdlePos, zypH1MovePos;
        SkeletonAnimation zcyH1SitSkeleton, zypH1SitSkeleton, zypH1Move;
        NavMeshAgent zypH1NavMesh;
        // Taken from sharedMaterial, so a fade on it changes the material asset itself, and with
        // it every renderer using that material, not just the package object.
        Material zypPackageMat;

        Vector3 cameraH2Pos, zcyH2Pos, cameraH2MovePos, cameraH2MovePos2, zcyH2RetreatPos, wyH2MovePos, wyH2MovePos2, wyH2MovePos3;
        SkeletonAnimation wyH2IdleSkeleton, zcyH2RetreatSkeleton;
        NavMeshAgent wyH2Nav, zcyH2RetreatNav;
        // Absolute x scale of the wy skeleton, so code can rebuild localScale with either sign to
        // mirror it horizontally; for example, 0.8 gives (-0.8, 0.8, 0.8) to face the other way.
        float wyScale;

        SkeletonAnimation wyH3WatchSkeleton;
        NavMeshAgent wyH3NavMesh;
        Vector3 wyH3MovePos, zcyH3MovePos2, cameraH3NormalPos;
        float wyH3Scale;

        // H4 state read by Fourth: three camera targets, three stops for wl, two for zyp, the
        // retreat point for the fear skeleton and the fox position.
        Vector3 cameraH4MovePos, cameraH4MovePos2, cameraH4NormalPos, wlH4MovePos, wlH4MovePos2, wlH4MovePos3, zcyH4RetreatPos, zypH4MovePos, zypH4MovePos2, foxH4Pos;
        SkeletonAnimation wlH4IdleSkeleton, zcyH4FearSkeleton, zypH4IdleSkeleton;
        NavMeshAgent wlH4NavMesh, zcyH4FearNavMesh, zypH4NavMesh;
        float wlH4Scale;

        // H5 state read by Fifth, including inside its dialog callbacks, which run after Fifth has
        // moved on; the captured locals stay alive as long as those callbacks do.
        Vector3 zcyBirthPlace, cameraH5MovePos, zypH5MovePos2, foxH5Pos, zcyH5MovePos;
        SkeletonAnimation zchH5IdleSkeleton, zypH5IdleSkeleton;
        NavMeshAgent zchH5NavMesh, zypH5NavMesh;
        float zchH5Scale;

        // zcyH13Scale is read from the zyp skeleton found in H13 and is applied back to that same
        // skeleton in Thirteen.
        Vector3 cameraH13Pos, zypH13IdlePos, zcyH13IdlePos, zcyH13MovePos;
        SkeletonAnimation zypH13Idle;
        float zcyH13Scale;

        Vector3 foxH14Pos;

        // H11 state used by Eleven: the player's walk target, the camera rest position, and the
        // two points zjj drops to and then slides to.
        Vector3 zcyH11MovePos, cameraH11NormalPos, zjjH11FallPos, zjjH11MovePos;
        SkeletonAnimation pupuH11Skeleton, zjjH11Skeleton;
        float pupuH11Scale;

        switch (eventId)
        {
            case "H0":
                {
                    // Each animated object is the first child of a holder found by name.
                    // GameObject.Find returns only active objects and null when none match, so the
                    // holders must be active, while the child may start inactive and is switched
                    // on later by SetActiveFast.
                    GameObject zypH0SitSkeletonGO = GameObject.Find("EventH0ZypSit").transform.GetChild(0).gameObject;
                    GameObject zypH0IdleSkeletonGO = GameObject.Find("EventH0ZypIdle").transform.GetChild(0).gameObject;
                    GameObject zcyH0SitSkeletonGO = GameObject.Find("EventH0ZcySit").transform.GetChild(0).gameObject;
                    GameObject zcyH0StealSkeletonGO = GameObject.Find("EventH0ZcySteal").transform.GetChild(0).gameObject;
                    GameObject zypPackage = GameObject.Find("ZypPackage").transform.GetChild(0).gameObject;

                    // Positions are copied once here as Vector3 values; moving the marker objects
                    // later does not change where the sequence sends anything.
                    cameraH0Pos = GameObject.Find("EventH0CameraPos").transform.position;
                    Vector3 zypH0IdlePos = GameObject.Find("EventH0ZypIdlePos").transform.position;
                    zypH0MovePos = GameObject.Find("EventH0ZypMovePos").transform.position;
                    zcyH0IdlePos = GameObject.Find("EventH0ZcyIdlePos").transform.position;

                    // The agent sits on the same child as the idle skeleton, so moving the agent
                    // moves the visible skeleton with it.
                    zypNavMesh = zypH0IdleSkeletonGO.GetComponent<NavMeshAgent>();

                    zcyH0SitSkeleton = zcyH0SitSkeletonGO.GetComponent<SkeletonAnimation>();
                    zypH0SitSkeleton = zypH0SitSkeletonGO.GetComponent<SkeletonAnimation>();
                    zypH0IdleSkeleton = zypH0IdleSkeletonGO.GetComponent<SkeletonAnimation>();
                    zcyH0StealSkeleton = zcyH0StealSkeletonGO.GetComponent<SkeletonAnimation>();
                    // A zero-length fade to alpha 1 on the shared material; SecondH1 fades this
                    // same material to 0, and that alpha stays on the material.
                    zypPackage.GetComponent<MeshRenderer>().sharedMaterial.DOFade(1, 0);

                    float zypScale = Mathf.Abs(zypH0IdleSkeleton.transform.localScale.x);
                    // The package is made visible before FirstH0 starts, so it is present from the
                    // first frame of the scene.
                    zypPackage.SetActiveFast(true);
                    // Runs synchronously only up to its first await, the 0.68 s delay; the rest of
                    // the cutscene plays on later frames after HandleEvent has returned.
                    FirstH0();
                }
                break;
            case "H1":
                // H1 has no braces, so its locals share the switch's scope.
                QA.interfaceUIMan.HideAllPage();
                foxH1Pos = GameObject.Find("EventH1FoxPos").transform.position;
                // These reuse the H0 marker objects, so H1 stages zcy and zyp exactly where H0
                // left them.
                zcyH1Pos = GameObject.Find("EventH0ZcyIdlePos").transform.position;
                zypH1IdlePos = GameObject.Find("EventH0ZypIdlePos").transform.position;
                zypH1MovePos = GameObject.Find("EventH0ZypMovePos").transform.position;
                GameObject zypH1MoveGO = GameObject.Find("EventH0ZypIdle").transform.GetChild(0).gameObject;
                zcyH1Steal = GameObject.Find("EventH0ZcySteal").transform.GetChild(0).gameObject;
                GameObject zcyH1SitGO = GameObject.Find("EventH0ZcySit").transform.GetChild(0).gameObject;
                GameObject zypH1SitGO = GameObject.Find("EventH0ZypSit").transform.GetChild(0).gameObject;
                zypPackageH1 = GameObject.Find("ZypPackage").transform.GetChild(0).gameObject;
                // SecondH1 later fades this material to 0 and then deactivates the package.
                zypPackageMat = zypPackageH1.GetComponent<MeshRenderer>().sharedMaterial;
                // Brings alpha back to 1 before the later fade-out, so the fade always starts from
                // fully opaque.
                zypPackageMat.DOFade(1f, 0f);
                zypH1Move = zypH1MoveGO.GetComponent<SkeletonAnimation>();
                zypH1NavMesh = zypH1MoveGO.GetComponent<NavMeshAgent>();
                zcyH1SitSkeleton = zcyH1SitGO.GetComponent<SkeletonAnimation>();
                zypH1SitSkeleton = zypH1SitGO.GetComponent<SkeletonAnimation>();
                float zypScale2 = Mathf.Abs(zypH1Move.transform.localScale.x);
                // The steal skeleton is hidden, but its transform still gives the spot where
                // SecondH1 shows the player.
                zcyH1Steal.SetActiveFast(false);
                SecondH1();
                break;
            case "H2":
                {
                    GameObject wyH2IdleSkeletonGO = GameObject.Find("EventH2WyIdle").transform.GetChild(0).gameObject;
                    // H2 uses a separate retreat skeleton with its own agent, swapped in for the
                    // player while zcy backs away.
                    GameObject zcyH2RetreatSkeletonGO = GameObject.Find("EventH2ZcyRetreat").transform.GetChild(0).gameObject;

                    zcyH2Pos = GameObject.Find("EventH2ZcyPos").transform.position;
                    zcyH2RetreatPos = GameObject.Find("EventH2ZcyRetreatPos").transform.position;
                    wyH2MovePos = GameObject.Find("EventH2WyMovePos1").transform.position;
                    wyH2MovePos2 = GameObject.Find("EventH2WyMovePos2").transform.position;
                    wyH2MovePos3 = GameObject.Find("EventH2WyMovePos3").transform.position;
                    cameraH2Pos = GameObject.Find("EventH2CameraPos").transform.position;
                    cameraH2MovePos = GameObject.Find("EventH2CameraMovePos").transform.position;
                    cameraH2MovePos2 = GameObject.Find("EventH2CameraMovePos2").transform.position;

                    wyH2Nav = wyH2IdleSkeletonGO.GetComponent<NavMeshAgent>();
                    zcyH2RetreatNav = zcyH2RetreatSkeletonGO.GetComponent<NavMeshAgent>();
                    wyH2IdleSkeleton = wyH2IdleSkeletonGO.GetComponent<SkeletonAnimation>();
                    zcyH2RetreatSkeleton = zcyH2RetreatSkeletonGO.GetComponent<SkeletonAnimation>();
                    // Taken from the idle skeleton before ThirdH2 gives it a negative x scale.
                    wyScale = Mathf.Abs(wyH2IdleSkeleton.transform.localScale.x);
                    ThirdH2();
                }
                break;
            case "H3":
                {
                    // H3 plays inline as nested callbacks instead of a local function; each step
                    // starts only when the previous tween, timer, dialog or move reports
                    // completion.
                    GameObject wyH3WatchSkeletonGO = GameObject.Find("EventH3WyWatch").transform.GetChild(0).gameObject;
                    wyH3WatchSkeleton = wyH3WatchSkeletonGO.GetComponent<SkeletonAnimation>();
                    wyH3NavMesh = wyH3WatchSkeletonGO.GetComponent<NavMeshAgent>();
                    wyH3MovePos = GameObject.Find("EventH3WyMovePos").transform.position;
                    Vector3 zcyH3MovePos1 = GameObject.Find("EventH3ZcyMovePos").transform.position;
                    zcyH3MovePos2 = GameObject.Find("EventH3ZcyMovePos2").transform.position;
                    Vector3 cameraH3MovePos = GameObject.Find("EventH3CameraMovePos").transform.position;
                    cameraH3NormalPos = GameObject.Find("EventH3CameraNormalPos").transform.position;
                    wyH3Scale = Mathf.Abs(wyH3WatchSkeleton.transform.localScale.x);
                    GameController.manager.storyUI.Show();
                    wyH3WatchSkeleton.gameObject.SetActiveFast(true);
                    wyH3WatchSkeleton.SetAnimation("idle", true);
                    // Camera control is off while tweens drive the camera; H3 never turns it back
                    // on, and the scene load at the end follows instead.
                    cameraControl.enabled = false;
                    // The 4 s linear pan to cameraH3MovePos runs first, and the rest of the scene
                    // is started from its OnComplete.
                    DOTween.To(() => cameraControl.transform.position, x => cameraControl.transform.position = x, cameraH3MovePos, 4).SetEase(Ease.Linear).OnComplete(delegate
                    {
                        // wy faces positive x, turns to negative x 1.5 s later, and 1 s after that
                        // starts walking toward wyH3MovePos while the camera returns to
                        // cameraH3NormalPos over 2.68 s.
                        wyH3WatchSkeleton.transform.localScale = new Vector3(wyH3Scale, wyH3Scale, wyH3Scale);
                        Util.DelayExecuteWithSecond(1.5f, delegate
                        {
                            wyH3WatchSkeleton.transform.localScale = new Vector3(-wyH3Scale, wyH3Scale, wyH3Scale);
                            Util.DelayExecuteWithSecond(1f, delegate
                            {
                                // Assigning destination starts the agent pathing at once. The walk
                                // animation set with it is not switched back here, so wy keeps
                                // walking until the scene changes.
                                wyH3NavMesh.destination = wyH3MovePos;
                                wyH3WatchSkeleton.SetAnimation("walk", true);
                                DOTween.To(() => cameraControl.transform.position, x => cameraControl.transform.position = x, cameraH3NormalPos, 2.68f).SetEase(Ease.Linear).OnComplete(delegate
                                {
                                    // After dialog 500351 the player walks to zcyH3MovePos2, hides
                                    // over 0.2 s, and 0.56 s later the story UI hides and
                                    // LoadScene runs with "202" and "211".
                                    QA.dialogUI.ShowDialog(500351, delegate
                                    {
                                        PlayerControl.instance.MoveToPos(zcyH3MovePos2, false, delegate
                                         {
                                             PlayerControl.instance.Hide(0.2f, delegate
                                             {
                                                 Util.DelayExecuteWithSecond(0.56f, delegate
                                                 {
                                                     GameController.manager.storyUI.Hide();
                                                     // The scene load is requested before FinishEvent;
                                                     // both calls sit in the same callback.
                                                     QA.sceneLoadMan.LoadScene("202", "211", -1, false);
                                                     QA.eventTriggerCtrl.FinishEvent(eventId);
                                                 });
                                             });
                                         });
                                    });
                                });
                            });
                        });
                    });
                }
                break;
            case "H3_0":
                // H3_0 only reports the event as finished.
                H30();
                break;
            case "H4":
                {
                    // H4 uses three skeletons, each with its own NavMeshAgent on the same child
                    // object.
                    GameObject wlH4IdleSkeletonGO = GameObject.Find("EventH4WlIdle").transform.GetChild(0).gameObject;
                    GameObject zypH4IdleSkeletonGO = GameObject.Find("EventH4ZypIdle").transform.GetChild(0).gameObject;
                    GameObject zcyH4FearSkeletonGO = GameObject.Find("EventH4ZcyFear").transform.GetChild(0).gameObject;

                    zcyH4FearNavMesh = zcyH4FearSkeletonGO.GetComponent<NavMeshAgent>();
                    zypH4NavMesh = zypH4IdleSkeletonGO.GetComponent<NavMeshAgent>();
                    wlH4NavMesh = wlH4IdleSkeletonGO.GetComponent<NavMeshAgent>();
                    zcyH4FearSkeleton = zcyH4FearSkeletonGO.GetComponent<SkeletonAnimation>();
                    zypH4IdleSkeleton = zypH4IdleSkeletonGO.GetComponent<SkeletonAnimation>();
                    wlH4IdleSkeleton = wlH4IdleSkeletonGO.GetComponent<SkeletonAnimation>();
                    Vector3 zcyH4MovePos = GameObject.Find("EventH4ZcyMovePos").transform.position;
                    wlH4MovePos = GameObject.Find("EventH4WlMovePos").transform.position;
                    wlH4MovePos2 = GameObject.Find("EventH4WlMovePos2").transform.position;
                    wlH4MovePos3 = GameObject.Find("EventH4WlMovePos3").transform.position;
                    zcyH4RetreatPos = GameObject.Find("EventH4ZcyRetreatPos").transform.position;
                    zypH4MovePos = GameObject.Find("EventH4ZypMovePos").transform.position;
                    zypH4MovePos2 = GameObject.Find("EventH4ZypMovePos2").transform.position;
                    cameraH4MovePos = GameObject.Find("EventH4CameraMovePos").transform.position;
                    cameraH4MovePos2 = GameObject.Find("EventH4CameraMovePos2").transform.position;
                    cameraH4NormalPos = GameObject.Find("EventH4CameraNormalPos").transform.position;
                    foxH4Pos = GameObject.Find("EventH4FoxPos").transform.position;

                    // wl's absolute scale is kept so Fourth can later mirror wl with a negative x.
                    wlH4Scale = Mathf.Abs(wlH4IdleSkeleton.transform.localScale.x);
                    float zypScale = Mathf.Abs(zypH4IdleSkeleton.transform.localScale.x);

                    // Control is disabled here, before Fourth's 0.8 s delay, so nothing else moves
                    // the camera during the wait.
                    cameraControl.enabled = false;
                    Fourth();
                }
                break;
            case "H5":
                {

                    GameObject zchH5IdleSkeletonGO = GameObject.Find("EventH5ZchIdle").transform.GetChild(0).gameObject;
                    GameObject zypH5IdleSkeletonGO = GameObject.Find("EventH5ZypIdle").transform.GetChild(0).gameObject;

                    foxH5Pos = GameObject.Find("EventH5FoxPos").transform.position;
                    // Fifth moves the player here before anything else happens.
                    zcyBirthPlace = GameObject.Find("EventH5ZcyBirthPlace").transform.position;
                    zypH5NavMesh = zypH5IdleSkeletonGO.GetComponent<NavMeshAgent>();
                    zchH5NavMesh = zchH5IdleSkeletonGO.GetComponent<NavMeshAgent>();
                    zypH5IdleSkeleton = zypH5IdleSkeletonGO.GetComponent<SkeletonAnimation>();
                    zchH5IdleSkeleton = zchH5IdleSkeletonGO.GetComponent<SkeletonAnimation>();
                    zcyH5MovePos = GameObject.Find("EventH5ZcyMovePos").transform.position;
                    zypH5MovePos2 = GameObject.Find("EventH5ZypMovePos2").transform.position;
                    Vector3 zchH5MovePos2 = GameObject.Find("EventH5ZchMovePos2").transform.position;
                    cameraH5MovePos = GameObject.Find("EventH5CameraMovePos").transform.position;
                    Vector3 cameraH5NormalPos = GameObject.Find("EventH5CameraNormalPos").transform.position;
                    zchH5Scale = Mathf.Abs(zchH5IdleSkeleton.transform.localScale.x);

                    // Both skeletons are shown idling before Fifth starts, so they are already in
                    // place when the camera pans to them.
                    zypH5IdleSkeleton.gameObject.SetActiveFast(true);
                    zypH5IdleSkeleton.SetAnimation("idle", true);

                    zchH5IdleSkeleton.gameObject.SetActiveFast(true);
                    zchH5IdleSkeleton.SetAnimation("idle", true);

                    Fifth();
                }
                break;
            case "H15":
                {
                    // H15 reports the event finished first. The zyp skeleton is then activated and
                    // registered with envInfo under the key "EventH6ZypIdle", which H60
                    // unregisters and H13 looks up again by name.
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                    GameObject zypH6IdleSkeletonGO = GameObject.Find("EventH6ZypIdle").transform.GetChild(0).gameObject;
                    GameObject zypH6IdleSkeleton = zypH6IdleSkeletonGO.GetComponent<SkeletonAnimation>().gameObject;
                    zypH6IdleSkeleton.SetActiveFast(true);
                    GameController.manager.envInfo.RegisterSkeleton("EventH6ZypIdle", zypH6IdleSkeletonGO.transform.position, "idle", true, 1);
                }
                break;
            case "H6":
                H60();
                break;
            case "H13":
                {
                    // Looks up the skeleton by the same name that H15 registers and H60
                    // unregisters, then moves it to the H13 markers.
                    zypH13Idle = Util.Find<Spine.Unity.SkeletonAnimation>("EventH6ZypIdle");
                    zypH13IdlePos = GameObject.Find("EventH13ZypIdlePos").transform.position;
                    zcyH13IdlePos = GameObject.Find("EventH13ZcyIdlePos").transform.position;
                    zcyH13MovePos = GameObject.Find("EventH13ZcyMovePos").transform.position;
                    cameraH13Pos = GameObject.Find("EventH13CameraPos").transform.position;
                    // Absolute x scale, so Thirteen can set zyp to face positive x whatever sign
                    // it had.
                    zcyH13Scale = Mathf.Abs(zypH13Idle.transform.localScale.x);
                    Thirteen();
                }
                break;
            case "H14":
                {
                    foxH14Pos = GameObject.Find("EventH14FoxPos").transform.position;
                    Fourteen();

                }
                break;
            case "H7":
                H7();
                break;
            case "H8":
                H8();
                break;
            case "H10":
                H10();
                break;
            case "H11":
                {
                    // H11 shows zjj and pupu with "Fade-bohidle" and "Fade-back" looping before
                    // Eleven starts.
                    GameObject zjjIdleSkeletonGO = GameObject.Find("EventH11ZjjIdle").transform.GetChild(0).gameObject;
                    GameObject pupuIdleSkeletonGO = GameObject.Find("EventH11PupuIdle").transform.GetChild(0).gameObject;
                    zjjH11Skeleton = zjjIdleSkeletonGO.GetComponent<SkeletonAnimation>();
                    pupuH11Skeleton = pupuIdleSkeletonGO.GetComponent<SkeletonAnimation>();
                    zcyH11MovePos = GameObject.Find("EventH11ZcyMovePos").transform.position;
                    Vector3 cameraH11MovePos = GameObject.Find("EventH11CameraMovePos").transform.position;
                    cameraH11NormalPos = GameObject.Find("EventH11CameraNormalPos").transform.position;
                    zjjH11FallPos = GameObject.Find("EventH11ZjjFallPos").transform.position;
                    zjjH11MovePos = GameObject.Find("EventH11ZjjMovePos").transform.position;
                    pupuH11Scale = Mathf.Abs(pupuH11Skeleton.transform.localScale.x);
                    zjjH11Skeleton.gameObject.SetActiveFast(true);
                    zjjH11Skeleton.SetAnimation("Fade-bohidle", true);
                    pupuH11Skeleton.gameObject.SetActiveFast(true);
                    pupuH11Skeleton.SetAnimation("Fade-back", true);
                    GameController.manager.storyUI.Show();
                    cameraControl.enabled = false;
                    // The camera starts narrow at field of view 20 with a 9° yaw; Eleven widens it
                    // to 38 and turns the yaw back to 0 over 3 s.
                    mainCamera.fieldOfView = 20f;
                    // Only the y Euler angle changes; x and z are kept from the camera's current
                    // rotation.
                    mainCamera.transform.localRotation = Quaternion.Euler(new Vector3(mainCamera.transform.localEulerAngles.x, 9f, mainCamera.transform.localEulerAngles.z));
                    // The 2 s pan is not awaited, so Eleven starts while the camera is still
                    // moving.
                    DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, cameraH11MovePos, 2).SetEase(Ease.Linear);
                    // Records "ZypPackage" as true; SecondH1 records the same key as false after
                    // the package fades out.
                    GameController.manager.envInfo.RegisterModelState("ZypPackage", true);
                    Eleven();
                }
                break;
            case "H12":
                {
                    // Twelve is synchronous; all its work happens in callbacks it passes to the
                    // end and loading UIs.
                    Twelve();
                }
                break;
            case "H16":
                {
                    // H16 only reports the event as finished.
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                }
                break;
        }

        async void FirstH0()
        {
            // The 0.68 s delay comes before the camera is taken over and the scene is staged.
            await UniTask.Delay(TimeSpan.FromSeconds(0.68));
            cameraControl.enabled = false;
            cameraControl.transform.position = cameraH0Pos;
            // The player is hidden and replaced by the sitting zcy skeleton with a "white" skin;
            // later steps swap back by showing the player and hiding a skeleton.
            PlayerControl.instance.Hide(0);
            zcyH0SitSkeleton.gameObject.SetActiveFast(true);
            zypH0SitSkeleton.gameObject.SetActiveFast(true);
            zcyH0SitSkeleton.SetAnimation("2nd-1", true);
            zcyH0SitSkeleton.SetAnimationSkin("white");
            zypH0SitSkeleton.SetAnimation("idle-sit", true);
            await UniTask.Delay(TimeSpan.FromSeconds(1f));
            // Dialog 500334 is awaited before the loading screen hides, so it plays while the
            // loading screen is still up.
            await QA.dialogUI.AsyncShowDialog(500334);
            await GameController.manager.sceneLoadingUI.AsyncHide(0.38f, 0);
            SoundManager.instance.PlayMusic("Music/5 Background/2tansuo", 0);
            SoundManager.instance.ChangeMusicVolume(0.25f, 20f);
            GameController.manager.storyUI.Show();
            await QA.dialogUI.AsyncShowDialog(500335);
            // zyp swaps from its sit skeleton to the idle skeleton that carries the agent, walks
            // to zypH0MovePos, goes idle and is deactivated.
            zypH0SitSkeleton.gameObject.SetActiveFast(false);
            zypH0IdleSkeleton.gameObject.SetActiveFast(true);
            zypH0IdleSkeleton.SetAnimation("walk", true);
            await zypNavMesh.AsyncMoveToPos(zypH0MovePos, -1);
            zypH0IdleSkeleton.SetAnimation("idle", true);
            zypH0IdleSkeleton.gameObject.SetActive(false);
            await QA.dialogUI.AsyncShowDialog(500337);
            await QA.dialogUI.AsyncShowDialog(500338);
            zcyH0SitSkeleton.gameObject.SetActiveFast(false);
            // The player reappears at zcyH0IdlePos once the sit skeleton is off, then walks to the
            // steal skeleton's spot and hides, and the steal skeleton takes over at that same
            // position.
            await PlayerControl.instance.AsyncShow(zcyH0IdlePos);
            await PlayerControl.instance.AsyncMoveToPos(zcyH0StealSkeleton.transform.position);
            await PlayerControl.instance.AsyncHide();
            zcyH0StealSkeleton.gameObject.SetActiveFast(true);
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Flip the bag");
            // The steal animation plays once, and the handbag page opens 0.68 s after it starts.
            zcyH0StealSkeleton.SetAnimation("ZCYopendoorNO1", false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.68));
            QA.interfaceUIMan.ShowPage("ChapterTwoHandbag");
            // FinishEvent runs after the page is shown and before the story UI hides.
            QA.eventTriggerCtrl.FinishEvent(eventId);
            GameController.manager.storyUI.Hide();
        }

        async void SecondH1()
        {
            // The player appears where the steal skeleton stood, which the H1 case has just
            // hidden.
            await PlayerControl.instance.AsyncShow(zcyH1Steal.transform.position, -1f, 0.2f);
            // Music crossfade: the volume falls to 0, the callback switches to the fox track at 0
            // and raises it to 1.
            SoundManager.instance.ChangeMusicVolume(0f, 0.5f, () =>
            {
                SoundManager.instance.PlayMusic("Music/5 Background/fox", 0f);
                SoundManager.instance.ChangeMusicVolume(1f, 0.5f);
            });
            GameController.manager.storyUI.Show();
            await UniTask.Delay(TimeSpan.FromSeconds(0.68));
            await QA.dialogUI.AsyncShowDialog(500340);
            await Fox.instance.AsyncShow(foxH1Pos, 1f, -1f);
            await QA.dialogUI.AsyncShowDialog(500341);
            // This 2 s timer is not awaited, so it fires while Fox.AsyncHide(2) is running and
            // swaps the player back for the two sitting skeletons during the fox's exit.
            Util.DelayExecuteWithSecond(2f, () =>
            {
                PlayerControl.instance.Hide(0);
                zcyH1SitSkeleton.gameObject.SetActiveFast(true);
                zypH1SitSkeleton.gameObject.SetActiveFast(true);
                zcyH1SitSkeleton.SetAnimation("2nd-1", true);
                zypH1SitSkeleton.SetAnimation("idle-sit", true);
            });
            await Fox.instance.AsyncHide(2);
            SoundManager.instance.ChangeMusicVolume(0f, 0.5f);
            // The second crossfade back to the "2tansuo" track waits on a 0.5 s timer instead of a
            // volume callback.
            Util.DelayExecuteWithSecond(0.5f, () =>
            {
                SoundManager.instance.PlayMusic("Music/5 Background/2tansuo", 0f);
                SoundManager.instance.ChangeMusicVolume(1f, 0.5f);
            });
            await UniTask.Delay(TimeSpan.FromSeconds(0.68));
            await QA.dialogUI.AsyncShowDialog(500342);
            zypH1SitSkeleton.gameObject.SetActiveFast(false);
            // The agent's object is placed at zypH1IdlePos before fading in, so zyp appears at the
            // idle marker rather than where it last stopped.
            zypH1NavMesh.gameObject.transform.position = zypH1IdlePos;
            await Util.AsyncFadeInSkeleton(zypH1NavMesh.gameObject, "idle", 0.5f);
            // Awaiting the tween waits for the 0.8 s fade; its OnComplete deactivates the package
            // after alpha reaches 0.
            await zypPackageMat.DOFade(0f, 0.8f).OnComplete(delegate
            {
                zypPackageH1.SetActiveFast(false);
            });
            GameController.manager.envInfo.RegisterModelState("ZypPackage", false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.68));
            zcyH1SitSkeleton.gameObject.SetActiveFast(false);
            // Camera control is turned off only for the walk-off and turned back on after dialog
            // 500343.
            cameraControl.enabled = false;
            await UniTask.Delay(TimeSpan.FromSeconds(0.18));
            // Show is not awaited, so zyp starts walking while the player is still appearing.
            PlayerControl.instance.Show(zcyH1Pos, -1, 0.5f);
            zypH1Move.SetAnimation("walk", true);
            await zypH1NavMesh.AsyncMoveToPos(zypH1MovePos, -1);
            zypH1NavMesh.gameObject.SetActiveFast(false);
            await QA.dialogUI.AsyncShowDialog(500343);
            cameraControl.enabled = true;
            GameController.manager.storyUI.Hide();
            // The achievement call comes after the story UI hides and before FinishEvent.
            GameController.manager.steamAchi.UnlockAchievements("Mourn for the Same Kind");
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void ThirdH2()
        {
            cameraControl.enabled = false;
            // The camera is placed, and dialog 500345 plays, before the loading screen hides, so
            // the first visible frame already has the H2 framing.
            mainCamera.transform.position = cameraH2Pos;
            GameController.manager.storyUI.Show();
            await UniTask.Delay(TimeSpan.FromSeconds(0.68));
            await QA.dialogUI.AsyncShowDialog(500345);
            PlayerControl.instance.Show(zcyH2Pos, 1);
            wyH2IdleSkeleton.gameObject.SetActiveFast(true);
            // A negative x mirrors wy, using the absolute scale cached in the H2 case.
            wyH2IdleSkeleton.transform.localScale = new Vector3(-wyScale, wyScale, wyScale);
            wyH2IdleSkeleton.SetAnimation("idle", true);
            await GameController.manager.sceneLoadingUI.AsyncHide();
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            await QA.dialogUI.AsyncShowDialog(500346);
            await QA.dialogUI.AsyncShowDialog(500347);
            wyH2IdleSkeleton.SetAnimation("walk", true);
            // The 1.8 s camera move is not awaited and runs together with the wy walk started
            // below.
            mainCamera.transform.DOMove(cameraH2MovePos, 1.8f).SetEase(Ease.Linear);
            // Once the player is hidden, the retreat skeleton plays ZCYrecedeNO1 while its agent
            // walks to zcyH2RetreatPos. The agent is then disabled and the player is shown 1 unit
            // to the left, so (5,0,2) gives (4,0,2). The skeleton is hidden 4 frames later, so the
            // two overlap briefly.
            PlayerControl.instance.Hide(0, async () =>
            {
                zcyH2RetreatSkeleton.gameObject.SetActiveFast(true);
                zcyH2RetreatSkeleton.SetAnimation("ZCYrecedeNO1", false);
                // Limits the current track-0 entry to the span from 3 s to 10 s of the animation,
                // so only that part of the recede motion plays.
                zcyH2RetreatSkeleton.AnimationState.GetCurrent(0).AnimationStart = 3;
                zcyH2RetreatSkeleton.AnimationState.GetCurrent(0).AnimationEnd = 10;
                await zcyH2RetreatNav.AsyncMoveToPos(zcyH2RetreatPos, 1);
                zcyH2RetreatNav.enabled = false;
                PlayerControl.instance.Show(zcyH2RetreatPos - new Vector3(1, 0, 0), 1);
                Util.DelayExecuteWithFrame(4, () =>
                {
                    zcyH2RetreatSkeleton.gameObject.SetActiveFast(false);
                });
            });
            // The wy walk is not awaited; dialogs 500348 and 500349 play during it, and the
            // callback sets idle whenever wy arrives.
            wyH2Nav.MoveToPos(wyH2MovePos, -1, () =>
            {
                wyH2IdleSkeleton.SetAnimation("idle", true);
            });
            await QA.dialogUI.AsyncShowDialog(500348);
            await QA.dialogUI.AsyncShowDialog(500349);
            wyH2IdleSkeleton.SetAnimation("walk", true);
            mainCamera.transform.DOMove(cameraH2MovePos2, 1.2f).SetEase(Ease.Linear);
            // The second leg is awaited, while a 1.2 s camera move to cameraH2MovePos2 runs
            // alongside; a third leg takes wy to wyH2MovePos3, where it is hidden.
            await wyH2Nav.AsyncMoveToPos(wyH2MovePos2, -1);
            wyH2IdleSkeleton.SetAnimation("idle", true);
            await QA.dialogUI.AsyncShowDialog(500350);
            wyH2IdleSkeleton.SetAnimation("walk", true);
            await wyH2Nav.AsyncMoveToPos(wyH2MovePos3, -1);
            wyH2Nav.gameObject.SetActiveFast(false);
            cameraControl.enabled = true;
            GameController.manager.storyUI.Hide();
            // The exit state is set before the event is reported finished.
            QA.interfaceUIMan.SetExitState(true, GameUI.instance.layer);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void H30()
        {
            // Reports completion at once with no cutscene.
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void Fourth()
        {
            await UniTask.Delay(TimeSpan.FromSeconds(0.8));
            GameController.manager.storyUI.Show();
            // A 5 s pan runs under dialog 500352 without being awaited.
            DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, cameraH4MovePos, 5).SetEase(Ease.Linear);
            await QA.dialogUI.AsyncShowDialog(500352);
            PlayerControl.instance.Show(PlayerControl.instance.transform.position);
            // The two sound effects are awaited one after the other before the loading screen
            // covers the view.
            await SoundManager.instance.AsyncPlayEffect("Music/2 ChapterTwo/Section 2/Flush the toilet");
            await SoundManager.instance.AsyncPlayEffect("Music/2 ChapterTwo/Section 2/Toilet door");
            // wl is activated while the loading screen covers the view and is shown 0.6 s later,
            // so it appears without a visible pop-in.
            await GameController.manager.sceneLoadingUI.AsyncShow();
            wlH4IdleSkeleton.gameObject.SetActiveFast(true);
            wlH4IdleSkeleton.SetAnimation("idle", true);
            await UniTask.Delay(TimeSpan.FromSeconds(0.6));
            await GameController.manager.sceneLoadingUI.AsyncHide();
            await QA.dialogUI.AsyncShowDialog(500353);
            // The tween is kept in cameraMove so it can be killed before the pan to
            // cameraH4MovePos2 starts; otherwise both tweens would write the camera position on
            // the same frames.
            var cameraMove = DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, cameraH4NormalPos, 3).SetEase(Ease.Linear);
            wlH4IdleSkeleton.SetAnimation("walk", true);
            await wlH4NavMesh.AsyncMoveToPos(wlH4MovePos, 1);
            wlH4IdleSkeleton.SetAnimation("idle", true);
            await QA.dialogUI.AsyncShowDialog(500354);
            cameraMove.Kill();
            wlH4IdleSkeleton.SetAnimation("walk", true);
            // Not awaited: wl heads to wlH4MovePos2 and goes idle on arrival, while the fear
            // sequence below runs.
            wlH4NavMesh.MoveToPos(wlH4MovePos2, 1, () =>
            {
                wlH4IdleSkeleton.SetAnimation("idle", true);
            });
            DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, cameraH4MovePos2, 3).SetEase(Ease.Linear);
            PlayerControl.instance.Hide(0);
            // The fear skeleton is placed where the hidden player stood and plays the 3 s to 10 s
            // span of ZCYrecedeNO1 while it walks to zcyH4RetreatPos.
            zcyH4FearSkeleton.transform.position = PlayerControl.instance.transform.position;
            zcyH4FearSkeleton.gameObject.SetActiveFast(true);
            zcyH4FearSkeleton.SetAnimation("ZCYrecedeNO1", false);
            zcyH4FearSkeleton.AnimationState.GetCurrent(0).AnimationStart = 3;
            zcyH4FearSkeleton.AnimationState.GetCurrent(0).AnimationEnd = 10;
            await zcyH4FearNavMesh.AsyncMoveToPos(zcyH4RetreatPos, -1);
            // A 0.2 s loading cover hides the swap from the fear skeleton back to the player at
            // the skeleton's end position.
            await GameController.manager.sceneLoadingUI.AsyncShow(0.2f);
            zcyH4FearSkeleton.gameObject.SetActiveFast(false);
            PlayerControl.instance.Show(zcyH4FearSkeleton.transform.position);
            // isAnimPlaying is true from here until zyp reaches zypH4MovePos.
            PlayerControl.instance.isAnimPlaying = true;
            PlayerControl.instance.SetAnimation("FallBack", true);
            // With start and end both at 1 s, FallBack holds the pose at its 1 s point until
            // FallBackAndGetUp replaces it 1.28 s after the timer below starts.
            PlayerControl.instance.playerAnimControl.animationState.GetCurrent(0).AnimationStart = 1;
            PlayerControl.instance.playerAnimControl.animationState.GetCurrent(0).AnimationEnd = 1;
            await SoundManager.instance.AsyncPlayEffect("Music/2 ChapterTwo/Section 2/Hit1");
            await SoundManager.instance.AsyncPlayEffect("Music/2 ChapterTwo/Section 2/Hit2");
            await GameController.manager.sceneLoadingUI.AsyncHide(0.2f, 0);
            await QA.dialogUI.AsyncShowDialog(500355);
            await Util.AsyncFadeInSkeleton(zypH4IdleSkeleton.gameObject, "idle", 0f);
            await SoundManager.instance.AsyncPlayEffect("Music/2 ChapterTwo/Section 2/Toilet closed");
            await QA.dialogUI.AsyncShowDialog(500356);
            DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, cameraH4NormalPos, 3).SetEase(Ease.Linear);
            // Both timers start together: wl turns to negative x after 0.68 s and the player gets
            // up after 1.28 s, while zyp walks to zypH4MovePos.
            Util.DelayExecuteWithSecond(0.68f, () =>
            {
                wlH4IdleSkeleton.transform.localScale = new Vector3(-wlH4Scale, wlH4Scale, wlH4Scale);
            });
            Util.DelayExecuteWithSecond(1.28f, () =>
            {
                PlayerControl.instance.SetAnimation("FallBackAndGetUp", false);
            });
            zypH4IdleSkeleton.SetAnimation("walk", true);
            await zypH4NavMesh.AsyncMoveToPos(zypH4MovePos, 1);
            PlayerControl.instance.isAnimPlaying = false;
            zypH4IdleSkeleton.SetAnimation("idle", true);
            await QA.dialogUI.AsyncShowDialog(500357);
            wlH4IdleSkeleton.SetAnimation("walk", true);
            // NavMeshAgent.speed is in world units per second, so wl leaves faster than its
            // earlier walks before fading out.
            wlH4NavMesh.speed = 7;
            await wlH4NavMesh.AsyncMoveToPos(wlH4MovePos3, -1);
            wlH4IdleSkeleton.SetAnimation("idle", true);
            await Util.AsyncFadeOutSkeleton(wlH4IdleSkeleton.gameObject, "", 0f);
            DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, cameraH4MovePos2, 1.5f).SetEase(Ease.Linear);
            zypH4IdleSkeleton.SetAnimation("walk", true);
            await zypH4NavMesh.AsyncMoveToPos(zypH4MovePos2, 1);
            zypH4IdleSkeleton.SetAnimation("idle", true);
            await QA.dialogUI.AsyncShowDialog(500359);
            zypH4IdleSkeleton.SetAnimation("walk", true);
            // zyp walks to 10 units left of wlH4MovePos3; for example, (20,0,0) gives (10,0,0). It
            // is then hidden.
            await zypH4NavMesh.AsyncMoveToPos(wlH4MovePos3 - new Vector3(10, 0, 0), -1);
            zypH4IdleSkeleton.SetAnimation("idle", true);
            zypH4IdleSkeleton.gameObject.SetActiveFast(false);
            await QA.dialogUI.AsyncShowDialog(500629);
            await Fox.instance.AsyncShow(foxH4Pos);
            await QA.dialogUI.AsyncShowDialog(500631);
            await Fox.instance.AsyncHide();
            // Fades back to the "2tansuo" track after the fox leaves, using the same
            // volume-callback crossfade as SecondH1.
            SoundManager.instance.ChangeMusicVolume(0, 0.5f, () =>
            {
                SoundManager.instance.PlayMusic("Music/5 Background/2tansuo", 0);
                SoundManager.instance.ChangeMusicVolume(1f, 0.5f);
            });
            cameraControl.enabled = true;
            GameController.manager.storyUI.Hide();
            // Task 300449 is added before the event is reported finished.
            QA.taskMan.AddTaskId(300449);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void Fifth()
        {
            // The player is moved to zcyBirthPlace before the story UI appears and the camera
            // pans.
            PlayerControl.instance.transform.position = zcyBirthPlace;
            GameController.manager.storyUI.Show();
            await UniTask.Delay(TimeSpan.FromSeconds(1));
            cameraControl.enabled = false;
            // The 2 s pan is awaited, so dialog 500360 starts only once the camera has arrived.
            await DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, cameraH5MovePos, 2).SetEase(Ease.Linear);
            var dialogEndWordsId = new UnityAction<DialogContentInfo>(info =>
            {
                if (info.id == 602698)
                {
                    Util.DelayExecuteWithSecond(3, () =>
                    {
                        SoundManager.instance.AsyncPlayEffect("Music/2 ChapterTwo/Section 2/Broadcast sound", false, 0.5f);
                    });
                }
            });
            QA.dialogUI.startSpeakCallback += dialogEndWordsId;
            await QA.dialogUI.AsyncShowDialog(500360);
            QA.dialogUI.startSpeakCallback -= dialogEndWordsId;

            var dialogEndWordsZch = new UnityAction<DialogContentInfo>(async info =>
            {
                if (info.id == 601075)
                {
                    zchH5IdleSkeleton.SetAnimation("walk", true);
                    await zchH5NavMesh.AsyncMoveToPos(zypH5MovePos2, 1);
                    zchH5IdleSkeleton.SetAnimation("idle", true);
                    await Util.AsyncFadeOutSkeleton(zchH5IdleSkeleton.gameObject, "", 0.2f);
                }
                if (info.id == 601077)
                {
                    zypH5IdleSkeleton.SetAnimation("walk", true);
                    // When zyp arrives it goes idle, waits 0.56 s and fades out. Util.DelayExecute
                    // then receives the fox and ending steps together with a condition that is
                    // true once the dialog UI object is inactive in the hierarchy.
                    zypH5NavMesh.MoveToPos(zypH5MovePos2, 1, async () =>
                    {
                        zypH5IdleSkeleton.SetAnimation("idle", true);
                        await UniTask.Delay(TimeSpan.FromSeconds(0.56f));
                        await Util.AsyncFadeOutSkeleton(zypH5IdleSkeleton.gameObject, "", 0.2f);
                        Util.DelayExecute(async () =>
                        {
                            cameraControl.enabled = true;
                            await UniTask.Delay(TimeSpan.FromSeconds(0.8));
                            // The fox is set to scale 1 for this appearance and set to 1.6 after
                            // it hides, so later scenes see it at 1.6.
                            Fox.instance.transform.localScale = Vector3.one;
                            SoundManager.instance.ChangeMusicVolume(0, 0.5f, () =>
                            {
                                SoundManager.instance.PlayMusic("Music/5 Background/fox", 0);
                                SoundManager.instance.ChangeMusicVolume(1f, 0.5f);
                            });
                            PlayerControl.instance.Show(PlayerControl.instance.transform.position);
                            await Fox.instance.AsyncShow(foxH5Pos);
                            await QA.dialogUI.AsyncShowDialog(500363);
                            await Fox.instance.AsyncHide();
                            Fox.instance.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                            SoundManager.instance.ChangeMusicVolume(0, 0.5f);
                            await UniTask.Delay(TimeSpan.FromSeconds(0.56f));
                            SoundManager.instance.PlayMusic("Music/5 Background/2tansuo", 0);
                            SoundManager.instance.ChangeMusicVolume(1f, 0.5f);
                            await QA.dialogUI.AsyncShowDialog(500364);
                            GameController.manager.storyUI.Hide();
                            QA.taskMan.AddTaskId(300450);
                            QA.eventTriggerCtrl.FinishEvent(eventId);
                        }, () => !QA.dialogUI.gameObject.activeInHierarchy);
                    });
                    // 0.68 s after zyp starts walking, the player is shown in place with facing
                    // argument 1.
                    await UniTask.Delay(TimeSpan.FromSeconds(0.68));
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1);
                }
            }
            );
            var dialogEndWordsZcy = new UnityAction<DialogContentInfo>(async info =>
            {
                if (info.id == 601073)
                {
                    await PlayerControl.instance.AsyncMoveToPos(zcyH5MovePos);
                }
            });
            QA.dialogUI.startSpeakCallback += dialogEndWordsZcy;
            await QA.dialogUI.AsyncShowDialog(500361);
            QA.dialogUI.startSpeakCallback -= dialogEndWordsZcy;
            // zch is mirrored to negative x between the two dialogs, before its handler can start
            // its walk.
            zchH5IdleSkeleton.transform.localScale = new Vector3(-zchH5Scale, zchH5Scale, zchH5Scale);
            QA.dialogUI.startSpeakCallback += dialogEndWordsZch;
            await QA.dialogUI.AsyncShowDialog(500362);
            QA.dialogUI.startSpeakCallback -= dialogEndWordsZch;
        }

        async void H60()
        {
            // H6 finds its own objects inside the function instead of using the locals at the top
            // of the method.
            var zypH6IdleSkeletonGO = GameObject.Find("EventH6ZypIdle").transform.GetChild(0).gameObject;
            var zypH6IdleSkeleton = zypH6IdleSkeletonGO.GetComponent<SkeletonAnimation>();
            Vector3 zypH6MovePos = GameObject.Find("EventH6ZypMovePos").transform.position;
            Vector3 zcyH6MovePos = GameObject.Find("EventH6ZcyMovePos").transform.position;
            Vector3 cameraPos = GameObject.Find("EventH6CameraPos").transform.position;
            float zypH6Scale = Mathf.Abs(zypH6IdleSkeleton.transform.localScale.x);
            GameController.manager.storyUI.Show();
            // The player's walk is not awaited; it runs along with the 3 s camera move and zyp's 3
            // s move.
            PlayerControl.instance.MoveToPos(zcyH6MovePos);
            // The camera is released from control before the DOMove tween takes it to cameraPos.
            cameraControl.enabled = false;

            (mainCamera.transform.DOMove(cameraPos, 3f)).SetEase(Ease.Linear);
            zypH6IdleSkeleton.SetAnimation("walk", true);
            // zyp is moved by a transform tween rather than its agent, so it follows a straight
            // line to zypH6MovePos.
            await zypH6IdleSkeletonGO.transform.DOMove(zypH6MovePos, 3f).SetEase(Ease.Linear);
            zypH6IdleSkeleton.SetAnimation("idle", true);
            // zyp faces positive x for dialog 500372, then negative x, and is hidden 0.68 s later
            // before the player walks to the spot it left.
            zypH6IdleSkeleton.transform.localScale = new Vector3(zypH6Scale, zypH6Scale, zypH6Scale);
            await UniTask.Delay(TimeSpan.FromSeconds(0.68));
            await QA.dialogUI.AsyncShowDialog(500372);
            zypH6IdleSkeleton.transform.localScale = new Vector3(-zypH6Scale, zypH6Scale, zypH6Scale);
            await UniTask.Delay(TimeSpan.FromSeconds(0.68));
            zypH6IdleSkeletonGO.SetActiveFast(false);
            await PlayerControl.instance.AsyncMoveToPos(zypH6MovePos);
            await QA.dialogUI.AsyncShowDialog(500365);
            cameraControl.enabled = true;
            GameController.manager.storyUI.Hide();
            // Removes the registration that H15 made under the same key.
            GameController.manager.envInfo.UnRegisterSkeleton("EventH6ZypIdle");
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void H7()
        {
            GameObject zypSkeleton = GameObject.Find("EventH7ZypIdle").transform.GetChild(0).gameObject;
            GameObject zchSkeleton = GameObject.Find("EventH7ZchIdle").transform.GetChild(0).gameObject;
            GameObject wySkeleton = GameObject.Find("EventH7WyIdle").transform.GetChild(0).gameObject;

            SkeletonAnimation zypH7IdleSkeleton = zypSkeleton.GetComponent<SkeletonAnimation>();
            SkeletonAnimation zchH7IdleSkeleton = zchSkeleton.GetComponent<SkeletonAnimation>();
            SkeletonAnimation wyH7IdleSkeleton = wySkeleton.GetComponent<SkeletonAnimation>();

            UnityEngine.AI.NavMeshAgent zypH7NavMesh = zypSkeleton.GetComponent<UnityEngine.AI.NavMeshAgent>();

            Vector3 cameraH7MovePos = GameObject.Find("EventH7CameraMovePos").transform.position;
            Vector3 cameraH7NormalPos = GameObject.Find("EventH7CameraNormalPos").transform.position;
            Vector3 zypH7MovePos = GameObject.Find("EventH7ZypMovePos").transform.position;
            float zypH7Scale = Mathf.Abs(zypH7IdleSkeleton.transform.localScale.x);

            // All staging happens behind the loading screen: three skeletons shown idling and the
            // camera placed at cameraH7MovePos.
            await GameController.manager.sceneLoadingUI.AsyncShow();

            zypH7IdleSkeleton.gameObject.SetActiveFast(true);
            zypH7IdleSkeleton.SetAnimation("idle", true);
            wyH7IdleSkeleton.gameObject.SetActiveFast(true);
            wyH7IdleSkeleton.SetAnimation("idle", true);
            zchH7IdleSkeleton.gameObject.SetActiveFast(true);
            zchH7IdleSkeleton.SetAnimation("idle", true);
            cameraControl.enabled = false;
            mainCamera.transform.position = cameraH7MovePos;

            await GameController.manager.sceneLoadingUI.AsyncHide();

            GameController.manager.storyUI.Show();
            await UniTask.Delay(TimeSpan.FromSeconds(1));
            await QA.dialogUI.AsyncShowDialog(500423);
            await mainCamera.transform.DOMove(cameraH7NormalPos, 1.68f).SetEase(Ease.Linear);
            await QA.dialogUI.AsyncShowDialog(500424);
            await UniTask.Delay(TimeSpan.FromSeconds(0.38));
            // Both zch and zyp get positive x scales from zyp's absolute scale, turned 0.28 s
            // apart.
            zchH7IdleSkeleton.transform.localScale = new Vector3(zypH7Scale, zypH7Scale, zypH7Scale);
            await UniTask.Delay(TimeSpan.FromSeconds(0.28));
            zypH7IdleSkeleton.transform.localScale = new Vector3(zypH7Scale, zypH7Scale, zypH7Scale);
            await UniTask.Delay(TimeSpan.FromSeconds(0.38));
            await QA.dialogUI.AsyncShowDialog(500425);
            await QA.dialogUI.AsyncShowDialog(500426);
            zypH7IdleSkeleton.SetAnimation("walk", true);
            // Not awaited: zyp walks during dialog 500799, and afterwards it is placed at
            // zypH7MovePos behind a loading screen, so it ends at the target even if the walk has
            // not finished.
            zypH7NavMesh.MoveToPos(zypH7MovePos, 1, () =>
            {
                zypH7IdleSkeleton.SetAnimation("idle", true);
            });
            await QA.dialogUI.AsyncShowDialog(500799);
            await GameController.manager.sceneLoadingUI.AsyncShow(2f);
            zypH7NavMesh.transform.position = zypH7MovePos;
            zypH7IdleSkeleton.SetAnimation("idle", true);
            // Completion is reported before LoadScene("210", "203"); Thirteen loads with the same
            // pair reversed.
            QA.eventTriggerCtrl.FinishEvent(eventId);
            QA.sceneLoadMan.LoadScene("210", "203", -1, false);
        }

        async void H8()
        {
            // Two dialogs shown inside the story UI, then completion.
            GameController.manager.storyUI.Show();
            await QA.dialogUI.AsyncShowDialog(500367);
            await QA.dialogUI.AsyncShowDialog(500368);
            GameController.manager.storyUI.Hide();
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void H10()
        {
            // A single dialog without the story UI, then completion.
            await QA.dialogUI.AsyncShowDialog(500370);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void Eleven()
        {
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Wind blowing", true, 0.5f);
            // Enables the Animator on an object found by that exact name, starting its animation
            // while the player walks to zcyH11MovePos.
            var pupuAttackEffect1 = GameObject.Find("ShaoNG_lt(gl)_tieTu6").GetComponent<Animator>();
            pupuAttackEffect1.enabled = true;
            await PlayerControl.instance.AsyncMoveToPos(zcyH11MovePos);
            await UniTask.Delay(TimeSpan.FromSeconds(0.68));
            // pupu turns to negative x and idles for dialog 500420, then returns to positive x
            // with "Fade-back" after the camera settles.
            pupuH11Skeleton.transform.localScale = new Vector3(-pupuH11Scale, pupuH11Scale, pupuH11Scale);
            pupuH11Skeleton.SetAnimation("idle", true);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            await QA.dialogUI.AsyncShowDialog(500420);
            await UniTask.Delay(TimeSpan.FromSeconds(0.38));
            // Three linear 3 s tweens for field of view, position and rotation start together;
            // only the rotation tween is awaited, and with equal lengths all three end at the same
            // time. The rotation tween's Vector3 end value sets yaw back from 9° to 0.
            mainCamera.DOFieldOfView(38, 3).SetEase(Ease.Linear);
            DOTween.To(() => mainCamera.transform.position, x => mainCamera.transform.position = x, cameraH11NormalPos, 3).SetEase(Ease.Linear);
            await DOTween.To(() => mainCamera.transform.localRotation, x => mainCamera.transform.localRotation = x, new Vector3(mainCamera.transform.localEulerAngles.x, 0f, mainCamera.transform.localEulerAngles.z), 3).SetEase(Ease.Linear);
            pupuH11Skeleton.transform.localScale = new Vector3(pupuH11Scale, pupuH11Scale, pupuH11Scale);
            pupuH11Skeleton.SetAnimation("Fade-back", true);
            await QA.dialogUI.AsyncShowDialog(500421);
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/saisxcq");
            // Steam-blur pass: the effect is added to the UI camera, its component is fetched from
            // "UICamera", and Radius goes from 0 to 0.016 and back over 1.2 s each way. A loading
            // cover sits between the two tweens while the fox effect starts; the second pass at
            // 766 removes it.
            GameController.manager.cameraEffect.AddBlurSteamEffect(0f, 0.525f, RalnoVik.CameraType.UI_CAMERA);
            var steamBlur = GameObject.Find("UICamera").GetComponent<CameraFilterPack_Blur_Steam>();
            await DOTween.To(() => steamBlur.Radius, x => steamBlur.Radius = x, 0.016f, 1.2f).SetEase(Ease.Linear).ToUniTask();
            await GameController.manager.sceneLoadingUI.AsyncShow();
            GameController.manager.cameraEffect.PlayFoxEffect();
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            await GameController.manager.sceneLoadingUI.AsyncHide();
            await DOTween.To(() => steamBlur.Radius, x => steamBlur.Radius = x, 0f, 1.2f).SetEase(Ease.Linear).ToUniTask();
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            GameController.manager.cameraEffect.RemoveBlurSteamEffect(RalnoVik.CameraType.UI_CAMERA);
            await QA.dialogUI.AsyncShowDialog(500844);
            SoundManager.instance.ChangeMusicVolume(0f, 1f);
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/The terrible sound1455");
            GameController.manager.cameraEffect.AddBlurSteamEffect(0f, 0.525f, RalnoVik.CameraType.UI_CAMERA);
            // The component is fetched again after the second AddBlurSteamEffect instead of
            // reusing steamBlur, since RemoveBlurSteamEffect ran in between.
            var steamBlur2 = GameObject.Find("UICamera").GetComponent<CameraFilterPack_Blur_Steam>();
            await DOTween.To(() => steamBlur2.Radius, x => steamBlur2.Radius = x, 0.016f, 1.2f).SetEase(Ease.Linear).ToUniTask();
            await GameController.manager.sceneLoadingUI.AsyncShow();
            GameController.manager.cameraEffect.RemoveFoxEffect();
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            await GameController.manager.sceneLoadingUI.AsyncHide();
            await DOTween.To(() => steamBlur2.Radius, x => steamBlur2.Radius = x, 0f, 1.2f).SetEase(Ease.Linear).ToUniTask();
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            GameController.manager.cameraEffect.RemoveBlurSteamEffect(RalnoVik.CameraType.UI_CAMERA);
            // zjj fades out, is moved to zjjH11FallPos and rolled -155.764° about z, fades back in
            // with "Fade-fall", then slides to zjjH11MovePos in 0.3 s.
            await Util.AsyncFadeOutSkeleton(zjjH11Skeleton.gameObject, "Fade-bohidle", 0.2f);
            zjjH11Skeleton.transform.position = zjjH11FallPos;
            zjjH11Skeleton.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -155.764f));
            await Util.AsyncFadeInSkeleton(zjjH11Skeleton.gameObject, "Fade-fall", 0f);
            await zjjH11Skeleton.transform.DOMove(zjjH11MovePos, 0.3f).SetEase(Ease.Linear).ToUniTask();
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            // The end page opens behind a loading screen, and camera control is restored only
            // after completion is reported.
            await GameController.manager.sceneLoadingUI.AsyncShow(1);
            QA.interfaceUIMan.ShowPage("ChapterTwoSecondEnd");
            QA.eventTriggerCtrl.FinishEvent(eventId);
            GameController.manager.storyUI.Hide();
            cameraControl.enabled = true;
        }

        void Twelve()
        {
            // The end UI is shown and the loading screen hidden. Everything else runs only if
            // gameEndUI invokes the content callback, which then shows the loading screen with a
            // further callback.
            GameController.manager.gameEndUI.Show();
            GameController.manager.sceneLoadingUI.Hide();
            GameController.manager.gameEndUI.SetContent(delegate
            {
                GameController.manager.sceneLoadingUI.Show(delegate
                {
                    QA.interfaceUIMan.ShowPage("ChapterTwoHandbag");
                    GameController.manager.gameEndUI.Hide();
                    // Completion is reported before tasks 300361 and 10712 are removed and the
                    // loading screen hides.
                    QA.eventTriggerCtrl.FinishEvent(eventId);
                    QA.taskMan.RemoveTask(300361);
                    QA.taskMan.RemoveTask(10712);
                    GameController.manager.sceneLoadingUI.Hide();
                }, -1);
            });
        }

        async void Thirteen()
        {
            // Camera, zyp (facing positive x at zypH13IdlePos) and the player are staged before
            // the 0.2 s loading hide, so the first visible frame is already posed.
            cameraControl.enabled = false;
            mainCamera.transform.position = cameraH13Pos;
            zypH13Idle.gameObject.SetActiveFast(true);
            zypH13Idle.SetAnimation("idle", true);
            zypH13Idle.transform.localScale = new Vector3(zcyH13Scale, zcyH13Scale, zcyH13Scale);
            zypH13Idle.transform.position = zypH13IdlePos;
            PlayerControl.instance.Show(zcyH13IdlePos);
            await GameController.manager.sceneLoadingUI.AsyncHide(0.2f, 0);
            await QA.dialogUI.AsyncShowDialog(500427);
            // The door-open and door-close effects bracket zyp's fade-out, and the door-open
            // effect plays again once the player reaches zcyH13MovePos.
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/shaoniangong open door");
            await Util.AsyncFadeOutSkeleton(zypH13Idle.gameObject, "idle", 0);
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/shaoniangong colse door");
            await QA.dialogUI.AsyncShowDialog(500634);
            await PlayerControl.instance.AsyncMoveToPos(zcyH13MovePos);
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/shaoniangong open door");
            // Completion is reported before the loading screen shows and LoadScene("203", "210")
            // runs, the reverse of H7's pair.
            QA.eventTriggerCtrl.FinishEvent(eventId);
            await GameController.manager.sceneLoadingUI.AsyncShow(0.2f);
            QA.sceneLoadMan.LoadScene("203", "210", -1, false);
        }

        async void Fourteen()
        {
            GameController.manager.storyUI.Show();
            await GameController.manager.sceneLoadingUI.AsyncHide(0.2f, 0);
            await QA.dialogUI.AsyncShowDialog(500635);
            // The music volume goes to 0, and 1 s later the fox clip plays as a sound effect
            // rather than as the music track.
            SoundManager.instance.ChangeMusicVolume(0, 1f);
            Util.DelayExecuteWithSecond(1, () =>
            {
                SoundManager.instance.PlayEffect("Music/5 Background/fox");
            });
            await Fox.instance.AsyncShow(foxH14Pos);
            await QA.dialogUI.AsyncShowDialog(500636);
            await Fox.instance.AsyncHide();
            // After the fox hides, the volume goes to 0 again, and 1 s later "2tansuo" restarts
            // and is raised to 1 before the story UI hides.
            SoundManager.instance.ChangeMusicVolume(0, 1f);
            await UniTask.Delay(TimeSpan.FromSeconds(1));
            SoundManager.instance.PlayMusic("Music/5 Background/2tansuo", 0);
            SoundManager.instance.ChangeMusicVolume(1f, 1f);
            GameController.manager.storyUI.Hide();
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }
	}
}
