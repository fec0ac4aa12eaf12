/*
 * A clickable projector that carries the player to another scene through a film-style cutscene.
 * OnEnable loads the slide images, waits for the message hub, then subscribes to two messages.
 * ProjectorPassMessage picks targetScene and the slide to show. ProjectorChangeSceneMessage runs
 * the same path as a click. A click with no target opens a dialog; otherwise ChangeScene locks
 * some input, plays the cutscene, restores input and loads targetScene.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using InControl;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProjectorPass : ClickableObject
{
    public ProjectorSim projectorSim;
    public Texture2D[] sceneImageArr;

    public SkeletonAnimation curtainZCYBei;
    public GameObject curtainCameraPos;

    /// <summary>
    /// Kept so OnDisable can unsubscribe both handlers.
    /// </summary>
    TinyMessenger.TinyMessageSubscriptionToken token;
    TinyMessenger.TinyMessageSubscriptionToken token2;

    /// <summary>
    /// Stays empty until a ProjectorPassMessage names a scene; empty means there is nowhere to go.
    /// </summary>
    string targetScene = "";

    /// <summary>
    /// With no target this only shows dialog 500718; otherwise it starts the scene change.
    /// </summary>
    public override async void PointerClickDetailOperation()
    {
        if (string.IsNullOrEmpty(targetScene))
        {
            await QA.dialogUI.AsyncShowDialog(500718);
            return;
        }

        ChangeScene();
    }

    public async UniTask ChangeScene()
    {
        // Checked again because ChangeScene is public and can be called without the click handler.
        if (string.IsNullOrEmpty(targetScene))
        {
            Debug.LogError("Set TargetScene First!");
            return;
        }

        CameraFilterPack_OldFilm_Cutting1 oldFilm;


        // Tab, Escape and controller Action4 and Action10 stay off for the whole cutscene and come
        // back just before the scene load.
        if (GameUI.instance.layer != null)
        {
            GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
            GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
            GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, false);
            GameUI.instance.layer.SetHandleEnableState(InputControlType.Action10, false);
        }
        

        if (GameUI.instance.toolUI.gameObject.activeInHierarchy)
        {
            GameUI.instance.toolUI.Hide(false);
        }


        GameObject.Find("NeiXSJ_cyd_kong_huanDengJi_DJ_Interaction").gameObject.SetActiveFast(false);

        // With task 113030, the megalith child rises to y = 13 over 1.5 s and smoke appears. After
        // 0.5 s an explosion sound plays, the torn table replaces the intact one, and the megalith
        // hides.
        if (QA.taskMan.HasTaskId(113030))
        {
            GameObject megalith = GameObject.Find("Megalith").gameObject.transform.GetChild(0).gameObject;
            Vector3 pos = megalith.transform.position;
            await megalith.transform.DOMove(new Vector3(pos.x, 13f, pos.z), 1.5f);
            
            GameObject.Find("Smoke").transform.GetChild(0).gameObject.SetActiveFast(true);

            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/baozha4");
            GameObject.Find("ProjectorTableTorn").transform.GetChild(0).gameObject.SetActiveFast(true);
            GameObject.Find("ProjectorTable").transform.GetChild(0).gameObject.SetActiveFast(false);
            
            GameObject.Find("Megalith").gameObject.transform.GetChild(0).gameObject.SetActiveFast(false);
        }

        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        CameraControl cameraControl = cam.GetComponent<CameraControl>();

        GameController.manager.storyUI.Show();
        cameraControl.enabled = false;
        // The move to the curtain takes 1 s. The curtain fades in 0.15 s after it starts, and the
        // 1.5 s wait covers the rest of the move.
        cam.transform.DOMove(curtainCameraPos.transform.position, 1f).SetEase(Ease.Linear);
        PlayerControl.instance.Hide();
        
        await UniTask.Delay(TimeSpan.FromSeconds(0.15));
        Util.FadeInSkeleton(curtainZCYBei.gameObject, "idle", 0f, null);

        await UniTask.Delay(TimeSpan.FromSeconds(1.5));


        if (QA.taskMan.HasTaskId(113030))
        {
            SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 5/asdas54");
            SoundManager.instance.ChangeMusicVolume(1f, 2f);
        }

        // The loading screen covers the camera while the old-film filter is added at Speed 0.1 and
        // Luminosity 0.
        await GameController.manager.sceneLoadingUI.AsyncShow();
        
       oldFilm = cam.gameObject.AddComponent<CameraFilterPack_OldFilm_Cutting1>();
       oldFilm.Speed = 0.1f;
       oldFilm.Luminosity = 0f;

       SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Traverse and tape");

       await UniTask.Delay(TimeSpan.FromSeconds(0.5));
        
        GameController.manager.sceneLoadingUI.Hide();

        // Timeline: luminosity goes 0 to 0.1 over 1 s, then a 0.5 s pause. Speed then goes 0.1 to
        // 2 over 1 s without being awaited. Half a second in, luminosity goes 0.1 to 2, so speed
        // ends 0.5 s before luminosity does.
        await DOTween.To(() => oldFilm.Luminosity, x => oldFilm.Luminosity = x, 0.1f, 1f).SetEase(Ease.Linear);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5));
        DOTween.To(() => oldFilm.Speed, x => oldFilm.Speed = x, 2f, 1f).SetEase(Ease.Linear);
            
        await UniTask.Delay(TimeSpan.FromSeconds(0.5));
        await DOTween.To(() => oldFilm.Luminosity, x => oldFilm.Luminosity = x, 2f, 1f).SetEase(Ease.Linear);
        // A white loading screen hides the change before the curtain fades out.
        await GameController.manager.sceneLoadingUI.AsyncShow(Color.white);
        Util.FadeOutSkeleton(curtainZCYBei.gameObject, "", 0f, null);

        if (GameUI.instance.layer != null)
        {
            GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, true);
            GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, true);
            GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, true);
            GameUI.instance.layer.SetHandleEnableState(InputControlType.Action10, true);
        }
        
        
        // Once this load finishes, the story UI and loading screen are hidden and background music
        // starts.
        await QA.sceneLoadMan.WaitForLoadScene(SceneManager.GetActiveScene().name, targetScene, -1, true);

        GameController.manager.storyUI.Hide();
        GameController.manager.sceneLoadingUI.AsyncHide();

        SoundManager.instance.PlayMusic("Music/5 Background/3tansuo");
            
        if (QA.taskMan.HasTaskId(113030))
        {
            // The shake is removed only on the task 113030 path.
            GameController.manager.cameraEffect.RemoveShake(RalnoVik.CameraType.BOTH);
        }
        
    }

    async void OnEnable()
    {
        // Each enable copies the array into a new list for the projector.
        projectorSim.images = new List<Texture2D>(sceneImageArr);
            
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        // Subscribing needs the hub, so this waits 1 s and then until QA.msgHub exists.
        await UniTask.WaitUntil(() => QA.msgHub != null);
            
        token = QA.msgHub.Subscribe<ProjectorPassMessage>((m) =>
        {
            // An empty name turns the projector off and leaves targetScene as it was.
            if (String.IsNullOrEmpty(m.sceneName))
            {
                projectorSim.SetState(false);
                return; 
            }
            
            projectorSim.SetState(true);

            // "308" becomes "306" unless task 11016 exists. For example, "308" without that task
            // gives targetScene "306" and slide 2, the same slide "308" uses.
            if(m.sceneName == "308" && !QA.taskMan.HasTaskId(11016))
            {
                targetScene = "306";
            }
            else
            {
                targetScene = m.sceneName;
            }

            switch (targetScene)
            {
                case "304":
                    projectorSim.SetSlideshowIndex(0);
                    break;
                case "302":
                    projectorSim.SetSlideshowIndex(1);
                    break;
                case "308":
                    projectorSim.SetSlideshowIndex(2);
                    break;
                case "306":
                    projectorSim.SetSlideshowIndex(2);
                    break;
                case "305":
                    projectorSim.SetSlideshowIndex(3);
                    break;
                case "309":
                    projectorSim.SetSlideshowIndex(4);
                    break;
                default:
                    // Any name not listed shows slide 1, the same as "302".
                    projectorSim.SetSlideshowIndex(1);
                    break;
            }
        });


        token2 = QA.msgHub.Subscribe<ProjectorChangeSceneMessage>((m) =>
        {
            // Runs the click path, so with no target it shows the dialog instead of changing
            // scene.
            PointerClickDetailOperation();
        });
        
        // The projector starts off until a message with a scene name arrives.
        projectorSim.SetState(false);
    }

    void OnDisable()
    {
        QA.msgHub.Unsubscribe(token);
        QA.msgHub.Unsubscribe(token2);
    }
}
