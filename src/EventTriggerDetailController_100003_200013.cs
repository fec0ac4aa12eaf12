/*
 * Runs the scripted story beats for one scene group, selected by an event id string. HandleEvent
 * always calls the base handler first, then sends known ids to local functions; any id not listed
 * does nothing more here. Those functions capture eventId so they can report completion through
 * FinishEvent. They drive shared scene objects found by name, the player, the camera, music and
 * the dialog UI. The chase steps spawn the chaser, store a retry action in gameEndUI that calls
 * ReplayWYChase, and register a catch callback that opens the game-over page.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;

public class EventTriggerDetailController_100003_200013 : EventTriggerBaseDetailController
{
    public override void HandleEvent(string eventId)
    {
        base.HandleEvent(eventId);
        // The handlers are started without being awaited, so HandleEvent returns as soon as each
        // async handler reaches its first await. I5 and I6 share one handler, which tells them
        // apart by reading eventId.
        switch (eventId)
        {
            case "I0":
                HandleI0();
                break;
            case "I1":
                HandleI1();
                break;
            case "I2":
                HandleI2();
                break;
            case "I3":
                HandleI3();
                break;
            case "I5":
            case "I6":
                HandleI5AndI6();
                break;
            case "I8":
                HandleI8();
                break;
            case "I9":
                HandleI9();
                break;
            case "I11":
                HandleI11();
                break;
            case "I13":
                HandleI13();
                break;
            case "I12":
                HandleI12();
                break;
            case "I14":
                HandleI14();
                break;
            case "I15":
                HandleI15();
                break;
            case "I16":
                HandleI16();
                break;
        }

        // Returns UniTask rather than void, but the switch above does not await it. Every
        // GameObject.Find here runs before the first await, so each named object must already be
        // active in the scene when the event fires.
        async Cysharp.Threading.Tasks.UniTask HandleI0()
        {
            GameObject zcyI0Sit = GameObject.Find("EventI0ZcySit").transform.GetChild(0).gameObject;
            GameObject zypI0Sit = GameObject.Find("EventI0ZypSit").transform.GetChild(0).gameObject;
            GameObject zypI0Package = GameObject.Find("ZypPackage").transform.GetChild(0).gameObject;
            Vector3 cameraI0Pos = GameObject.Find("EventI0CameraPos").transform.position;
            Vector3 zcyI0Pos = GameObject.Find("EventI0ZcyPos").transform.position;
            SkeletonAnimation zcyI0SitSkeleton = zcyI0Sit.GetComponent<SkeletonAnimation>();
            SkeletonAnimation zypI0SitSkeleton = zypI0Sit.GetComponent<SkeletonAnimation>();
            // 确保 Zyp 包的材质是不透明的
            GameObject.Find("ZypPackage").transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sharedMaterial.DOFade(1, 0);

            // Camera control stays off until the player is shown again, so the jump to cameraI0Pos
            // below is not overridden. The loading screen is shown first to hide that jump.
            cameraControl.enabled = false;
            await GameController.manager.sceneLoadingUI.AsyncShow();
            // 等待一段时间，确保场景已经加载
            await Cysharp.Threading.Tasks.UniTask.Delay(delayTimeSpan: TimeSpan.FromSeconds(0.68));
            // 秒到达玩法位置
            cameraControl.transform.position = cameraI0Pos;

            PlayerControl.instance.Hide(0);
            zcyI0SitSkeleton.gameObject.SetActiveFast(true);
            zypI0SitSkeleton.gameObject.SetActiveFast(true);
            zcyI0SitSkeleton.SetAnimation("2nd-1");
            zcyI0SitSkeleton.SetAnimationSkin("white");
            zypI0SitSkeleton.SetAnimation("idle-sit");

            await Cysharp.Threading.Tasks.UniTask.Delay(TimeSpan.FromSeconds(1));

            await QA.dialogUI.AsyncShowDialog(500375);
            await GameController.manager.sceneLoadingUI.AsyncHide();
            SoundManager.instance.PlayMusic("Music/5 Background/2tansuo");
            SoundManager.instance.ChangeMusicVolume(1, 5);
            GameController.manager.storyUI.Show();

            await Cysharp.Threading.Tasks.UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            await QA.dialogUI.AsyncShowDialog(500376);
            // The loading screen goes up again to cover the switch back to the player. It stays up
            // through the hiding of the seated figures, the ambient cleanup and dialog 500422, and
            // comes down only after the darker scene is ready.
            await GameController.manager.sceneLoadingUI.AsyncShow();
            PlayerControl.instance.Show(zcyI0Pos);
            cameraControl.enabled = true;
            zypI0SitSkeleton.gameObject.SetActiveFast(false);
            zcyI0SitSkeleton.gameObject.SetActiveFast(false);

            // 停止环境音
            SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 1/Cicada chirping outside the Children's Palace");
            SoundManager.instance.StopEffect("Music/5 Background/News outside the Children's Palace");
            SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 1/Birds chirping outside the Children's Palace");

            // Records the package as hidden in envInfo before it is deactivated, so the stored
            // state matches what is on screen.
            GameController.manager.envInfo.RegisterModelState("ZypPackage", false);
            GameObject.Find("Event208_100003_200013(Clone)").GetComponent<SceneBeautify>().Dark208();
            zypI0Package.SetActiveFast(false);
            // 停止上一个BGM
            SoundManager.instance.ChangeMusicVolume(0, 1);
            await Cysharp.Threading.Tasks.UniTask.Delay(TimeSpan.FromSeconds(3));

            await QA.dialogUI.AsyncShowDialog(500422);

            SoundManager.instance.PlayMusic("Music/5 Background/A secret cornerDark scene");
            SoundManager.instance.ChangeMusicVolume(1, 5);
            await GameController.manager.sceneLoadingUI.AsyncHide();
            await QA.dialogUI.AsyncShowDialog(500377);


            // Completion is reported only after the whole scripted sequence and the last dialog
            // have been awaited.
            QA.eventTriggerCtrl.FinishEvent(eventId);
            GameController.manager.storyUI.Hide();
        }

        async Cysharp.Threading.Tasks.UniTask HandleI1()
        {
            GameObject zcyI0Steal = GameObject.Find("EventI0ZcySteal").transform.GetChild(0).gameObject;
            GameObject mascot = GameObject.Find("ShaoNG_wj_pian_jiXiangWu4");
            SkeletonAnimation zcyI0StealSkeleton = zcyI0Steal.GetComponent<Spine.Unity.SkeletonAnimation>();

            PlayerControl.instance.Hide(0);
            zcyI0Steal.SetActiveFast(true);
            zcyI0StealSkeleton.SetAnimation("ZCYopendoorNO2");
            // The figure fades in with the "Sketch" setting over 0.2 s and is shown in place of
            // the player, who was hidden above.
            await Util.AsyncFadeInSkeleton(zcyI0StealSkeleton.gameObject, "Sketch", 0.2f);
            await UniTask.Delay(TimeSpan.FromSeconds(1.5f));
            Util.MoveToBackpack(mascot.transform, 1200077);
            Material mascotEyeMaterial = GameObject.Find("jixiangwuEye").GetComponent<MeshRenderer>().material;
            await UniTask.Delay(TimeSpan.FromSeconds(1.0f));
            Sequence eyeSequence = DOTween.Sequence();
            // The emission ramps over 1.5 s to the base red times 2^2.5 (about 5.66). Then 20
            // linear steps of 0.2 s each jump to a random factor between 2^2 = 4 and 2^2.5, giving
            // 4 s of flicker.
            eyeSequence.Append(mascotEyeMaterial.DOColor(new Color(0.7490196f, 0f, 0f) * Mathf.Pow(2, 2.5f), "_EmissionColor", 1.5f).SetEase(Ease.Linear));
            for (int i = 0; i < 20; i++)
            {
                eyeSequence.Append(mascotEyeMaterial.DOColor(new Color(0.7490196f, 0f, 0f) * Mathf.Pow(2, UnityEngine.Random.Range(2f, 2.5f)), "_EmissionColor", 0.2f).SetEase(Ease.Linear));
            }
            eyeSequence.Play();
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Red Eye Horror Sound Effect");
            zcyI0StealSkeleton.SetAnimation("ZCYopendoorNO3", false);
            await UniTask.Delay(TimeSpan.FromSeconds(4.0f));
            // The sequence is killed 4.2 s after Play (0.2 s plus 4.0 s), while the planned run is
            // 5.5 s, so the flicker stops partway. The glow then fades over 1 s to red times
            // 2^-10, about 0.001, which is close to black.
            eyeSequence.Kill();
            mascotEyeMaterial.DOColor(new Color(0.7490196f, 0f, 0f) * Mathf.Pow(2, -10), "_EmissionColor", 1.0f).SetEase(Ease.Linear);
            await UniTask.Delay(TimeSpan.FromSeconds(1.0f));

            await QA.dialogUI.AsyncShowDialog(500380);
            Util.FadeOutSkeleton(zcyI0Steal, "Sketch", 0.2f);
            // This call is not awaited, so FinishEvent runs while the player is still fading back
            // in.
            PlayerControl.instance.AsyncShow(zcyI0Steal.transform.position, 1f, 0.2f);
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        async void HandleI2()
        {
            Vector3 wyI2IdlePos = GameObject.Find("EventI2WyIdlePos").transform.position;
            Transform wyI2MovePos = GameObject.Find("EventI2WyMovePos").transform;
            GameObject wyI2Retreat = GameObject.Find("EventI2ZcyRetreat").transform.GetChild(0).gameObject;
            Vector3 zcyI2Pos = GameObject.Find("EventI2ZcyPos").transform.position;
            Vector3 wyI2RetreatPos = GameObject.Find("EventH2ZcyRetreatPos").transform.position;
            Spine.Unity.SkeletonAnimation wyI2RetreatSkeleton = wyI2Retreat.GetComponent<Spine.Unity.SkeletonAnimation>();
            NavMeshAgent navMeshAgent = wyI2Retreat.GetComponent<NavMeshAgent>();
            Transform wyI2Bei = GameObject.Find("EventI2ZCYBei").transform.GetChild(0);
            WangyaoController200013 wyMoveController = QA.npcMan.ShowWangyao(wyI2IdlePos);
            // Stores the retry action for this stage of the chase. Replaying removes tasks from
            // 10802 and reloads from "Dead" to "201".
            GameController.manager.gameEndUI.SetContent(() => { ReplayWYChase(10802, false, "Dead", "201", "Music/5 Background/A secret cornerDark scene"); });
            // Until the final dialog callback sets this flag, a catch does nothing. This lets the
            // chaser reach the player during the scripted approach without ending the game.
            bool canCatch = false;
            wyMoveController.SetCatchCallback(() =>
            {
                if (canCatch)
                {
                    QA.normalUIMan.ShowPage(NormalUIType.GameOverUI, new Dictionary<string, string> { { "type", "GameOverUIWY" } });
                }
            });

            PlayerControl.instance.Hide(0);
            Util.FadeInSkeleton(wyI2Bei.gameObject, "Sketch", 0f);
            GameController.manager.storyUI.Show();
            await QA.dialogUI.AsyncShowDialog(500410);
            Util.FadeOutSkeleton(wyI2Bei.gameObject, "Sketch", 0f);
            await PlayerControl.instance.AsyncShow(zcyI2Pos, 1f);

            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

            await PlayerControl.instance.AsyncHide(0);
            wyI2RetreatSkeleton.gameObject.SetActiveFast(true);
            wyI2RetreatSkeleton.SetAnimation("ZCYrecedeNO1", true);
            // These limits restrict the looping retreat animation to the span between 3 and 10 on
            // the track while the NavMesh agent walks to the retreat point. Setting timeScale to 0
            // on arrival freezes the pose during dialog 500411.
            wyI2RetreatSkeleton.AnimationState.GetCurrent(0).AnimationStart = 3;
            wyI2RetreatSkeleton.AnimationState.GetCurrent(0).AnimationEnd = 10;
            await navMeshAgent.AsyncMoveToPos(wyI2RetreatPos);
            wyI2RetreatSkeleton.timeScale = 0;
            await QA.dialogUI.AsyncShowDialog(500411);

            wyMoveController.CanMove(wyI2MovePos, false, 5f, 0.7f);
            // The camera follows the chaser while it walks toward wyI2MovePos.
            this.cameraControl.ChangeTarget(wyMoveController.gameObject, wyMoveController.cameraTransform.gameObject, wyMoveController.navMeshAgent);

            await UniTask.Delay(TimeSpan.FromSeconds(3d));
            PlayerControl.instance.Show(wyI2Retreat.gameObject.transform.position, 1f);
            wyI2RetreatSkeleton.gameObject.SetActiveFast(false);
            const float WYMovementSpeed = 5f;

            wyMoveController.CanMove(wyI2MovePos, false, WYMovementSpeed, 0.7f);
            // The wait is the chaser's remaining distance divided by its speed. For example, a
            // distance of 10 at speed 5 gives a 2 s wait, which roughly matches its arrival time.
            await UniTask.Delay(TimeSpan.FromSeconds(Mathf.Abs(Vector3.Distance(wyI2MovePos.position, wyMoveController.transform.position)) / WYMovementSpeed));

            // The camera's new x is its current x plus half the absolute horizontal gap to the
            // player, so the shift always points toward +x. For example, a camera at x 0 and a
            // player at x 4 gives a target x of 2.
            float cameraTargetX = this.mainCamera.transform.position.x + Mathf.Abs(this.mainCamera.transform.position.x - PlayerControl.instance.transform.position.x) / 2;
            this.cameraControl.enabled = false;
            this.mainCamera.transform.DOMove(new Vector3(cameraTargetX, this.mainCamera.transform.position.y, this.mainCamera.transform.position.z), 1).SetEase(Ease.Linear);
            // Everything after this dialog runs in its callback. That includes restoring the
            // camera to the player, finishing the event, starting the chase at speed 8 and arming
            // canCatch.
            QA.dialogUI.ShowDialog(500412, () =>
            {
                this.cameraControl.enabled = true;
                this.cameraControl.ChangeTarget(PlayerControl.instance.gameObject, PlayerControl.instance.cameraTarget.gameObject, PlayerControl.instance.navMeshAgent);
                // CameraManager is pointed at this controller again, after the chaser had been the
                // camera target.
                CameraManager.instance.cameraControl = this.cameraControl;

                QA.eventTriggerCtrl.FinishEvent(eventId);
                GameController.manager.storyUI.Hide();

                SoundManager.instance.PlayMusic("Music/5 Background/Before Wang Yao Chases the Toilet");
                SoundManager.instance.ChangeMusicVolume(1, 3);
                wyMoveController.CanMove(PlayerControl.instance.transform, true, 8f);
                GameController.manager.isRunning = true;
                canCatch = true;

                GameUI.instance.ShowBackpackBtn = false; // 屏蔽背包按钮

                // The layer can be null, so the key and controller lockouts apply only when it
                // exists. The backpack button is hidden either way.
                if (GameUI.instance.layer != null)
                {
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);//按键 Tab
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);//按键 ESC
                    GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Action4, false);
                    GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.RightCommand, false);
                }
            });
        }

        async void HandleI3()
        {
            GameUI.instance.ShowBackpackBtn = false; // 屏蔽背包按钮
            // FinishEvent runs before the chaser spawns, so this chase has no scripted lead-in. A
            // catch shows the game-over page at once, because there is no guard flag like canCatch
            // in HandleI2.
            QA.eventTriggerCtrl.FinishEvent(eventId);
            var wyPos = GameObject.Find("EventI3WyIdlePos").transform;
            WangyaoController200013 wyMoveController = QA.npcMan.ShowWangyao(wyPos.position);
            wyMoveController.CanMove(PlayerControl.instance.transform, true, 8f);
            GameController.manager.gameEndUI.SetContent(() => { ReplayWYChase(10803, true, "201", "202", "Music/5 Background/Before Wang Yao Chases the Toilet"); });
            wyMoveController.SetCatchCallback(() =>
            {
                QA.normalUIMan.ShowPage(NormalUIType.GameOverUI, new Dictionary<string, string> { { "type", "GameOverUIWY" } });
            });

        }

        void HandleI5AndI6()
        {
            GameUI.instance.ShowBackpackBtn = false;  // 屏蔽背包按钮
            QA.eventTriggerCtrl.FinishEvent(eventId);

            // Uses the realtime variant, and the chaser appears after 3.5 s. eventId picks the
            // spawn marker, and both ids share the same retry settings.
            Util.DelayExecuteWithSecondsRealtime(3.5f, () =>
            {
                var wyPos = GameObject.Find(eventId == "I5" ? "EventI5WyIdlePos" : "EventI6WyIdlePos").transform;
                WangyaoController200013 wyMoveController = QA.npcMan.ShowWangyao(wyPos.position);
                wyMoveController.CanMove(PlayerControl.instance.transform, true, 8f);
                GameController.manager.gameEndUI.SetContent(() => { ReplayWYChase(10803, true, "201", "202", "Music/5 Background/Before Wang Yao Chases the Toilet"); });
                wyMoveController.SetCatchCallback(() =>
                {
                    QA.normalUIMan.ShowPage(NormalUIType.GameOverUI, new Dictionary<string, string> { { "type", "GameOverUIWY" } });
                });
            });
        }

        void HandleI8()
        {
            // The current music is taken down first. The new track starts one second later and its
            // volume is raised again.
            SoundManager.instance.ChangeMusicVolume(0, 1);
            Util.DelayExecuteWithSecond(1, () =>
            {
                SoundManager.instance.PlayMusic("Music/5 Background/Before Wang Yao Chases the Toilet1", 1f);
                SoundManager.instance.ChangeMusicVolume(1, 3);
            });

            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Hands control to the toilet mini-game. Unlike most handlers here, this one does not call
        // FinishEvent.
        void HandleI9()
        {
            GameUI.instance.ShowBackpackBtn = false;  // 屏蔽背包按钮
            var toiletController = GameObject.Find("ToiletGameController").GetComponent<ToiletGameController>();
            toiletController.Begin();
        }

        void HandleI11()
        {
            GameUI.instance.ShowBackpackBtn = false;

            // 修改餐馆灯光
            Transform lights = GameObject.Find("Light/Baked").transform;
            // Only children named DefaultDirectionalLight or RedLight are switched, and the others
            // under Light/Baked keep their state.
            for (int i = 0; i < lights.childCount; i++)
            {
                var go = lights.GetChild(i);
                switch (go.name)
                {
                    case "DefaultDirectionalLight":
                        go.gameObject.SetActiveFast(false);
                        break;
                    case "RedLight":
                        go.gameObject.SetActiveFast(true);
                        break;
                }
            }

            // Swaps the scene background from child 0 to child 1, so "SceneTool/bg" needs at least
            // two children.
            GameObject.Find("SceneTool/bg").transform.GetChild(0).gameObject.SetActiveFast(false);
            GameObject.Find("SceneTool/bg").transform.GetChild(1).gameObject.SetActiveFast(true);

            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        void HandleI13()
        {
            GameUI.instance.ShowBackpackBtn = false;
            SoundManager.instance.ChangeMusicVolume(0, 1);
            Util.DelayExecuteWithSecond(1, () =>
            {
                SoundManager.instance.PlayMusic("Music/5 Background/Before Wang Yao Chases the Toilet2", 0);
                SoundManager.instance.ChangeMusicVolume(1, 3);
            });

            Vector3 wyI13IdlePos = GameObject.Find("EventI13WyIdlePos").transform.position;
            WangyaoController200013 wyMoveController = QA.npcMan.ShowWangyao(wyI13IdlePos);
            // The retry for this stage removes tasks from 300363, excluding the current one, and
            // reloads from room "202" to "212".
            GameController.manager.gameEndUI.SetContent(() => { ReplayWYChase(300363, false, "202", "212", "Music/5 Background/Before Wang Yao Chases the Toilet2"); });
            wyMoveController.CanMove(PlayerControl.instance.transform, true, 8f);
            wyMoveController.SetCatchCallback(() =>
            {
                QA.normalUIMan.ShowPage(NormalUIType.GameOverUI, new Dictionary<string, string> { { "type", "GameOverUIWY" } });
            });

            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        // Closes the chase sequence. The player is shown where it already stands, and after the
        // dialog and a 1.8 s pause the loading screen covers the change to the
        // "ChapterTwoThirdEnd" page.
        async void HandleI12()
        {
            GameController.manager.storyUI.Show();
            GameUI.instance.ShowBackpackBtn = false;
            await PlayerControl.instance.AsyncShow(PlayerControl.instance.transform.position);
            await QA.dialogUI.AsyncShowDialog(500414);
            await UniTask.Delay(TimeSpan.FromSeconds(1.8f));
            await GameController.manager.sceneLoadingUI.AsyncShow(1);
            QA.interfaceUIMan.ShowPage("ChapterTwoThirdEnd");
            QA.eventTriggerCtrl.FinishEvent(eventId);
            GameController.manager.storyUI.Hide();
        }

        async void HandleI14()
        {
            GameUI.instance.ShowBackpackBtn = false; // 屏蔽背包按钮
            // The chaser reuses I2's move marker as its spawn point, and the retry settings are
            // the same as I2's.
            var wyPos = GameObject.Find("EventI2WyMovePos").transform.position;
            WangyaoController200013 wyMoveController = QA.npcMan.ShowWangyao(wyPos);
            GameController.manager.gameEndUI.SetContent(() => { ReplayWYChase(10802, false, "Dead", "201", "Music/5 Background/A secret cornerDark scene"); });
            wyMoveController.SetCatchCallback(() =>
            {
                QA.normalUIMan.ShowPage(NormalUIType.GameOverUI, new Dictionary<string, string> { { "type", "GameOverUIWY" } });
            });
            SoundManager.instance.PlayMusic("Music/5 Background/Before Wang Yao Chases the Toilet");
            SoundManager.instance.ChangeMusicVolume(1, 3);
            GameController.manager.isRunning = true;
            QA.eventTriggerCtrl.FinishEvent(eventId);

            // WaitUntil checks the condition every frame, so the chaser stays still until the
            // player first moves. This gives the player the first step.
            await UniTask.WaitUntil(() => { return PlayerControl.instance.IsMoving; });
            wyMoveController.CanMove(PlayerControl.instance.transform, true, 8f);
        }

        // I15 and I16 only report completion, so any effect they have depends on the base handler
        // and on the event system.
        void HandleI15()
        {
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }

        void HandleI16()
        {
            QA.eventTriggerCtrl.FinishEvent(eventId);
        }
    }

    /// <summary>
    /// Used as the retry action for each chase. It removes tasks starting at fromTaskId, with
    /// includeCurren deciding whether that task itself is removed, and restarts the given music.
    /// The room load runs inside the loading screen's callback, so the game-end UI is hidden and
    /// the scene changes while the screen is covering them.
    /// </summary>
    private void ReplayWYChase(int fromTaskId, bool includeCurren, string fromRoomId, string toRoomId, string musicName)
    {
        QA.taskMan.RemoveTaskFromId(fromTaskId, includeCurren);
        SoundManager.instance.PlayMusic(musicName, 0);
        SoundManager.instance.ChangeMusicVolume(1, 3);
        GameController.manager.sceneLoadingUI.Show(() => {
            GameController.manager.gameEndUI.Hide();
            QA.sceneLoadMan.LoadScene(fromRoomId, toRoomId);
        });
    }
}
