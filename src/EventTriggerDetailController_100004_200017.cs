/*
 * Runs the scripted cutscenes for one story section, choosing a routine by event ID. HandleEvent
 * calls the base handler first. For some IDs it then looks up scene objects into locals: the
 * camera pose for M0 and the two boat skeletons for M5. It then starts the matching local async
 * routine without awaiting it. The routines drive Spine skeletons, DOTween moves, the camera,
 * dialogs and sounds, and record skeleton and model states in envInfo. Each routine calls
 * QA.eventTriggerCtrl.FinishEvent with the same eventId, though M0, M3 and M6 still do work after
 * that call.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Spine.Unity;
using Cysharp.Threading.Tasks;
using DG.Tweening;

public class EventTriggerDetailController_100004_200017 : EventTriggerBaseDetailController
{
    /// <summary>
    /// IDs not listed in the switch do nothing beyond the base call. Because every routine is async
    /// void, HandleEvent returns as soon as the chosen routine reaches its first await.
    /// </summary>
    public override void HandleEvent(string eventId)
    {
        base.HandleEvent(eventId);
        // These locals are captured by the local functions below. C# requires a captured local to
        // be definitely assigned where the local function is called, so each lookup has to stay in
        // its case ahead of the call that uses it.
        Vector3 cameraPos;
        Quaternion cameraRotation;
        SkeletonAnimation ylM5Skeleton;
        SkeletonAnimation ppM5Skeleton;
        switch (eventId)
        {
            case "M0":
                // The pose is read when the event fires. GameObject.Find returns null for a
                // missing name, which would throw here.
                cameraPos = GameObject.Find("EventM0CameraPos").transform.position;
                cameraRotation = GameObject.Find("EventM0CameraPos").transform.localRotation;
                M0();
                return;
            case "M1":
                M1();
                return;
            case "M1_1":
                M1_1();
                return;
            case "M2":
                M2();
                return;
            case "M3":
                M3();
                return;
            case "M5":
                // Child 0 of each named object is expected to carry the SkeletonAnimation, because
                // M5 calls SetAnimation on it without a null check.
                ylM5Skeleton = GameObject.Find("ChuanC_cc_YL").transform.GetChild(0).GetComponent<SkeletonAnimation>();
                ppM5Skeleton = GameObject.Find("ChuanC_cc_PP").transform.GetChild(0).GetComponent<SkeletonAnimation>();
                M5();
                return;
            case "M6":
                M6();
                return;
            case "M8":
                M8();
                return;
            case "M8_0":
                M8_0();
                return;
            case "M9":
                M9();
                return;
            case "M99":
                M99();
                return;
        }

        // Fixes the camera at the captured pose, runs the fall page and dialog 500560, then hides
        // both plane objects behind the loading screen. It also points the next-day message at
        // section 200018 before handing control back.
        async void M0()
        {
            GameController.manager.steamAchi.UnlockAchievements("Cheating Death");
            // Camera control is turned off so it cannot override the manual camera placement. It
            // is turned back on only at the very end of this routine.
            cameraControl.enabled = false;
            mainCamera.transform.position = cameraPos;
            mainCamera.fieldOfView = 40;
            mainCamera.transform.localRotation = cameraRotation;
            GameObject.Find("RainObject").transform.GetChild(0).gameObject.SetActiveFast(true);
            PlayerControl.instance.Hide(0);
            await UniTask.Delay(TimeSpan.FromSeconds(1.5f));
            // This call is not awaited, so the fade-out overlaps the page that opens next.
            GameController.manager.sceneLoadingUI.AsyncHide();
            await QA.interfaceUIMan.AsyncShowPage("ChapterThreeZCYFall");
            await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
            GameController.manager.storyUI.Show();
            await QA.dialogUI.AsyncShowDialog(500560);
            // Awaiting the loading screen means the planes and story UI are swapped while the view
            // is covered.
            await GameController.manager.sceneLoadingUI.AsyncShow();
            GameObject.Find("ZdsPlane").transform.GetChild(0).gameObject.SetActiveFast(false);
            GameObject.Find("ZcyPlane").transform.GetChild(0).gameObject.SetActiveFast(false);
            GameController.manager.envInfo.RegisterModelState("ZdsPlane", false);
            GameController.manager.envInfo.RegisterModelState("ZcyPlane", false);
            GameController.manager.storyUI.Hide();
            ((NextDayMidMsgInfo)GameController.manager.midMsgInfoDict["nextDay"]).changeSection = 200018;
            // The event is reported finished before the player reappears, so the last three
            // awaited steps run after completion.
            QA.eventTriggerCtrl.FinishEvent(eventId);
            await PlayerControl.instance.AsyncShow(PlayerControl.instance.transform.position);
            await UniTask.Delay(TimeSpan.FromSeconds(0.3f));
            await GameController.manager.sceneLoadingUI.AsyncHide();
            cameraControl.enabled = true;
        }

        // Shows the PP and YL skeletons and records their looping animations in envInfo. M2 later
        // unregisters those entries.
        async void M1()
        {
            GameController.manager.sceneLoadingUI.Hide();
            var ppGameObject = GameObject.Find("PPSkeletonAnimation").transform.GetChild(0).gameObject;
            var ylGameObject = GameObject.Find("YLSkeletonAnimation").transform.GetChild(0).gameObject;
            var ppM1Skeleton = ppGameObject.GetComponent<SkeletonAnimation>();
            var ylM1Skeleton = ylGameObject.GetComponent<SkeletonAnimation>();
            ppGameObject.SetActiveFast(true);
            ylGameObject.SetActiveFast(true);
            ppM1Skeleton.SetAnimation("idle", true);
            // A two-tick wait separates setting "idle" from switching to "Fade-back".
            await UniTask.Delay(TimeSpan.FromTicks(2));
            ppM1Skeleton.SetAnimation("Fade-back", true);
            ylM1Skeleton.SetAnimation("idle-long", true);
            GameController.manager.envInfo.RegisterSkeleton("PPSkeletonAnimation", ppGameObject.transform.position, "Fade-back", true, 1);
            GameController.manager.envInfo.RegisterSkeleton("YLSkeletonAnimation", ylGameObject.transform.position, "idle-long", true, 1);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Puts PP in "idle" while dialog 500537 plays, then restores the "Fade-back" loop that M1
        // registered.
        async void M1_1()
        {
            var ppGameObject = GameObject.Find("PPSkeletonAnimation").transform.GetChild(0).gameObject;
            var ppM1Skeleton = ppGameObject.GetComponent<SkeletonAnimation>();
            ppM1Skeleton.SetAnimation("idle", true);
            await QA.dialogUI.AsyncShowDialog(500537);
            ppM1Skeleton.SetAnimation("Fade-back", true);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Plays the backpack scene in stages. ZDS walks in, three wall pieces appear behind a
        // loading screen, and two dialogs run. After that the characters are repositioned and walk
        // out, and the WL skeleton is shown and registered in their place.
        async void M2()
        {
            GameController.manager.storyUI.Show();
            var wallObject = GameObject.Find("PlanGroupObject");
            var zdsGameObject = GameObject.Find("ZDSSkeletonAnimation").transform.GetChild(0).gameObject;
            var ppGameObject = GameObject.Find("PPSkeletonAnimation").transform.GetChild(0).gameObject;
            var ylGameObject = GameObject.Find("YLSkeletonAnimation").transform.GetChild(0).gameObject;
            ylGameObject.SetActiveFast(true);
            ppGameObject.SetActiveFast(true);
            zdsGameObject.SetActiveFast(true);
            var zdsSkeleton = zdsGameObject.GetComponent<SkeletonAnimation>();
            var ppSkeleton = ppGameObject.GetComponent<SkeletonAnimation>();
            var ylSkeleton = ylGameObject.GetComponent<SkeletonAnimation>();
            PlayerControl.instance.Show(PlayerControl.instance.transform.position);
            var zdsX = GameObject.Find("ZDSMovePos").transform.position.x;
            var ylIdlePos = GameObject.Find("YLIdlePos").transform.position;
            var ppIdlePos = GameObject.Find("PPIdlePos").transform.position;
            var ppMovePos = GameObject.Find("PPMovePos").transform.position;
            var zcyIdlePos = GameObject.Find("ZCYIdlePos").transform.position;
            zdsSkeleton.SetAnimation("walk-bao", true);
            // The duration is the distance divided by 8, which gives a constant speed of 8 units
            // per second. For example, a 16-unit gap takes 2 seconds.
            await zdsSkeleton.transform.DOMoveX(
                zdsX,
                Mathf.Abs(zdsSkeleton.transform.position.x - zdsX) / 8f)
                .SetEase(Ease.Linear);
            zdsSkeleton.SetAnimation("idle-bao", true);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            await GameController.manager.sceneLoadingUI.AsyncShow();
            PlayerControl.instance.Hide(0);
            zdsGameObject.SetActiveFast(false);
            ppGameObject.SetActiveFast(false);
            ylGameObject.SetActiveFast(false);
            // PlanGroupObject must have at least three children, or GetChild throws.
            for (var i = 0; i < 3; i++)
            {
                wallObject.transform.GetChild(i).gameObject.SetActiveFast(true);
            }

            // Scripted camera tweens run while player-driven camera control is off. Control is
            // restored near the end of this routine.
            cameraControl.enabled = false;
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/chairMove21");
            // The three chair sounds start at 0, 0.1 and 0.3 seconds, which layers them.
            Util.DelayExecuteWithSecond(0.1f, () =>
            {
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/ppchairs1");
            });
            Util.DelayExecuteWithSecond(0.3f, () =>
            {
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/chairs1");
            });
            // The camera moves to M2CameraPos0 over 0.75 × 2 = 1.5 seconds.
            await cameraControl.transform.DOMove(GameObject.Find("M2CameraPos0").transform.position, .75f * 2f)
                .SetEase(Ease.Linear);
            await UniTask.Delay(TimeSpan.FromSeconds(1));
            await GameController.manager.sceneLoadingUI.AsyncHide();
            await QA.dialogUI.AsyncShowDialog(500539);
            UnityAction<DialogContentInfo> backpackCallback = (info) =>
            {
                if (info.id == 601644)
                {
                    SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/The sound of taking away the backpack");
                }
            };
            QA.dialogUI.stopSpeakCallback += backpackCallback;
            await QA.dialogUI.AsyncShowDialog(500540);
            QA.dialogUI.stopSpeakCallback -= backpackCallback;
            await UniTask.Delay(TimeSpan.FromSeconds(0.38f));
            await GameController.manager.sceneLoadingUI.AsyncShow();

            for (var i = 0; i < 3; i++)
            {
                wallObject.transform.GetChild(i).gameObject.SetActiveFast(false);
            }

            zdsGameObject.SetActiveFast(true);
            ppGameObject.SetActiveFast(true);
            ylGameObject.SetActiveFast(true);
            // The bag skin and disabled running stay in effect until M3 sets PlayerSkin.None and
            // enableRun back to true.
            PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.Bag);
            PlayerControl.instance.enableRun = false;
            PlayerControl.instance.SetAnimation("idle-bao", true);
            PlayerControl.instance.Show(zcyIdlePos);
            ppSkeleton.SetAnimation("idle", true);
            ylSkeleton.SetAnimation("idle", true);
            zdsSkeleton.SetAnimation("idle", true);
            ppSkeleton.transform.position = ppIdlePos;
            ylSkeleton.transform.position = ylIdlePos;
            // A zero-duration DOScaleX negates the X scale, which flips ZDS to face the other way
            // at once.
            zdsSkeleton.transform.DOScaleX(zdsSkeleton.transform.localScale.x * -1, 0);
            await cameraControl.transform.DOMove(GameObject.Find("M2CameraPos1").transform.position, 0.38f).SetEase(Ease.Linear);
            // This call is not awaited, so the walk tweens below start while the loading screen is
            // still fading.
            GameController.manager.sceneLoadingUI.AsyncHide();
            zdsSkeleton.SetAnimation("walk", true);
            ppSkeleton.SetAnimation("walk", true);
            // The camera tween uses the same duration as PP's walk (distance divided by 6), so the
            // camera and PP arrive together. It targets the localPosition of M2CameraPos2 rather
            // than its world position.
            mainCamera.transform.DOMove(
                    GameObject.Find("M2CameraPos2").transform.localPosition,
                    Mathf.Abs(ppIdlePos.x - ppMovePos.x) / 6f
                 ).SetEase(Ease.Linear);
            zdsSkeleton.transform.DOMove(
                    ppIdlePos,
                    Mathf.Abs(ppIdlePos.x - zdsSkeleton.transform.position.x) / 8f
                 ).SetEase(Ease.Linear);
            // Only PP's tween is awaited. ZDS moves at speed 8 over its own distance, so it may
            // finish before or after PP does.
            await ppSkeleton.transform.DOMove(
                    ppMovePos,
                    Mathf.Abs(ppIdlePos.x - ppMovePos.x) / 6f
                 ).SetEase(Ease.Linear);
            zdsSkeleton.SetAnimation("idle", false);
            zdsSkeleton.gameObject.SetActiveFast(false);
            ppSkeleton.SetAnimation("idle", false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.38f));
            await QA.dialogUI.AsyncShowDialog(500542);
            // PP is flipped back, then PP and YL both walk to ppIdlePos at speed 8. Only YL's
            // tween is awaited.
            ppSkeleton.transform.DOScaleX(ppSkeleton.transform.localScale.x * -1, 0);
            ylSkeleton.SetAnimation("walk", true);
            ppSkeleton.SetAnimation("walk", true);
            ppSkeleton.transform.DOMove(
                ppIdlePos,
                Mathf.Abs(ppIdlePos.x - ppSkeleton.transform.position.x) / 8f
             ).SetEase(Ease.Linear);
            await ylSkeleton.transform.DOMove(
                ppIdlePos,
                Mathf.Abs(ppIdlePos.x - ylSkeleton.transform.position.x) / 8f
             ).SetEase(Ease.Linear);
            ylSkeleton.SetAnimation("idle", true);
            ppSkeleton.SetAnimation("idle", true);
            ppSkeleton.gameObject.SetActiveFast(false);
            ylSkeleton.gameObject.SetActiveFast(false);
            GameController.manager.storyUI.Hide();
            // These calls drop the PP and YL entries registered in M1, now that both characters
            // are hidden.
            GameController.manager.envInfo.UnRegisterSkeleton("PPSkeletonAnimation");
            GameController.manager.envInfo.UnRegisterSkeleton("YLSkeletonAnimation");
            var wlGameObject = GameObject.Find("WLSkeletonAnimation").transform.GetChild(0).gameObject;
            var wlSkeleton = wlGameObject.GetComponent<SkeletonAnimation>();
            wlGameObject.SetActiveFast(true);
            wlSkeleton.SetAnimation("ditou", false);
            cameraControl.enabled = true;
            // WL is recorded in envInfo with the non-looping "ditou" animation. M3 uses this same
            // WL object.
            GameController.manager.envInfo.RegisterSkeleton("WLSkeletonAnimation",
                wlSkeleton.transform.position, "ditou", false, 1);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Walks the bag-carrying player past WL and cross-fades WL between its two children. It
        // then restores the player's normal skin and loads scene "313".
        async void M3()
        {
            // This removes the AirWall model state that M6 registers when the player reaches
            // zcyIdlePos3.
            GameController.manager.envInfo.UnRegisterModelState("AirWall");
            GameController.manager.storyUI.Show();
            var zcyPos1 = GameObject.Find("ZCYPos1").transform.position;
            var zcyPos2 = GameObject.Find("ZCYPos2").transform.position;
            var wlObject = GameObject.Find("WLSkeletonAnimation").transform.GetChild(0).gameObject;
            var wlAnimation = wlObject.GetComponent<SkeletonAnimation>();
            var wlObject2 = GameObject.Find("WLSkeletonAnimation").transform.GetChild(1).gameObject;
            var wlAnimation2 = wlObject2.GetComponent<SkeletonAnimation>();
            PlayerControl.instance.SetAnimation("walk-bao", true);
            // WL raises its head only after the awaited move to zcyPos1 completes.
            await PlayerControl.instance.AsyncMoveToPos(zcyPos1, false);
            wlAnimation.SetAnimation("taitou", false);
            // After 2.667 seconds of real time, child 0 fades out and child 1 fades in and walks
            // to zcyPos2.x at 14 units per second. Meanwhile the player's unawaited move to
            // zcyPos2 is running.
            Util.DelayExecuteWithSecondsRealtime(2.667f, () =>
            {
                Util.FadeOutSkeleton(wlObject, "");
                Util.FadeInSkeleton(wlObject2, "");
                wlAnimation2.SetAnimation("walk", true);
                wlObject2.transform.DOMoveX(
                    zcyPos2.x,
                    Mathf.Abs(zcyPos2.x - wlAnimation2.transform.position.x) / 14f
                ).SetEase(Ease.Linear);
            });
            PlayerControl.instance.MoveToPos(zcyPos2, false);
            // A fixed 3-second wait, not completion of either move, decides when the loading
            // screen covers the scene.
            await UniTask.Delay(TimeSpan.FromSeconds(3));
            await GameController.manager.sceneLoadingUI.AsyncShow();
            wlObject.SetActiveFast(false);
            wlObject2.SetActiveFast(false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.3f));
            // The second sound is played from the first one's completion callback, so the two play
            // one after the other.
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/Freeing plus back suction air conditioner",
                false, 1f, 0f, () =>
                {
                    SoundManager.instance.PlayEffect(
                        "Music/3 ChapterThree/Section 4/Freeing plus back suction air conditioner01");
                });
            await UniTask.Delay(TimeSpan.FromSeconds(0.1f));
            PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.None);
            PlayerControl.instance.enableRun = true;
            // The event is finished before the scene load starts, 0.3 seconds later.
            QA.eventTriggerCtrl.FinishEvent(eventId);
            await UniTask.Delay(TimeSpan.FromSeconds(0.3f));
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/menGUixs");
            QA.sceneLoadMan.LoadScene("", "313");
        }

        // The two skeletons come from HandleEvent's "M5" case. The boat desk page opens after
        // dialog 500534, the phone sound and a 2-second wait.
        async void M5()
        {
            ylM5Skeleton.SetAnimation("idle", true);
            ppM5Skeleton.SetAnimation("idle", true);
            GameController.manager.storyUI.Show();
            await QA.dialogUI.AsyncShowDialog(500534);
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/The voice of the telephone connection");
            await UniTask.Delay(TimeSpan.FromSeconds(2f));
            await QA.interfaceUIMan.AsyncShowPage("ChapterThreeBoatDesk");
            GameController.manager.storyUI.Hide();
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Plays the scene where ZDS falls, with the camera moved by script. It ends by walking ZDS
        // toward zcyIdlePos and sealing the area with AirWall once the player reaches zcyIdlePos3.
        async void M6()
        {
            GameController.manager.storyUI.Show();
            SoundManager.instance.PlayMusic("Music/5 Background/Explore background music", 1f);
            var zdsBackGameObject = GameObject.Find("EventM6ZdsBack").transform.GetChild(0).gameObject;
            var zdsIdleGameObject = GameObject.Find("EventM6ZdsIdle").transform.GetChild(0).gameObject;
            var zcyIdleTransform = GameObject.Find("zcyIdlePos").transform;
            // The absolute X scale is kept so that the flips below set the facing sign directly,
            // whatever the starting sign. A negative X faces one way and a positive X restores the
            // other.
            var zdsIdleScale = Math.Abs(zdsIdleGameObject.transform.localScale.x);
            Util.FadeInSkeleton(zdsBackGameObject, "zhengli");
            var zdsBackSkeleton = zdsBackGameObject.GetComponent<SkeletonAnimation>();
            var zdsIdleSkeleton = zdsIdleGameObject.GetComponent<SkeletonAnimation>();
            zdsBackSkeleton.SetAnimation("zhengli", true);
            await QA.dialogUI.AsyncShowDialog(500818);
            await PlayerControl.instance.AsyncMoveToPos(GameObject.Find("zcyIdlePos4").transform.position, false);
            cameraControl.enabled = false;
            await mainCamera.transform.DOMove(GameObject.Find("cameraPos0").transform.position, 1f).SetEase(Ease.Linear);
            await QA.dialogUI.AsyncShowDialog(500526);
            await UniTask.Delay(TimeSpan.FromSeconds(1));
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/tuidaode");
            await QA.dialogUI.AsyncShowDialog(500527);
            Util.FadeOutSkeleton(zdsBackGameObject, "", 0.3f);
            await Util.AsyncFadeInSkeleton(zdsIdleGameObject, "idle-dao", 0.3f);
            zdsIdleGameObject.transform.localScale = new Vector3(-zdsIdleScale, zdsIdleScale, zdsIdleScale);
            await UniTask.Delay(TimeSpan.FromSeconds(1));
            UnityAction<DialogContentInfo> speakCallback = (info) =>
            {
                if (info.id == 601600)
                {
                    PlayerControl.instance.isAnimPlaying = true;
                    PlayerControl.instance.SetAnimation("shock", false);
                    mainCamera.transform.DOMove(GameObject.Find("cameraPos1").transform.position, 2f).SetEase(Ease.Linear);
                }

                if (info.id == 601602)
                {
                    zdsIdleGameObject.transform.localScale = new Vector3(zdsIdleScale, zdsIdleScale, zdsIdleScale);
                    zdsIdleGameObject.GetComponent<SkeletonAnimation>().SetAnimation("idle", true);
                }
            };
            QA.dialogUI.stopSpeakCallback += speakCallback;
            await QA.dialogUI.AsyncShowDialog(500528);
            PlayerControl.instance.isAnimPlaying = false;
            await QA.dialogUI.AsyncShowDialog(500529);
            cameraControl.enabled = true;
            // The move is not awaited. AirWall is activated and registered only when the player
            // arrives, which may be after the steps below have run.
            PlayerControl.instance.MoveToPos(GameObject.Find("zcyIdlePos3").transform.position, false, () =>
            {
                GameObject.Find("AirWall").transform.GetChild(0).gameObject.SetActiveFast(true);
                GameController.manager.envInfo.RegisterModelState("AirWall", true);
            });
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            zdsIdleSkeleton.SetAnimation("idle", false);
            // A fade duration of 0 switches ZDS to "walk" at once before it moves toward
            // zcyIdlePos over 2 seconds.
            await Util.AsyncFadeInSkeleton(zdsIdleGameObject, "walk", 0f);
            zdsIdleGameObject.transform.DOMove(zcyIdleTransform.position, 2f).SetEase(Ease.Linear);
            await QA.dialogUI.AsyncShowDialog(500531);
            QA.dialogUI.stopSpeakCallback -= speakCallback;
            QA.eventTriggerCtrl.FinishEvent(eventId);
            GameController.manager.storyUI.Hide();
        }

        // Fades the fox in, shows dialog 500536 and fades the fox out, awaiting each step before
        // finishing the event.
        async void M8()
        {
            await ChapterThreeFox.instance.AsyncOrdinaryFadeInFox();
            await QA.dialogUI.AsyncShowDialog(500536);
            await ChapterThreeFox.instance.AsyncOrdinaryFadeOutFox();
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Follows the same fox sequence as M8 but uses dialog 500775.
        async void M8_0()
        {
            await ChapterThreeFox.instance.AsyncOrdinaryFadeInFox();
            await QA.dialogUI.AsyncShowDialog(500775);
            await ChapterThreeFox.instance.AsyncOrdinaryFadeOutFox();
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Stops every sound effect and loop registration before hiding the loading screen. It then
        // restarts the exploration music.
        async void M9()
        {
            SoundManager.instance.StopAllEffect();
            SoundManager.instance.UnRegisterAllLoopEffect();
            await GameController.manager.sceneLoadingUI.AsyncHide();
            SoundManager.instance.PlayMusic("Music/5 Background/Explore background music", 1f);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Finishes the event straight away with no scripted steps.
        async void M99()
        {
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }
    }
}
