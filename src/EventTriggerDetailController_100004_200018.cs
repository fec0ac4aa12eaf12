/*
 * Runs the scripted steps of one story section: HandleEvent maps each event id string to a local
 * async routine. Each routine drives dialog, Spine skeleton fades, DOTween camera and character
 * moves, sounds and scene objects, then reports back through QA.eventTriggerCtrl.FinishEvent with
 * the same id. The routines share the inherited mainCamera and cameraControl, and turn manual
 * camera control off while they tween the camera, with some turning it back on at the end. Object
 * visibility changes are paired with envInfo RegisterModelState or UnRegisterModelState calls
 * under the same name, and N4 later unregisters several names that N3 and N6 registered. N4_1,
 * N4_2, N4_4 and N4_5 build on one another's lights and blockers and are meant to run in that
 * order.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Video;
using Cysharp.Threading.Tasks;
using InControl;
using System;
using System.Collections.Generic;
/// <summary>
/// 水区（第一次触碰） 
/// </summary>
public class EventTriggerDetailController_100004_200018 : EventTriggerBaseDetailController
{
    /// <summary>
    /// Plot branch record read from the midMsgInfoDict entry "plotBranch". N1_1 and N1_2 reassign
    /// it on each call and give its isRealDrug the same value they set on QA.plotBranchMan.info, so
    /// both copies agree.
    /// </summary>
    private PlotBranchInfoMidMsgInfo plotBranchInfoMidMsgInfo;
    /// <summary>
    /// Runs the base handling first, then starts the matching routine. Each routine is async void,
    /// so this method returns at the routine's first await, and the event ends only when the
    /// routine calls FinishEvent. An id with no case gets only the base handling, and no
    /// FinishEvent comes from here.
    /// </summary>
    public override void HandleEvent(string eventId)
    {
        base.HandleEvent(eventId);
        switch (eventId)
        {
            case "N0_1":
                N0_1();
                break;
            case "N0_2":
                N0_2();
                break;
            case "N0_3":
                N0_3();
                break;
            case "N0":
                N0();
                break;
            case "N1":
                N1();
                break;
            case "N1_1":
                N1_1();
                break;
            case "N1_2":
                N1_2();
                break;
            case "N2":
                N2();
                break;
            case "N2_1":
                N2_1();
                break;
            case "N3":
                N3();
                break;
            case "N3_0":
                N3_0();
                break;
            case "N3_1":
                N3_1();
                break;
            case "N4":
                N4();
                break;
            case "N4_1":
                N4_1();
                break;
            case "N4_2":
                N4_2();
                break;
            case "N4_3":
                N4_3();
                break;
            case "N4_4":
                N4_4();
                break;
            case "N4_5":
                N4_5();
                break;
            case "N5":
                N5();
                break;
            case "N6":
                N6();
                break;
            case "N99":
                N99();
                break;
        }

        // Stops all effects and looping effects, unregisters two plane model states and hides the
        // loading screen before the faded dialog starts.
        async void N0_1()
        {
            SoundManager.instance.StopAllEffect();
            SoundManager.instance.UnRegisterAllLoopEffect();
            GameController.manager.envInfo.UnRegisterModelState("ZdsPlane");
            GameController.manager.envInfo.UnRegisterModelState("ZcyPlane");
            GameController.manager.sceneLoadingUI.Hide();
            await ChapterThreeFox.instance.AsyncOrdinaryFadeInFox(); // 暗转
            await QA.dialogUI.AsyncShowDialog(500561);
            await ChapterThreeFox.instance.AsyncOrdinaryFadeOutFox(); // 明转
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Order of steps: faded dialog, a one-second camera pan, a message publish, a looping
        // effect with the TimeBackUI page, then a scene load five seconds later. The page stays up
        // for 0.5 seconds after LoadScene is called, and the event finishes without waiting for
        // the audio fade.
        async void N0_2()
        {
            await ChapterThreeFox.instance.AsyncOrdinaryFadeInFox();
            await QA.dialogUI.AsyncShowDialog(500581);
            await ChapterThreeFox.instance.AsyncOrdinaryFadeOutFox();
            // Manual camera control is switched off before the pan and is not switched back on in
            // this routine.
            cameraControl.enabled = false;
            await mainCamera.transform.DOMove(GameObject.Find("EventJ1CameraPos0").transform.position, 1f).SetEase(Ease.Linear);
            QA.msgHub.Publish(new ProjectorPassMessage("305"));
            await UniTask.Delay(TimeSpan.FromSeconds(1));
            SoundManager.instance.StopMusic();
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/sjnxjks", true);
            QA.normalUIMan.ShowPage(NormalUIType.TimeBackUI, new Dictionary<string, string> { { "index", "2" } }, false);
            await UniTask.Delay(TimeSpan.FromSeconds(5));
            QA.sceneLoadMan.LoadScene("301", "305", -1, false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            QA.normalUIMan.HidePage(NormalUIType.TimeBackUI, null);
            // The background track is started from the callback passed to the effect volume
            // change, not directly here.
            SoundManager.instance.ChangeEffectVolume("Music/3 ChapterThree/Section 5/sjnxjks", 0f, 1f, () =>
            {
                SoundManager.instance.PlayMusic("Music/5 Background/A secret cornerDark scene", 1f);
            }, Ease.Linear);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Fades in the apron skeleton on its "weiniao" animation and records it as shown. N0 later
        // records the same name as hidden.
        async void N0_3()
        {
            var eventN3ZDSApron = Util.Find<SkeletonAnimation>("EventN3ZDSApron", 0);
            Util.FadeInSkeleton(eventN3ZDSApron.gameObject, "weiniao");
            GameController.manager.envInfo.RegisterModelState("EventN3ZDSApron", true);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Keeps the story UI up for the whole step and waits for the player to reach the marker
        // before the dialog starts.
        async void N0()
        {
            GameController.manager.storyUI.Show();
            QA.taskMan.AddTaskId(300551);
            GameController.manager.envInfo.RegisterModelState("EventN3ZDSApron", false);
            await PlayerControl.instance.AsyncMoveToPos(GameObject.Find("EventN0MovePos0").transform.position, false);
            await QA.dialogUI.AsyncShowDialog(500562);
            GameController.manager.storyUI.Hide();
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Removes two tools first, then plays sounds and dialog in sequence. The character fades
        // in, walks to one marker, talks, turns, walks to a second marker and fades out.
        async void N1()
        {
            DataUtil.RemoveTool(1200098);
            DataUtil.RemoveTool(1200099);
            SkeletonAnimation eventN1ZDSNormal = Util.Find<SkeletonAnimation>("EventN1ZDSNormal", 0);
            GameController.manager.storyUI.Show();
            await SoundManager.instance.AsyncPlayEffect("Music/3 ChapterThree/Section 5/USBDrinking 8", false);
            await QA.dialogUI.AsyncShowDialog(500567);
            await SoundManager.instance.AsyncPlayEffect("Music/3 ChapterThree/Section 5/Receive letters", false);
            await SoundManager.instance.AsyncPlayEffect("Music/3 ChapterThree/Section 5/SFXWoodDoorOpen", false);
            Util.FadeInSkeleton(eventN1ZDSNormal.gameObject, "idle");
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            // Shows the player again at the position it already has.
            PlayerControl.instance.Show(PlayerControl.instance.transform.position);
            eventN1ZDSNormal.SetAnimation("walk", true);
            cameraControl.enabled = false;
            // Not awaited. The camera tween and the awaited 3.5-second walk below have the same
            // length, so both arrive together.
            mainCamera.transform.DOLocalMove(GameObject.Find("EventN1CameraPos0").transform.position, 3.5f).SetEase(Ease.Linear);
            await eventN1ZDSNormal.transform.DOMove(GameObject.Find("EventN1MovePos0").transform.position, 3.5f).SetEase(Ease.Linear);
            eventN1ZDSNormal.SetAnimation("idle", true);
            await QA.dialogUI.AsyncShowDialog(500568);
            // Negating scale x mirrors the skeleton so it faces back the way it came. Scale y and
            // z stay unchanged.
            eventN1ZDSNormal.transform.localScale = new Vector3(-eventN1ZDSNormal.transform.localScale.x, eventN1ZDSNormal.transform.localScale.y, eventN1ZDSNormal.transform.localScale.z);
            eventN1ZDSNormal.SetAnimation("walk", true);
            await eventN1ZDSNormal.transform.DOMove(GameObject.Find("EventN1MovePos1").transform.position, 3.5f).SetEase(Ease.Linear);
            Util.FadeOutSkeleton(eventN1ZDSNormal.gameObject, "");
            await QA.dialogUI.AsyncShowDialog(500569);
            GameController.manager.storyUI.Hide();
            // Camera control comes back only after the last dialog, undoing the earlier disable.
            cameraControl.enabled = true;
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Sets the drug branch flag to true in both the plot branch manager and the shared
        // plotBranch entry. N1_2 is identical except that it sets false, and both add the same
        // task id, so only the flag tells the branches apart.
        async void N1_1()
        {
            QA.taskMan.AddTaskId(300424);
            QA.plotBranchMan.info.isRealDrug = true;
            // The explicit cast throws InvalidCastException if the stored entry is of another
            // type.
            plotBranchInfoMidMsgInfo = (PlotBranchInfoMidMsgInfo)GameController.manager.midMsgInfoDict["plotBranch"];
            plotBranchInfoMidMsgInfo.plotBranchInfo.isRealDrug = true;
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void N1_2()
        {
            QA.taskMan.AddTaskId(300424);
            QA.plotBranchMan.info.isRealDrug = false;
            plotBranchInfoMidMsgInfo = (PlotBranchInfoMidMsgInfo)GameController.manager.midMsgInfoDict["plotBranch"];
            plotBranchInfoMidMsgInfo.plotBranchInfo.isRealDrug = false;
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // One character fades out while another walks off as the player walks to a marker. Then
        // comes a blurred-camera scene and a third character walking off. Last come two interface
        // pages whose callbacks move a character and the camera.
        async void N2()
        {
            GameController.manager.storyUI.Show();
            var eventSofaYL = GameObject.Find("EventSofaYL");
            var eventSofaPP = GameObject.Find("EventSofaPP");
            var eventSofaZDS = GameObject.Find("EventSofaZDS");
            var eventN2YLNormal = Util.Find<SkeletonAnimation>("EventN2YLNormal", 0);
            Util.FadeOutSkeleton(Util.Find<SkeletonAnimation>("EventN2ZDSNormal", 0).gameObject, "");
            var eventN2PPNormal = Util.Find<SkeletonAnimation>("EventN2PPNormal", 0);
            Util.FadeInSkeleton(eventN2PPNormal.gameObject, "walk");
            eventN2PPNormal.SetAnimation("walk", true);
            // Not awaited. The callback shows the player again wherever it stopped, while the walk
            // below is awaited.
            PlayerControl.instance.MoveToPos(GameObject.Find("EventN2MovePos1").transform.position, false, () => PlayerControl.instance.Show(PlayerControl.instance.transform.position));
            await eventN2PPNormal.gameObject.transform.DOMove(GameObject.Find("EventN2MovePos2").transform.position, 3.5f).SetEase(Ease.Linear);
            Util.FadeOutSkeleton(eventN2PPNormal.gameObject, "walk", 0.5f);
            // Shows the sofa's first child as the walking skeleton fades out over 0.5 seconds.
            eventSofaPP.transform.GetChild(0).gameObject.SetActiveFast(true);
            cameraControl.enabled = false;
            mainCamera.transform.position = GameObject.Find("EventN2CameraPos0").transform.position;
            await QA.dialogUI.AsyncShowDialog(500573);
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/vague", false);
            // Adds a blur filter to the camera with Size 1, which grows to 10.36 over 4 seconds.
            // The 2-second camera move and the 2-second delay below also add up to 4 seconds, so
            // the blur peaks as the wait ends.
            var blur = mainCamera.gameObject.AddComponent<CameraFilterPack_Blur_BlurHole>();
            blur.Size = 1f;
            blur._Radius = 0.138f;
            blur._CenterX = 0.55f;
            blur._CenterY = 0.65f;
            DOTween.To(() => blur.Size, x => blur.Size = x, 10.36f, 4f).SetEase(Ease.Linear);
            await mainCamera.transform.DOMove(GameObject.Find("EventN2CameraPos1").transform.position, 2f).SetEase(Ease.Linear);
            await UniTask.Delay(TimeSpan.FromSeconds(2));
            // Hides all three sofa children, and the standalone character skeleton fades in after
            // them.
            eventSofaZDS.transform.GetChild(0).gameObject.SetActiveFast(false);
            eventSofaPP.transform.GetChild(0).gameObject.SetActiveFast(false);
            eventSofaYL.transform.GetChild(0).gameObject.SetActiveFast(false);
            Util.FadeInSkeleton(eventN2YLNormal.gameObject, "idle");
            await QA.dialogUI.AsyncShowDialog(500574);
            SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 5/vague");
            // The blur is tweened back to its starting Size of 1 over 0.5 seconds and only then
            // disabled.
            await DOTween.To(() => blur.Size, x => blur.Size = x, 1f, 0.5f).SetEase(Ease.Linear);
            blur.enabled = false;
            await mainCamera.transform.DOMove(GameObject.Find("EventN2CameraPos2").transform.position, 0.5f).SetEase(Ease.Linear);
            await QA.dialogUI.AsyncShowDialog(500575);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            // First flip, which turns the character toward EventN2MovePos0. The page callback
            // below flips it again, so an x of 1 becomes -1 here and 1 there.
            eventN2YLNormal.transform.localScale = new Vector3(-eventN2YLNormal.transform.localScale.x, eventN2YLNormal.transform.localScale.y, eventN2YLNormal.transform.localScale.z);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            eventN2YLNormal.SetAnimation("walk", true);
            await eventN2YLNormal.transform.DOMove(GameObject.Find("EventN2MovePos0").transform.position, 4f).SetEase(Ease.Linear);
            Util.FadeOutSkeleton(eventN2YLNormal.gameObject, "");
            // Shows the TV child and registers its state. N5 later unregisters this name.
            GameObject.Find("ZhangDS_kt_tieTu4_dianShi").transform.GetChild(0).gameObject.SetActiveFast(true);
            GameController.manager.envInfo.RegisterModelState("ZhangDS_kt_tieTu4_dianShi", true);
            await UniTask.Delay(TimeSpan.FromSeconds(1.5));
            // The page runs this callback, which places the faded-in character at EventN2MovePos3,
            // flips it, eases the camera to a marker over 1 second and adds a task. The next
            // dialog waits until the page call completes.
            await QA.interfaceUIMan.AsyncShowPage("ChapterThreeTVFox", () =>
            {
                Util.FadeInSkeleton(eventN2YLNormal.gameObject, "idle");
                eventN2YLNormal.transform.position = GameObject.Find("EventN2MovePos3").transform.position;
                eventN2YLNormal.transform.localScale = new Vector3(-eventN2YLNormal.transform.localScale.x,
                    eventN2YLNormal.transform.localScale.y, eventN2YLNormal.transform.localScale.z);
                mainCamera.transform.DOLocalMove(GameObject.Find("EventN2CameraPos3").transform.position, 1);
                QA.taskMan.AddTaskId(300487);
            });
            await QA.dialogUI.AsyncShowDialog(500579);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            cameraControl.enabled = true;
            await QA.interfaceUIMan.AsyncShowPage("ChapterThreeTalk", () =>
            {
                Util.FadeOutSkeleton(eventN2YLNormal.gameObject, "");
            });
            GameController.manager.storyUI.Hide();
            // Unregisters the skeleton faded out at the start of this routine. The final task id
            // is added after FinishEvent has already been called.
            GameController.manager.envInfo.UnRegisterSkeleton("EventN2ZDSNormal");
            QA.eventTriggerCtrl.FinishEvent(eventId);
            QA.taskMan.AddTaskId(300425);
        }

        // Shows both sofa children and the meal child again. Only Meal has its model state
        // registered here.
        async void N2_1()
        {
            GameObject.Find("EventSofaYL").transform.GetChild(0).gameObject.SetActiveFast(true);
            GameObject.Find("EventSofaZDS").transform.GetChild(0).gameObject.SetActiveFast(true);
            GameObject.Find("Meal").transform.GetChild(0).gameObject.SetActiveFast(true);
            GameController.manager.envInfo.RegisterModelState("Meal", true);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Hides the backpack button and runs two black-screen cuts. The first places the player
        // and two characters. The second follows a flash and a sound, after which Dark is shown
        // and the duel page opens.
        async void N3()
        {
            GameUI.instance.ShowBackpackBtn = false;
            SkeletonAnimation eventN3YLNormal = Util.Find<SkeletonAnimation>("EventN3YLNormal", 0);
            SkeletonAnimation eventN3ZDSNormal = Util.Find<SkeletonAnimation>("EventN3ZDSNormal", 0);
            GameController.manager.storyUI.Show();
            await QA.dialogUI.AsyncShowDialog(500582);
            // Not awaited, so the walk runs while the loading screen fades in over 1 second. The
            // player is then hidden and shown again at EventN3MovePos1.
            PlayerControl.instance.AsyncMoveToPos(GameObject.Find("EventN3MovePos0").transform.position, false);
            await GameController.manager.sceneLoadingUI.AsyncShow(1f);
            PlayerControl.instance.Hide(0f);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            cameraControl.enabled = false;
            mainCamera.transform.position = GameObject.Find("EventN3CameraPos2").transform.position;
            PlayerControl.instance.Show(GameObject.Find("EventN3MovePos1").transform.position);
            Util.FadeInSkeleton(eventN3YLNormal.gameObject, "idle");
            Util.FadeInSkeleton(eventN3ZDSNormal.gameObject, "idle");
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            await GameController.manager.sceneLoadingUI.AsyncHide(1f, 0f);
            await QA.dialogUI.AsyncShowDialog(500584);
            await QA.dialogUI.AsyncShowDialog(500604);
            // The character is deactivated while the camera pans to EventN3CameraPos3 and back. It
            // is then reactivated, already placed at EventN3MovePos2.
            eventN3ZDSNormal.gameObject.SetActiveFast(false);
            await mainCamera.transform.DOMove(GameObject.Find("EventN3CameraPos3").transform.position, 1f).SetEase(Ease.Linear);
            await QA.dialogUI.AsyncShowDialog(500604);
            await UniTask.Delay(TimeSpan.FromSeconds(1));
            await mainCamera.transform.DOMove(GameObject.Find("EventN3CameraPos2").transform.position, 1f).SetEase(Ease.Linear);
            eventN3ZDSNormal.gameObject.SetActiveFast(true);
            eventN3ZDSNormal.transform.position = GameObject.Find("EventN3MovePos2").transform.position;
            await QA.dialogUI.AsyncShowDialog(500585);
            await QA.dialogUI.AsyncShowDialog(500586);
            // Not awaited. The 2-second camera move overlaps the 0.5-second delay and the 2-second
            // walk that follow.
            mainCamera.transform.DOMove(GameObject.Find("EventN3CameraPos3").transform.position, 2f);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            eventN3ZDSNormal.SetAnimation("walk", true);
            await eventN3ZDSNormal.transform.DOMove(GameObject.Find("EventN3MovePos3").transform.position, 2f).SetEase(Ease.Linear);
            eventN3ZDSNormal.SetAnimation("idle", true);
            GameController.manager.cameraEffect.ThunderLightEffect(2);
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Bulb explosion", false);
            await GameController.manager.sceneLoadingUI.AsyncShow(1f);
            Util.FadeOutSkeleton(eventN3YLNormal.gameObject, "");
            Util.FadeOutSkeleton(eventN3ZDSNormal.gameObject, "");
            await UniTask.Delay(TimeSpan.FromSeconds(0.8));
            // Shows and registers Dark's child. N4 later unregisters Dark.
            GameObject.Find("Dark").transform.GetChild(0).gameObject.SetActiveFast(true);
            GameController.manager.envInfo.RegisterModelState("Dark", true);
            QA.interfaceUIMan.ShowPage("ChapterFourDuel");
            // The 0.2-second fade-out is not awaited, so camera control and the 1-second delay
            // start alongside it.
            GameController.manager.sceneLoadingUI.AsyncHide(0.2f, 0f);
            cameraControl.enabled = true;
            await UniTask.Delay(TimeSpan.FromSeconds(1));
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Nothing here is awaited: the music fade, the looping effect and the continuous UI camera
        // shake keep running after FinishEvent returns at once.
        async void N3_0()
        {
            SoundManager.instance.ChangeMusicVolume(0f, 2f, null);
            GameObject.Find("EventN3OBJ").transform.GetChild(0).gameObject.SetActiveFast(true);
            GameController.manager.envInfo.RegisterModelState("EventN3OBJ", true);
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/asdas54", true);
            GameController.manager.cameraEffect.PlayAlwaysShake(0.005f, 0.005f, 10f, RalnoVik.CameraType.UI_CAMERA);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void N3_1()
        {
            // Shows a single dialog and finishes when it closes.
            await QA.dialogUI.AsyncShowDialog(500784);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Hides the player and tweens the camera to a marker. It then covers the screen, switches
        // the chapter and section, locks some input and loads scene 401. Last, it clears model
        // states left by earlier steps.
        async void N4()
        {
            await PlayerControl.instance.AsyncHide(0.5f);
            cameraControl.enabled = false;
            // Dialog is not awaited, so the camera move and rotation run while it is on screen.
            QA.dialogUI.ShowDialog(500824, null);
            Transform cameraPos = GameObject.Find("EventN4CameraPos0").transform;
            // The rotation tween targets the marker's euler angles and runs for the same 2 seconds
            // as the awaited move, so both end together.
            DOTween.To(() => mainCamera.transform.rotation, (Quaternion x) => mainCamera.transform.rotation = x, cameraPos.rotation.eulerAngles, 2f);
            await mainCamera.transform.DOMove(cameraPos.position, 2f).SetEase(Ease.Linear);
            await UniTask.Delay(TimeSpan.FromSeconds(2));
            QA.taskMan.AddTaskId(300622);
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/asjxnqw", false);
            SoundManager.instance.UnRegisterAllLoopEffect();
            GameController.manager.sceneLoadingUI.Show(null, -1f);
            // Chapter and section fields are switched before the scene load begins.
            GameController.manager.envInfo.curChapter = 100005;
            GameController.manager.envInfo.curSection = 200019;
            // The whole input lock is skipped when layer is null. Nothing in this routine turns
            // these keys or buttons back on.
            if (GameUI.instance.layer != null)
            {
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
                GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, false);
                GameUI.instance.layer.SetHandleEnableState((InputControlType)308, false);
            }
            await UniTask.Delay(TimeSpan.FromSeconds(1.5));
            SoundManager.instance.StopAllEffect();
            // Awaited, so the cleanup below runs only once the load of scene 401 has completed.
            await QA.sceneLoadMan.WaitForLoadScene("", "401", -1, false);
            // Resets prohibitRightMove, which N6 set. The names unregistered next include Dark
            // from N3, and Myna, NormalFloor, BloodFloor and DoorLight from N6.
            PlayerControl.instance.prohibitRightMove = false;
            GameController.manager.sceneLoadingUI.Hide();
            GameController.manager.envInfo.UnRegisterModelState("SnowTV");
            GameController.manager.envInfo.UnRegisterModelState("Dark");
            GameController.manager.envInfo.UnRegisterModelState("Myna");
            GameController.manager.envInfo.UnRegisterModelState("NormalFloor");
            GameController.manager.envInfo.UnRegisterModelState("BloodFloor");
            GameController.manager.envInfo.UnRegisterModelState("DoorLight");
            GameController.manager.steamAchi.UnlockAchievements("The struggle beast");
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Moves the camera setting's rightTrans to the current camera position and turns on the
        // first light under Dark, which N4_2 then flickers.
        async void N4_1()
        {
            SceneSetting.instance.cameraSetting.rightTrans.position = mainCamera.transform.position;
            GameObject.Find("Dark").transform.GetChild(0).GetChild(0).gameObject.SetActiveFast(true);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void N4_2()
        {
            // The snow screen is turned off only if EventTVScreenSnow exists. The other Find calls
            // in this routine expect their objects to be present.
            GameObject tvScreenSnow = GameObject.Find("EventTVScreenSnow");
            if (tvScreenSnow != null)
            {
                tvScreenSnow.transform.GetChild(0).gameObject.SetActiveFast(false);
                GameController.manager.envInfo.UnRegisterModelState("EventTVScreenSnow");
            }
            SceneSetting.instance.cameraSetting.rightTrans.position = mainCamera.transform.position;
            GameObject.Find("EventN4Block0").SetActiveFast(true);
            // Flicker runs off, on, off, on in 0.2-second steps, then waits 0.4 seconds more. That
            // makes 1.0 second in total before the second light, child 1 of Dark's first child, is
            // enabled.
            GameObject lightFirst = GameObject.Find("Dark").transform.GetChild(0).GetChild(0).gameObject;
            SoundManager.instance.PlayEffect("Music/0 Prologue/Electroacoustic", false);
            lightFirst.SetActiveFast(false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.2));
            lightFirst.SetActiveFast(true);
            await UniTask.Delay(TimeSpan.FromSeconds(0.2));
            lightFirst.SetActiveFast(false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.2));
            lightFirst.SetActiveFast(true);
            await UniTask.Delay(TimeSpan.FromSeconds(0.4));
            GameObject.Find("Dark").transform.GetChild(0).GetChild(1).gameObject.SetActiveFast(true);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void N4_3()
        {
            // Only reports completion, with no scene change.
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void N4_4()
        {
            // Shows the ball tinted from a hex colour string, waits for its show animation and
            // then stops its rotation.
            GameObject ball = GameObject.Find("Ball").transform.GetChild(0).gameObject;
            ball.SetActiveFast(true);
            ball.GetComponent<SpriteRenderer>().color = Util.GetColorFromString("#D2D1D1");
            await ball.GetComponent<YLBallAnimation>().AsyncShow();
            ball.GetComponent<YLBallAnimation>().startRotate = false;
            await QA.dialogUI.AsyncShowDialog(500823);
            // Once the dialog ends, this turns off the first light, moves rightTrans again and
            // enables the second blocker.
            GameObject.Find("Dark").transform.GetChild(0).GetChild(0).gameObject.SetActiveFast(false);
            SceneSetting.instance.cameraSetting.rightTrans.position = mainCamera.transform.position;
            GameObject.Find("EventN4Block1").SetActiveFast(true);
            // Same 1.0-second flicker as in N4_2, applied to the second light. N4_5 then turns
            // that light off.
            GameObject lightSecond = GameObject.Find("Dark").transform.GetChild(0).GetChild(1).gameObject;
            SoundManager.instance.PlayEffect("Music/0 Prologue/Electroacoustic", false);
            lightSecond.SetActiveFast(false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.2));
            lightSecond.SetActiveFast(true);
            await UniTask.Delay(TimeSpan.FromSeconds(0.2));
            lightSecond.SetActiveFast(false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.2));
            lightSecond.SetActiveFast(true);
            await UniTask.Delay(TimeSpan.FromSeconds(0.4));
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void N4_5()
        {
            // Turns off the second light and enables the third blocker, so that EventN4Block0, 1
            // and 2 end up enabled in turn.
            GameObject.Find("Dark").transform.GetChild(0).GetChild(1).gameObject.SetActiveFast(false);
            SceneSetting.instance.cameraSetting.rightTrans.position = mainCamera.transform.position;
            GameObject.Find("EventN4Block2").SetActiveFast(true);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void N5()
        {
            // Clears the TV model state that N2 registered.
            GameController.manager.envInfo.UnRegisterModelState("ZhangDS_kt_tieTu4_dianShi");
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void N6()
        {
            // Unlocks an achievement and moves rightTrans to the one under Transform (WallR). It
            // then blacks out ambient light and lightmaps, turns off the three light groups, swaps
            // the floor and other objects, fades in and restricts player movement.
            GameController.manager.steamAchi.UnlockAchievements("Fatal Blow");
            GameObject.Find("CameraSetting").transform.Find("RightTrans").position = GameObject.Find("Transform (WallR)").transform.Find("RightTrans").position;
            cameraControl.enabled = true;
            RenderSettings.ambientLight = Color.black;
            // The lightmap array keeps its length but each entry becomes an empty LightmapData, so
            // 3 lightmaps become 3 empty entries. With none, an empty array is assigned.
            int lightmapCount = LightmapSettings.lightmaps.Length;
            LightmapData[] emptyLightmaps = new LightmapData[lightmapCount];
            for (int i = 0; i < lightmapCount; i++)
            {
                emptyLightmaps[i] = new LightmapData();
            }
            LightmapSettings.lightmaps = emptyLightmaps;
            GameObject light = GameObject.Find("Light");
            light.transform.Find("RealTime").gameObject.SetActiveFast(false);
            light.transform.Find("Baked").gameObject.SetActiveFast(false);
            light.transform.Find("Mixed").gameObject.SetActiveFast(false);
            // Each object switch is paired with a model state of the same name and flag. N4 later
            // unregisters these names.
            GameObject.Find("BloodFloor").transform.GetChild(0).gameObject.SetActiveFast(true);
            GameController.manager.envInfo.RegisterModelState("BloodFloor", true);
            GameObject.Find("NormalFloor").transform.GetChild(0).gameObject.SetActiveFast(false);
            GameController.manager.envInfo.RegisterModelState("NormalFloor", false);
            GameObject.Find("Myna").transform.GetChild(0).gameObject.SetActiveFast(false);
            GameController.manager.envInfo.RegisterModelState("Myna", false);
            GameObject.Find("DoorLight").transform.GetChild(0).gameObject.SetActiveFast(true);
            GameController.manager.envInfo.RegisterModelState("DoorLight", true);
            await GameController.manager.sceneLoadingUI.AsyncHide(1f, 0f);
            // Running is disabled and right movement is blocked. N4 sets prohibitRightMove back to
            // false.
            PlayerControl.instance.enableRun = false;
            PlayerControl.instance.prohibitRightMove = true;
            // Activates the TV child, which is reached through its VideoPlayer component, and
            // registers its state as shown.
            GameObject.Find("NormalTV").transform.GetChild(0).gameObject.GetComponent<VideoPlayer>().gameObject.SetActiveFast(true);
            GameController.manager.envInfo.RegisterModelState("NormalTV", true);
            // Dialog is not awaited. The story UI is hidden after a fixed 2 seconds and a task is
            // added before the event finishes.
            QA.dialogUI.ShowDialog(500587, null);
            await UniTask.Delay(TimeSpan.FromSeconds(2));
            GameController.manager.storyUI.Hide();
            QA.taskMan.AddTaskId(300427);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void N99()
        {
            // Only reports completion, like N4_3.
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }
    }
}
