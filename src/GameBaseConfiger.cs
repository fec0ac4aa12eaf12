/*
 * Brings up each scene once resources are ready. It waits for ResourceManager to finish, creates a
 * GameController if none exists, and then, once the manager is available, runs data init, scene
 * init, the render mode change, gameplay setup and the GPU optimization pass. In start scenes,
 * setup only shows the start UI. Other scenes spawn the player, place the player and camera at a
 * saved or birth-point position, attach camera control and load the scene's event prefab. After
 * that they either restore a saved game or play the door effect, then start looping environment
 * sounds. Many steps go to Util.DelayExecute with a readiness condition, so their relative order
 * depends on when those conditions become true. curSceneEnvironmentEffectList records the looping
 * sounds started here so they can be stopped later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection.Emit;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameBaseConfiger : MonoBehaviour {
    /// <summary>
    /// When true, ConfigGameScene only opens the start UI and spawns no player, events or sounds.
    /// </summary>
    public bool isStartScene;
    /// <summary>
    /// When false, no CameraControl is added to the Main Camera for the spawned player.
    /// </summary>
    public bool shouldConfigCameraTarget = true;
    /// <summary>
    /// Shows the scene date UI after the loading UI hides, on both the restore path and the door
    /// path.
    /// </summary>
    public bool showSceneDate;
    /// <summary>
    /// Set in ConfigGameScene before SetPlayerPositionWhenEnterRoom and ConfigMom read it.
    /// </summary>
    PlayerControl playerControlGo;
    /// <summary>
    /// Names of the looping effects started by PlayEnvironmentEffect, kept so that later calls and
    /// OnDestroy can stop exactly those sounds.
    /// </summary>
    List<string> curSceneEnvironmentEffectList = new List<string>();

    IEnumerator Start() {
        // The wait is needed because ConfigController loads the GameController prefab through
        // ResourceManager.instance.
        yield return new WaitUntil(() => ResourceManager.instance != null && ResourceManager.instance.initFinish);
        ConfigController();
        // The second lambda is the readiness condition: these steps need GameController.manager,
        // which may have only just been instantiated by ConfigController.
        Util.DelayExecute(() => {
                InitData();
                InitScene();
                GameController.manager.ChangeRenderMode(false);
                ConfigGameScene();
                //画质优化
                GameController.manager.GPUOptimizations.Optimize();
            }, () => GameController.manager != null
        );
    }

    void ConfigController() {
        if (GameController.manager == null) {
            // Only created when no manager exists, so later scene loads reuse the existing one.
            Instantiate(ResourceManager.instance.GetResource<GameController>("Prefab/Local/GameController"));
        }
    }

    void InitData() {
        // The initDataFinish guard keeps Init from running again when a GameController already
        // holds loaded data.
        if (!GameController.manager.initDataFinish) {
            GameController.manager.Init();
        }
    }

    void InitScene() {
        var addPostProcessVolume = FindObjectOfType<AddPostProcessVolume>();
        if (addPostProcessVolume != null) {
            // The scene may have no AddPostProcessVolume, in which case this step is skipped.
            addPostProcessVolume.Init();
        }

        Util.DelayExecute(() => {
            var obj = GameObject.Find("InteractionParent");
            if (obj != null) {
                // Runs only after the binary data has loaded. It shows just the first child of
                // InteractionParent, so that object needs at least one child.
                obj.transform.GetChild(0).gameObject.SetActiveFast(true);
            }
        }, () => {
            return PelmeVio.DataClass.BinaryDataManager.Instance.isDataLoaded;
        });
    }


    void ConfigGameScene() {
        if (isStartScene) {
            GameController.manager.normalUIManager.ShowPage(NormalUIType.StartGameUI);
        }
        else {
            //配置事件
            QA.eventTriggerCtrl.isInEvent = false;
            // Must come before SetPlayerPositionWhenEnterRoom and ConfigMom, which both use
            // playerControlGo.
            playerControlGo = Instantiate(ResourceManager.instance.GetResource<PlayerControl>("Prefab/Local/PlayerControl"));
            SetPlayerPositionWhenEnterRoom();
            ConfigCameraTarget();

            // Runs after the scene's event prefab has been attempted. A saved game is restored;
            // otherwise the door effect and model states are applied. Environment sounds start on
            // both paths, and the mom NPC is set up 0.1 seconds later.
            LoadEvent(() => {
                if (GameController.manager.fromGameSave) {
                    RecoverGame();
                }
                else {
                    PlayDoorEffect();
                    RecoverModelState();
                }
                
                PlayEnvironmentEffect();

                Util.DelayExecuteWithSecond(0.1f, () => { ConfigMom(playerControlGo); });
            });
        }
    }

    void RecoverGame() {
        // The flag is cleared first so that the next scene entered is not treated as a save
        // restore.
        GameController.manager.fromGameSave = false;
        RecoverGameDetail();
        RecoverModelState();
        // The loading UI is hidden only after PlayerControl reports initFinish.
        Util.DelayExecute(() => {
                GameController.manager.sceneLoadingUI.Hide(() => {
                    if (showSceneDate) {
                       GameController.manager.sceneDateUI.Show();
                    }
                });
            }, () => {
                return PlayerControl.instance != null && PlayerControl.instance.initFinish;
            }
        );
    }

    public void RecoverGameDetail() {
        // Each section below has its own try, so a failure restoring music does not stop icons or
        // the camera from being restored; the outer catch is a last resort.
        try {
            QA.coroutineMan.StopAllCoroutine();
            SoundManager.instance.StopMusic();
            SoundManager.instance.StopAllEffect();
            try {
                EnvironmentMusicInfo musicInfo = GameController.manager.envInfo.musicInfo;
                if (musicInfo != null) {
                    // Background music starts only when a track name is present, and it fades only
                    // when the saved fade volume is non-zero.
                    if (musicInfo.backgroundMusic.Length!=0) {
                        SoundManager.instance.PlayMusic(musicInfo.backgroundMusic, (float)musicInfo.backgroundBaseVolume);
                        if (!Mathf.Approximately((float)musicInfo.backgroundFadeVolume, 0)) {
                            SoundManager.instance.ChangeMusicVolume((float)musicInfo.backgroundFadeVolume,
                                (float)musicInfo.backgroundFadeTime);
                        }
                    }

                    for (int i = 0; i < musicInfo.effectInfoList.Count; i++) {
                        EnvironmentEffectInfo effectInfo = musicInfo.effectInfoList[i];
                        // Three cases apply. Looping effects are played once as loops. Effects
                        // with a coroutine key get a repeating schedule stored under that key, and
                        // nothing new starts if the key is already registered. All others get a
                        // repeating schedule that is not stored.
                        if (effectInfo.loop) {
                            SoundManager.instance.PlayEffect(effectInfo.name, true, (float)effectInfo.baseVolume);
                            // A fade is applied when either value is non-zero; for example,
                            // fadeTime 2 with fadeVolume 0 fades the effect to 0 over 2 seconds.
                            if (!Mathf.Approximately((float)effectInfo.fadeTime, 0) ||
                                !Mathf.Approximately((float)effectInfo.fadeVolume, 0)) {
                                SoundManager.instance.ChangeEffectVolume(effectInfo.name, (float)effectInfo.fadeVolume,
                                    (float)effectInfo.fadeTime);
                            }


                            if (effectInfo.is3D) {
                                SoundManager.instance.ChangeEffectTypeTo3D(effectInfo.name,
                                    effectInfo.music3DInfo.pos.ToVector3(), (float)effectInfo.music3DInfo.minDis,
                                    (float)effectInfo.music3DInfo.maxDis);
                            }
                        }
                        else if (effectInfo.coroutineKey.Length != 0) {
                            if (!QA.coroutineMan.coroutineDict.ContainsKey(effectInfo.coroutineKey)) {
                                QA.coroutineMan.coroutineDict[effectInfo.coroutineKey] =
                                    Util.LoopExecuteWithSeconds((float)effectInfo.second, effectInfo.times, () => {
                                        SoundManager.instance.PlayEffect(effectInfo.name, false, (float)effectInfo.baseVolume);
                                        if (!Mathf.Approximately((float)effectInfo.fadeTime, 0) ||
                                            !Mathf.Approximately((float)effectInfo.fadeVolume, 0)) {
                                            SoundManager.instance.ChangeEffectVolume(effectInfo.name,
                                                (float)effectInfo.fadeVolume, (float)effectInfo.fadeTime);
                                        }

                                        if (effectInfo.is3D) {
                                            SoundManager.instance.ChangeEffectTypeTo3D(effectInfo.name,
                                                effectInfo.music3DInfo.pos.ToVector3(), (float)effectInfo.music3DInfo.minDis,
                                                (float)effectInfo.music3DInfo.maxDis);
                                        }
                                    });
                            }
                        }
                        else {
                            Util.LoopExecuteWithSeconds((float)effectInfo.second, effectInfo.times, () => {
                                SoundManager.instance.PlayEffect(effectInfo.name, false, (float)effectInfo.baseVolume);
                                if (!Mathf.Approximately((float)effectInfo.fadeTime, 0) ||
                                    !Mathf.Approximately((float)effectInfo.fadeVolume, 0)) {
                                    SoundManager.instance.ChangeEffectVolume(effectInfo.name, (float)effectInfo.fadeVolume,
                                        (float)effectInfo.fadeTime);
                                }

                                if (effectInfo.is3D) {
                                    SoundManager.instance.ChangeEffectTypeTo3D(effectInfo.name,
                                        effectInfo.music3DInfo.pos.ToVector3(), (float)effectInfo.music3DInfo.minDis,
                                        (float)effectInfo.music3DInfo.maxDis);
                                }
                            });
                        }
                    }
                }
            }
            catch (System.Exception e) {
                Debug.LogError("Music Error : " + e);
            }

            try {
                // The try covers only the scheduling, so an exception thrown later inside the
                // delayed lambda is not caught by this handler.
                Util.DelayExecuteWithSecond(0.1f, () => {
                    List<ShowIconInfo> iconInfoList = GameController.manager.envInfo.showIconInfoList;
                    for (int i = 0; i < iconInfoList.Count; i++) {
                        var targetGo = GameObject.Find(iconInfoList[i].targetName);
                        if (targetGo != null) {
                            QA.showIconMan.AddIconItem(iconInfoList[i].prefabName, targetGo, false);
                        }
                    }
                });
            }
            catch (System.Exception e) {
                Debug.LogError("Icon Error : " + e);
            }

            try {
                var camera = GameObject.Find("Main Camera").GetComponent<Camera>();
                EnvironmentCameraInfo info = GameController.manager.envInfo.cameraInfo;
                // The saved camera position and field of view are applied only when the save
                // recorded them.
                if (camera != null && info.hasInfo) {
                    camera.transform.position = info.pos.ToVector3();
                    camera.fieldOfView = (float)info.fieldOfView;
                }
            }
            catch (System.Exception e) {
                Debug.LogError("Camera Error : " + e);
            }
        }
        catch (System.Exception e) {
            Debug.LogError("Recover Error : " + e);
        }
    }

    //还原模型状态
    void RecoverModelState() {
        try {
            // Each key names a scene object whose first child is shown or hidden by the stored
            // bool; missing objects and objects without children are skipped.
            foreach (var kvp in GameController.manager.envInfo.modelStateDict) {
                var targetGo = GameObject.Find(kvp.Key);
                if (targetGo != null && targetGo.transform.childCount > 0) {
                    targetGo.transform.GetChild(0).gameObject.SetActiveFast(kvp.Value);
                }
            }
        }
        catch (System.Exception e) {
            Debug.LogError("GameObject Error : " + e);
        }
    }

    void PlayDoorEffect() {
        // An empty fromRoomIdStr means the scene was not entered through a door, so no door effect
        // is played.
        if (GameController.manager.fromRoomIdStr.Length == 0) {
            return;
        }

        Util.DelayExecute(() => {
            QA.sceneLoadMan.PlayChangeSceneEffect(SceneManager.GetActiveScene().name,
                GameController.manager.fromRoomIdStr,
                false);
            //门也是遮挡物体 应在playerControlGo显示之前执行
            GameController.manager.sceneLoadingUI.Hide(() => {
                if (showSceneDate) {
                    GameController.manager.sceneDateUI.Show();
                }
            });
        }, () => {
            return PlayerControl.instance != null && PlayerControl.instance.initFinish;
        });
    }

    void SetPlayerPositionWhenEnterRoom() {
        var mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        // On a save restore, the scene's special save entry first removes its listed tasks and
        // then tries its named birth place. If no such entry, object or BirthPlace component
        // exists, the player falls back to the saved playerPos and playerScaleX.
        if (GameController.manager.fromGameSave) {
            bool success = false;
            var dict = GameController.manager.specialSaveMan.specialSaveInfoDict;
            if (dict.ContainsKey(SceneManager.GetActiveScene().name)) {
                var info = dict[SceneManager.GetActiveScene().name];

                for (int i = 0; i < info.removeTaskList.Count; i++) {
                    GameController.manager.taskManager.RemoveTask(info.removeTaskList[i]);
                }

                var go = GameObject.Find(info.birthPlace);
                if (go != null) {
                    var place = go.GetComponent<BirthPlace>();
                    if (place != null) {
                        success = true;
                        Debug.LogError(place.birthPlaceGo.transform.position + " 出生点");
                        playerControlGo.Show(place.birthPlaceGo.transform.position, place.scale);
                        if (mainCamera != null) {
                            mainCamera.transform.position = place.cameraPosGo.transform.position;
                            mainCamera.transform.localRotation = place.cameraPosGo.transform.localRotation;

                            // A field of view of 0 or less keeps the camera's current value.
                            if (place.cameraFov > 0) {
                                mainCamera.fieldOfView = place.cameraFov;
                            }
                        }
                    }
                }
            }

            if (!success) {
                playerControlGo.Show(GameController.manager.envInfo.playerPos.ToVector3(),
                    (float)GameController.manager.envInfo.playerScaleX);
            }
        }
        else {
            FindBirthPlace(mainCamera);
        }
    }

    void FindBirthPlace(Camera mainCamera) {
        BirthPlace detail = null;
        // With no source room, the object named exactly "BirthPlace" is used, so every scene needs
        // one.
        if (GameController.manager.fromRoomIdStr.Length == 0) {
            detail = GameObject.Find("BirthPlace").GetComponent<BirthPlace>();
        }
        else {
            var birthPlaceList = FindObjectsOfType<BirthPlace>();
            List<BirthPlace> suitableList = new List<BirthPlace>();
            for (int i = 0; i < birthPlaceList.Length; i++) {
                // Candidates match by exact name; for example, fromRoomIdStr "12" selects objects
                // named "BirthPlace12".
                if (birthPlaceList[i].transform.name == "BirthPlace" + GameController.manager.fromRoomIdStr) {
                    suitableList.Add(birthPlaceList[i]);
                }
            }

            if (suitableList.Count <= 0) {
                Debug.LogError("Birth Place can't be found, init from default");
                detail = GameObject.Find("BirthPlace").GetComponent<BirthPlace>();
            }
            else {
                bool find = false;
                // Among candidates, the one whose doorArticleId matches the door just used wins;
                // if none matches, the first candidate found is used.
                for (int i = 0; i < suitableList.Count; i++) {
                    if (suitableList[i].doorArticleId == GameController.manager.doorArticleId) {
                        find = true;
                        detail = suitableList[i];
                        break;
                    }
                }

                if (!find) {
                    detail = suitableList[0];
                }
            }
        }

        if (detail != null) {
            playerControlGo.Show(detail.birthPlaceGo.transform.position, detail.scale);
            if (mainCamera != null) {
                mainCamera.transform.position = detail.cameraPosGo.transform.position;
                mainCamera.transform.localRotation = detail.cameraPosGo.transform.localRotation;
                if (detail.cameraFov > 0) {
                    mainCamera.fieldOfView = detail.cameraFov;
                }
            }
        }
        else {
            // Reached only when the default BirthPlace object lacks the component; the player is
            // then placed at that object's position without a camera change.
            playerControlGo.Show(GameObject.Find("BirthPlace").transform.position);
        }
    }

    void ConfigCameraTarget() {
        if (shouldConfigCameraTarget) {
            Util.DelayExecute(() => {
                // Added only once PlayerControl.instance exists, because ChangeTarget reads its
                // object, camera target and nav mesh agent. The new component is then registered
                // with CameraManager.
                var cameraControl = GameObject.Find("Main Camera").AddComponent<CameraControl>();
                cameraControl.ChangeTarget(PlayerControl.instance.gameObject,
                    PlayerControl.instance.cameraTarget.gameObject, PlayerControl.instance.navMeshAgent);
                CameraManager.instance.cameraControl = cameraControl;
            }, () => PlayerControl.instance != null);
        }
    }

    void LoadEvent(Util.NoneParamFunction callBack) {
        Util.DelayExecute(() => {
            // The prefab name combines scene, chapter and section; for example, scene "Home",
            // chapter 1 and section 2 give "Prefab/Event/EventHome_1_2".
            string firstSceneEvent = $"Event{SceneManager.GetActiveScene().name}_" +
                                     $"{GameController.manager.envInfo.curChapter}_{GameController.manager.envInfo.curSection}";
            // Any exception is swallowed, so a scene without an event prefab still reaches the
            // callback.
            try {
                var eventGo =
                    Instantiate(QA.resourceMan.GetResource<EventObjectCollection>("Prefab/Event/" + firstSceneEvent));
                eventGo.transform.position = Vector3.zero;
                eventGo.Init();
            }
            catch (System.Exception) {
            }

            callBack?.Invoke();
        }, () => QA.eventTriggerCtrl.initFinish);
    }

    void ConfigMom(PlayerControl target) {
        // The mom NPC is spawned only when the NPC manager allows it, and it is attached to the
        // player's model transform.
        if (QA.npcMan.ShouldShow("mom")) {
            var momGo = Instantiate(QA.resourceMan.GetResource<MomController>("Prefab/Event/MomPlayerControl"));
            momGo.Show(target.playerAnimControl.playerModel.transform);
        }
    }

    void PlayEnvironmentEffect() {
        // Sounds started by an earlier call are stopped first, so calling this again does not
        // stack duplicate loops.
        for (int i = 0; i < curSceneEnvironmentEffectList.Count; i++) {
            SoundManager.instance.StopEffect(curSceneEnvironmentEffectList[i]);
        }

        curSceneEnvironmentEffectList.Clear();

        string curSceneName = SceneManager.GetActiveScene().name;
        if (GameController.manager.sceneEnvironmentEffectManger.sceneEnvironmentEffectInfoDict
            .ContainsKey(curSceneName)) {
            var sceneEnvironmentEffectInfo =
                GameController.manager.sceneEnvironmentEffectManger.sceneEnvironmentEffectInfoDict[curSceneName];

            // In conditional mode, a condition is active while its start task is present and its
            // end task is absent. Each of its effects loops, and type 3 effects become 3D at the
            // object named by position, using the stored min and max distances.
            if (sceneEnvironmentEffectInfo.useDecondition) {
                for (int i = 0; i < sceneEnvironmentEffectInfo.conditionList.Count; i++) {
                    if (QA.taskMan.HasTaskId(sceneEnvironmentEffectInfo.conditionList[i].startTaskId) &&
                        !QA.taskMan.HasTaskId(sceneEnvironmentEffectInfo.conditionList[i].endTaskId)) {
                        for (int j = 0; j < sceneEnvironmentEffectInfo.conditionList[i].effectContentList.Count; j++) {
                            SoundManager.instance.PlayEffect(
                                sceneEnvironmentEffectInfo.conditionList[i].effectContentList[j].name, true);
                            if (sceneEnvironmentEffectInfo.conditionList[i].effectContentList[j].type == 3) {
                                Vector3 pos = GameObject
                                    .Find(sceneEnvironmentEffectInfo.conditionList[i].effectContentList[j].position)
                                    .transform.position;
                                float minDis = sceneEnvironmentEffectInfo.conditionList[i].effectContentList[j]
                                    .minDistance;
                                float maxDis = sceneEnvironmentEffectInfo.conditionList[i].effectContentList[j]
                                    .maxDistance;
                                SoundManager.instance.ChangeEffectTypeTo3D(
                                    sceneEnvironmentEffectInfo.conditionList[i].effectContentList[j].name, pos,
                                    minDis, maxDis);
                            }

                            curSceneEnvironmentEffectList.Add(
                                sceneEnvironmentEffectInfo.conditionList[i].effectContentList[j].name);
                        }
                    }
                }
            }
            else {
                // Without conditions, every default effect plays as a 2D loop.
                for (int i = 0; i < sceneEnvironmentEffectInfo.defaultList.Count; i++) {
                    SoundManager.instance.PlayEffect(sceneEnvironmentEffectInfo.defaultList[i], true);
                    curSceneEnvironmentEffectList.Add(sceneEnvironmentEffectInfo.defaultList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Stops the loops this object started when it is destroyed, for example when the scene
    /// unloads.
    /// </summary>
    private void OnDestroy() {
        for (int i = 0; i < curSceneEnvironmentEffectList.Count; i++) {
            SoundManager.instance.StopEffect(curSceneEnvironmentEffectList[i]);
        }

        curSceneEnvironmentEffectList.Clear();
    }
}


/// <summary>
/// Plain field container for volumetric fog settings, grouped by the inline comments into clip
/// range, constant, height and noise fog, wind, anisotropy, density multiplier and ambient light.
/// </summary>
public class VolumetricFogInfo {
    //添加属性信息
    public float m_NearClip;
    public float m_FarClipMax;

    //恒定雾
    public float m_ConstantFog;

    //高度雾
    public float m_HeightFogAmount;
    public float m_HeightFogExponent;
    public float m_HeightFogOffset;

    //噪点雾
    public float m_NoiseFogAmount;
    public float m_NoiseFogScale;

    //噪声风向
    public Wind m_Wind;

    public float m_Anisotropy;

    public float m_GlobalDensityMult;

    //环境光
    public float m_AmbientLightIntensity;
}


/// <summary>
/// Plain settings holder whose defaults are size 3, speeds 0.005 on both axes and density 0.3. Each
/// fade array starts with three zeroed entries.
/// </summary>
public class D2FogInfo {
    public Transform CamTransform;
    public float CameraSpeedMultiplier = 1;
    public float Size = 3;
    public float HorizontalSpeed = 0.005f;
    public float VerticalSpeed = 0.005f;
    public float Density = 0.3f;
    public float[] fadeParametersX = new float[3];
    public float[] fadeParametersY = new float[3];
}
