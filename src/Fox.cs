/*
 * Stages a scripted fox appearance and its later exit, by dimming and tinting the current scene
 * and then restoring what it changed. A single persistent instance survives scene loads. Each show
 * path captures the scene's ambient colour, post-process profile, camera transform and the main
 * camera's fog settings into fields, then tweens in the fox look. The matching hide path reads
 * those same fields back to restore the scene. The isInAnimate flag makes Show, Hide and their
 * async forms return at once while a transition is running. A hide therefore only works after the
 * matching show has finished.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UB.Simple2dWeatherEffects.Standard;
using UnityEngine.Rendering;

public class Fox : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy of this component destroys its own GameObject.
    /// </summary>
    public static Fox instance;

    /// <summary>
    /// Spine skeleton that draws the fox; its MeshRenderer material carries the dissolve properties
    /// that the show and hide tweens drive.
    /// </summary>
    public Spine.Unity.SkeletonAnimation runtimeSkeletonAnimation;

    /// <summary>
    /// Profile the scene's PostProcessVolume had before the fox profile replaced it; the hide
    /// methods put it back.
    /// </summary>
    private PostProcessProfile originProfile;

    /// <summary>
    /// Set to true by the prepare methods and cleared when the final tween of a show or hide
    /// completes; while it is true, the public show and hide methods do nothing.
    /// </summary>
    private bool isInAnimate = false;

    /// <summary>
    /// The 2D fog component on the main camera, its enabled state before the show, and a snapshot
    /// of its settings; the snapshot stays null when the camera has no such component, and the hide
    /// methods then skip restoring it.
    /// </summary>
    private D2FogsNoiseTexPE originD2Fog;
    private bool originD2FogEnable;
    private D2FogInfo d2FogInfo;
    
    /// <summary>
    /// Same capture for the camera's VolumetricFog; the hide methods restore from volumetricFogInfo
    /// only if it was filled.
    /// </summary>
    private VolumetricFog originVolumetricFog;
    private bool originVolumetricFogEnable;
    private VolumetricFogInfo volumetricFogInfo;

    /// <summary>
    /// Scene objects found by name at each show, so they come from whatever scene is loaded at that
    /// time; the hide methods reverse their active state.
    /// </summary>
    private GameObject foxWallGo;
    private GameObject lightGo;

    /// <summary>
    /// Camera pose recorded at show time; PrepareHide tweens back to this position and snaps back
    /// to this rotation.
    /// </summary>
    private Vector3 originCameraPos;
    private Quaternion originCameraRotation;

    /// <summary>
    /// Ambient sky colour captured before it is darkened, so that each hide can tween back to it.
    /// </summary>
    private Color ambientOriginColor;

    private LightmapData[] lightMapDataArr;
    
    private void Awake()
    {
        // The first instance claims the singleton, loads its skeleton data and persists across
        // scenes.
        if (instance == null)
        {
            instance = this;
            runtimeSkeletonAnimation.skeletonDataAsset = QA.resourceMan.GetResource<Spine.Unity.SkeletonDataAsset>(StringExtension.Concat("Prefab/Spine/", "Local/Fox/Normal/huli_SkeletonData"));
            // The skeleton is initialized while the object is still active, so that it is ready
            // before it is hidden.
            runtimeSkeletonAnimation.Initialize(true);
            // The skeleton is deactivated two frames later, so the fox starts hidden until a show
            // method activates it again.
            Util.DelayExecuteWithFrame(2, () =>
            {
                runtimeSkeletonAnimation.gameObject.SetActiveFast(false);
            });
            
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // A second copy, for example one in a scene loaded later, removes itself and leaves
            // the existing instance in charge.
            if (instance != this)
            {
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Callback-based show. The scene darkening and the fog fade-in run for 3 s; the sound plays,
    /// and after 1 s more the fox appears and dissolves in over 1 s. The callback fires at about 5
    /// s, and only then is isInAnimate cleared. A targetFov of 0 or less leaves the field of view
    /// alone.
    /// </summary>
    public void Show(Vector3 pos, float scale, float targetFov = -1, Util.NoneParamFunction callback = null)
    {
        // Ignored while any show or hide is running, so overlapping calls cannot overwrite the
        // values captured by PrepareShow.
        if (isInAnimate)
        {
            return;
        }
        PrepareShow(pos, targetFov);
        // PrepareShow has just set density to 1; zeroing it makes the fog fade in from nothing.
        // Without a VolumetricFog on the main camera the fade still takes its 3 s.
        if (originVolumetricFog != null)
            originVolumetricFog.m_GlobalDensityMult = 0;
        // Density tweens from 0 to 2 over 3 s; the null check in the setter lets the timeline run
        // unchanged when there is no volumetric fog.
        DOTween.To(x=> { if (originVolumetricFog != null) originVolumetricFog.m_GlobalDensityMult = x; }, 0f, 2f, 3.0f).OnComplete(()=>
        {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/The fox appears");
            // A one-second pause after the sound, before the fox becomes visible.
            Util.DelayExecuteWithSecond(1f, () =>
            {
                runtimeSkeletonAnimation.gameObject.SetActiveFast(true);
                
                // A fresh copy is assigned as the renderer's material, so the sharedMaterial calls
                // below change only this renderer's own instance.
                runtimeSkeletonAnimation.GetComponent<MeshRenderer>().material = new Material(runtimeSkeletonAnimation.GetComponent<MeshRenderer>().material);
                
                transform.position = pos;
                // The sign of the x scale comes only from scale. For example, a current x of 1 and
                // a scale of -1 give -1 and mirror the fox; a later call with a scale of 1 gives 1
                // again.
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * scale, transform.localScale.y, transform.localScale.z);
            
                // The skeleton rises 3 units in local space over 1.5 s. PrepareHide later lifts it
                // 3 more and then drops it 6, which returns it to its start height.
                Vector3 targetPosition = runtimeSkeletonAnimation.transform.localPosition + new Vector3(0,3,0);
                DOTween.To(()=> runtimeSkeletonAnimation.transform.localPosition, x=> runtimeSkeletonAnimation.transform.localPosition = x, targetPosition, 1.5f);
                
                // All three dissolve properties are reset to 1 before the tween, so that each show
                // starts from the same state whatever a previous hide left behind.
                runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveVertScaleX", 1);
                runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveVertScaleY", 1);
                runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveValue", 1);
                // _DissolveValue runs from 1 to 0 over 1 s; the end of this tween is the end of
                // the whole show.
                runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.DOFloat(0, "_DissolveValue", 1f).OnComplete(()=>
                {
                    callback?.Invoke();
                    // Cleared after the callback runs, so a Hide started from inside the callback
                    // is still ignored.
                    isInAnimate = false;
                });
            });
        });
    }

    /// <summary>
    /// Awaitable form of Show with the same timeline; the task completes once the dissolve reaches
    /// 0. It returns at once, without animating, if a transition is already running.
    /// </summary>
    public async UniTask AsyncShow(Vector3 pos, float scale = 1, float targetFov = -1)
    {
        if (isInAnimate)
        {
            return;
        }
        PrepareShow(pos, targetFov);
        if (originVolumetricFog != null)
            originVolumetricFog.m_GlobalDensityMult = 0;
        // In chapter 100005 the fog density stays at 0 for the whole 3 s wait; in any other
        // chapter it rises to 2.
        float targetDen = GameController.manager.envInfo.curChapter == 100005 ? 0f : 2f;
        // Awaiting the tween holds the sound and the fox until the fog fade has finished.
        await DOTween.To(x => { if (originVolumetricFog != null) originVolumetricFog.m_GlobalDensityMult = x; }, 0f, targetDen, 3.0f);
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/The fox appears");
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        runtimeSkeletonAnimation.gameObject.SetActiveFast(true);
                
        runtimeSkeletonAnimation.GetComponent<MeshRenderer>().material = new Material(runtimeSkeletonAnimation.GetComponent<MeshRenderer>().material);
                
        transform.position = pos;
        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * scale, transform.localScale.y, transform.localScale.z);
            
        Vector3 targetPosition = runtimeSkeletonAnimation.transform.localPosition + new Vector3(0,3,0);
        // The rise is not awaited, so it runs alongside the dissolve; the 1.5 s rise outlasts the
        // 1 s dissolve.
        DOTween.To(()=> runtimeSkeletonAnimation.transform.localPosition, x=> runtimeSkeletonAnimation.transform.localPosition = x, targetPosition, 1.5f);
                
        runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveVertScaleX", 1);
        runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveVertScaleY", 1);
        runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveValue", 1);
        // The method finishes when the dissolve completes, and only then clears isInAnimate.
        await runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.DOFloat(0, "_DissolveValue", 1f);
        isInAnimate = false;
    }
    
    /// <summary>
    /// Camera-driving show setup. It locks the camera, moves it toward the fox, darkens the scene
    /// and swaps in the fox post-process profile, then hands over to PrepareFog. All of its tweens
    /// start at the same moment.
    /// </summary>
    void PrepareShow(Vector3 pos, float targetFov)
    {
        isInAnimate = true;
        
        ambientOriginColor = RenderSettings.ambientSkyColor;
        
        // The fog captures are cleared first, so a scene whose camera lacks a fog component cannot
        // restore a snapshot left over from an earlier show.
        originD2Fog = null;
        originD2FogEnable = false;
        d2FogInfo = null;
        
        originVolumetricFog = null;
        originVolumetricFogEnable = false;
        volumetricFogInfo = null;
        
        // The camera controller is disabled so it does not fight the tweens below; PrepareHide
        // turns it back on.
        CameraManager.instance.cameraControl.enabled = false;
        
        Vector3 rotation = CameraManager.instance.mainCamera.transform.localRotation.eulerAngles;
        // Only the yaw is zeroed over 0.5 s; pitch and roll keep their current values.
        CameraManager.instance.mainCamera.transform.DORotate(new Vector3(rotation.x, 0, rotation.z), 0.5f);

        // The pose is read in the same frame that the rotation tween is created, before that tween
        // has applied any change.
        originCameraPos = CameraManager.instance.mainCamera.transform.position;
        originCameraRotation = CameraManager.instance.mainCamera.transform.localRotation;
        
        // The camera moves halfway toward the fox on x, clamped to the scene's camera bounds. For
        // example, a player at x 2 and a fox at x 10 give 2 + (10 - 2) * 0.5 = 6, unless 6 lies
        // outside the left and right markers.
        var posX = Mathf.Clamp(PlayerControl.instance.transform.position.x + (pos.x - PlayerControl.instance.transform.position.x) * 0.5f, SceneSetting.instance.cameraSetting.leftTrans.position.x, SceneSetting.instance.cameraSetting.rightTrans.position.x);
        var cameraPosition = new Vector3(posX, CameraManager.instance.mainCamera.transform.position.y, CameraManager.instance.mainCamera.transform.position.z);
        DOTween.To(() => CameraManager.instance.mainCamera.transform.position, x => CameraManager.instance.mainCamera.transform.position = x
            , cameraPosition, 3f);

        if (targetFov > 0)
        {
            DOTween.To(() => CameraManager.instance.mainCamera.fieldOfView, x => CameraManager.instance.mainCamera.fieldOfView = x, targetFov, 2f);
        }

        // The ambient colour goes to the given dark grey over 2 s; its earlier value is already
        // stored in ambientOriginColor.
        DOTween.To(() => RenderSettings.ambientSkyColor, x => RenderSettings.ambientSkyColor = x, Util.GetColorFromString("#232323FF"), 2f);

        // Every child of FoxWall is switched on, if the scene has such an object; the hide methods
        // switch them off again.
        foxWallGo = GameObject.Find("FoxWall");
        if (foxWallGo != null)
        {
            for (int i = 0; i < foxWallGo.transform.childCount; i++)
            {
                foxWallGo.transform.GetChild(i).gameObject.SetActiveFast(true);
            }
        }

        lightGo = GameObject.Find("Light");
        lightGo.SetActiveFast(false);

        var postProcessVolume = FindObjectOfType<PostProcessVolume>();
        // The current profile is stored before the swap, so the hide methods can put it back.
        originProfile = postProcessVolume.profile;
        postProcessVolume.profile = QA.resourceMan.GetResource<PostProcessProfile>("PostProcess/fox");
        // Weight starts at 0.8 and, after a 2 s delay, climbs to 1 over the next 2 s.
        postProcessVolume.weight = 0.8f;

        DOTween.To(() => postProcessVolume.weight, x => postProcessVolume.weight = x, 1f, 2f).SetDelay(2f);
        // Runs last, after the fog fields have been cleared above.
        PrepareFog();
    }

    /// <summary>
    /// Saves the camera's fog settings for the hide methods, then applies the fox values to each
    /// fog component the main camera has.
    /// </summary>
    void PrepareFog()
    {
        #region Fog
        if (CameraManager.instance != null)
        {
            // Each fog component is looked up only when a CameraManager exists; otherwise both
            // stay null and no fog values change.
            originVolumetricFog = CameraManager.instance.mainCamera.GetComponent<VolumetricFog>();
        }
        if (originVolumetricFog != null)
        {
            // The fog is forced on for the show; its former enabled state is kept so the hide can
            // turn it back off.
            originVolumetricFogEnable = originVolumetricFog.enabled;
            originVolumetricFog.enabled = true;

            // Every field that is overwritten below is first copied here, including the density,
            // which the hide restores after fading to 0.
            volumetricFogInfo = new VolumetricFogInfo();
            volumetricFogInfo.m_NearClip = originVolumetricFog.m_NearClip;
            volumetricFogInfo.m_FarClipMax = originVolumetricFog.m_FarClipMax;
            volumetricFogInfo.m_ConstantFog = originVolumetricFog.m_ConstantFog;
            volumetricFogInfo.m_HeightFogAmount = originVolumetricFog.m_HeightFogAmount;
            volumetricFogInfo.m_HeightFogExponent = originVolumetricFog.m_HeightFogExponent;
            volumetricFogInfo.m_HeightFogOffset = originVolumetricFog.m_HeightFogOffset;
            volumetricFogInfo.m_NoiseFogAmount = originVolumetricFog.m_NoiseFogAmount;
            volumetricFogInfo.m_NoiseFogScale = originVolumetricFog.m_NoiseFogScale;
            volumetricFogInfo.m_Wind = originVolumetricFog.m_Wind;
            volumetricFogInfo.m_Anisotropy = originVolumetricFog.m_Anisotropy;
            volumetricFogInfo.m_GlobalDensityMult = originVolumetricFog.m_GlobalDensityMult;
            volumetricFogInfo.m_AmbientLightIntensity = originVolumetricFog.m_AmbientLightIntensity;

            // The fox fog values apply only when the main camera has a VolumetricFog.
            originVolumetricFog.m_NearClip = 6.7f;
            originVolumetricFog.m_FarClipMax = 701.46f;
            originVolumetricFog.m_ConstantFog = 0f;
            originVolumetricFog.m_HeightFogAmount = 12;
            originVolumetricFog.m_HeightFogExponent = 0.5f;
            originVolumetricFog.m_HeightFogOffset = 2f;
            originVolumetricFog.m_NoiseFogAmount = 1f;
            originVolumetricFog.m_NoiseFogScale = 0.18f;
            // The wind source is whatever Wind object is found in the scene at show time; the
            // saved value is restored on hide.
            originVolumetricFog.m_Wind = FindObjectOfType<Wind>();
            originVolumetricFog.m_Anisotropy = 0.837f;
            // This density of 1 is overwritten at once by the callers that fade the fog in from 0.
            originVolumetricFog.m_GlobalDensityMult = 1f;
            originVolumetricFog.m_AmbientLightIntensity = 1f;
        }
        #endregion

        if (CameraManager.instance != null)
        {
            originD2Fog = CameraManager.instance.mainCamera.GetComponent<D2FogsNoiseTexPE>();
            if (originD2Fog != null)
            {
                originD2FogEnable = originD2Fog.enabled;
                originD2Fog.enabled = true;

                // The snapshot is taken only for a camera that has the 2D fog; d2FogInfo stays
                // null otherwise, and that null is what the hide methods check.
                d2FogInfo = new D2FogInfo();
                d2FogInfo.CamTransform = originD2Fog.CamTransform;
                d2FogInfo.CameraSpeedMultiplier = originD2Fog.CameraSpeedMultiplier;
                d2FogInfo.Size = originD2Fog.Size;
                d2FogInfo.HorizontalSpeed = originD2Fog.HorizontalSpeed;
                d2FogInfo.VerticalSpeed = originD2Fog.VerticalSpeed;
                d2FogInfo.Density = originD2Fog.Density;
                // Both fade arrays are copied element by element for their first three entries,
                // matching the three values written below.
                d2FogInfo.fadeParametersX[0] = originD2Fog.fadeParametersX[0];
                d2FogInfo.fadeParametersX[1] = originD2Fog.fadeParametersX[1];
                d2FogInfo.fadeParametersX[2] = originD2Fog.fadeParametersX[2];

                d2FogInfo.fadeParametersY[0] = originD2Fog.fadeParametersY[0];
                d2FogInfo.fadeParametersY[1] = originD2Fog.fadeParametersY[1];
                d2FogInfo.fadeParametersY[2] = originD2Fog.fadeParametersY[2];
            }

            // The fox values for the 2D fog are applied only when the camera has
            // D2FogsNoiseTexPE.
            if (originD2Fog != null)
            {
                // The 2D fog follows the main camera's transform while the fox is shown.
                originD2Fog.CamTransform = CameraManager.instance.mainCamera.transform;
                originD2Fog.CameraSpeedMultiplier = 1;
                originD2Fog.Size = 4;
                originD2Fog.HorizontalSpeed = 0.005f;
                originD2Fog.VerticalSpeed = 0.005f;
                originD2Fog.Density = 0.3f;
                originD2Fog.fadeParametersX[0] = 0.5f;
                originD2Fog.fadeParametersX[1] = 0f;
                originD2Fog.fadeParametersX[2] = 1f;
                originD2Fog.fadeParametersY[0] = 0.5f;
                originD2Fog.fadeParametersY[1] = 0f;
                originD2Fog.fadeParametersY[2] = 1f;
            }
        }
    }

    /// <summary>
    /// Callback-based exit, run after a show. PrepareHide starts the fox and fog exit at once.
    /// After 1 s the post-process weight eases to 0.5 over 2 s. At about 3 s the scene objects and
    /// profile are restored, and after 0.5 s more the callback fires and the loading UI is hidden.
    /// </summary>
    public void Hide(Util.NoneParamFunction callback = null)
    {
        if (isInAnimate)
        {
            return;
        }
        PrepareHide();
        
        // The volume is looked up again here, so this expects the same scene that was active at
        // show time.
        var postProcessVolume = FindObjectOfType<PostProcessVolume>();
        // The restore steps run in this tween's completion, which falls at 1 s delay plus 2 s of
        // tweening.
        DOTween.To(() => postProcessVolume.weight, x => postProcessVolume.weight = x, 0.5f, 2.0f).OnComplete(()=>
        {
            if (foxWallGo != null)
            {
                for (int i = 0; i < foxWallGo.transform.childCount; i++)
                {
                    foxWallGo.transform.GetChild(i).gameObject.SetActiveFast(false);
                }
            }
            
            lightGo.SetActiveFast(true);
            
            // The original profile is swapped back while the weight is 0.5, and the weight then
            // returns to 1 over 0.5 s.
            postProcessVolume.profile = originProfile;
            DOTween.To(() => postProcessVolume.weight, x => postProcessVolume.weight = x, 1, 0.5f);

            DOTween.To(() => RenderSettings.ambientSkyColor, x => RenderSettings.ambientSkyColor = x, ambientOriginColor, 0.5f).OnComplete(()=>
            {
                // The callback runs before the flag is cleared, so a show started from inside the
                // callback is still ignored.
                callback?.Invoke();
                isInAnimate = false;
                GameController.manager.sceneLoadingUI.Hide();
            });
        }).SetDelay(1f);
    }

    /// <summary>
    /// Awaitable form of Hide with the same steps. After the ambient colour is restored it clears
    /// the flag, waits hideDelayTime seconds and then awaits the loading UI's async hide. The
    /// default of 0 adds no wait.
    /// </summary>
    public async UniTask AsyncHide(float hideDelayTime = 0f)
    {
        if (isInAnimate)
        {
            return;
        }
        PrepareHide();
        
        var postProcessVolume = FindObjectOfType<PostProcessVolume>();
        // The 1 s delay and the 2 s fade are both awaited, so the restore below begins about 3 s
        // after the call.
        await DOTween.To(() => postProcessVolume.weight, x => postProcessVolume.weight = x, 0.5f, 2.0f).SetDelay(1f);
        if (foxWallGo != null)
        {
            for (int i = 0; i < foxWallGo.transform.childCount; i++)
            {
                foxWallGo.transform.GetChild(i).gameObject.SetActiveFast(false);
            }
        }
            
        lightGo.SetActiveFast(true);
            
        postProcessVolume.profile = originProfile;
        DOTween.To(() => postProcessVolume.weight, x => postProcessVolume.weight = x, 1, 0.5f);

        await DOTween.To(() => RenderSettings.ambientSkyColor, x => RenderSettings.ambientSkyColor = x, ambientOriginColor, 0.5f);
        // The flag is cleared before the extra delay, so a new show may start while the loading UI
        // is still up.
        isInAnimate = false;
        await UniTask.Delay(TimeSpan.FromSeconds((double)hideDelayTime));
        await GameController.manager.sceneLoadingUI.AsyncHide(-1, 0f);
    }

    /// <summary>
    /// Shared first half of the camera-driving hide. It returns the camera, shows the loading UI
    /// after 1 s, fades out and restores the volumetric fog while the fox dissolves away, and
    /// restores the 2D fog at once.
    /// </summary>
    void PrepareHide()
    {
        isInAnimate = true;
        
        // The camera slides back to its recorded position over 2 s; only when that finishes are
        // its rotation and its controller restored.
        DOTween.To(()=> CameraManager.instance.mainCamera.transform.position, x=> CameraManager.instance.mainCamera.transform.position = x, originCameraPos, 2.0f).OnComplete(()=>
        {
            CameraManager.instance.mainCamera.transform.localRotation = originCameraRotation;
            CameraManager.instance.cameraControl.enabled = true;
        });
        
        Util.DelayExecuteWithSecond(1f, () =>
        {
            GameController.manager.sceneLoadingUI.Show();
        });

        // The fox's exit, its sound and the volumetric fog restore all run only when a
        // VolumetricFog was found at show time.
        if (originVolumetricFog != null)
        {
            // For example, a skeleton at local y 3 after a show goes to 6 here; after the tween,
            // the 6 subtracted below leaves it at 0, where it stood before the show.
            Vector3 targetPosition = runtimeSkeletonAnimation.transform.localPosition + new Vector3(0, 3, 0);
            // Density fades to 0 over 1 s before the saved settings are written back, so the
            // switch to the original values happens with the fog invisible.
            DOTween.To(() => originVolumetricFog.m_GlobalDensityMult, x => originVolumetricFog.m_GlobalDensityMult = x, 0, 1f).OnComplete(() =>
            {
                if (volumetricFogInfo != null)
                {
                    originVolumetricFog.enabled = originVolumetricFogEnable;
            
                    originVolumetricFog.m_NearClip = volumetricFogInfo.m_NearClip;
                    originVolumetricFog.m_FarClipMax = volumetricFogInfo.m_FarClipMax;
                    originVolumetricFog.m_ConstantFog = volumetricFogInfo.m_ConstantFog;
                    originVolumetricFog.m_HeightFogAmount = volumetricFogInfo.m_HeightFogAmount;
                    originVolumetricFog.m_HeightFogExponent = volumetricFogInfo.m_HeightFogExponent;
                    originVolumetricFog.m_HeightFogOffset = volumetricFogInfo.m_HeightFogOffset;
                    originVolumetricFog.m_NoiseFogAmount = volumetricFogInfo.m_NoiseFogAmount;
                    originVolumetricFog.m_NoiseFogScale = volumetricFogInfo.m_NoiseFogScale;
                    originVolumetricFog.m_Wind = volumetricFogInfo.m_Wind;
                    originVolumetricFog.m_Anisotropy = volumetricFogInfo.m_Anisotropy;
                    originVolumetricFog.m_AmbientLightIntensity = volumetricFogInfo.m_AmbientLightIntensity;
                    // The saved density is written last, once the 0 fade has ended, so it is not
                    // undone by the tween.
                    originVolumetricFog.m_GlobalDensityMult = volumetricFogInfo.m_GlobalDensityMult;
                }
            });
            DOTween.To(() => runtimeSkeletonAnimation.transform.localPosition, x => runtimeSkeletonAnimation.transform.localPosition = x, targetPosition, 1.5f).OnComplete(() =>
            {
                runtimeSkeletonAnimation.gameObject.SetActiveFast(false);
                // The drop happens after the object is deactivated, so the reset to the start
                // height is never seen.
                runtimeSkeletonAnimation.transform.localPosition -= new Vector3(0,6,0);
            });
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Fox disappears");
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveVertScaleX", 1);
            // The dissolve scales go from 1 to 1.2 and 1.4 while _DissolveValue goes from 0 to 1,
            // all over 2 s, which is longer than the 1.5 s rise.
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.DOFloat(1.2f, "_DissolveVertScaleX", 2f);
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveVertScaleY", 1);
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.DOFloat(1.4f, "_DissolveVertScaleY", 2f);
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveValue", 0);
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.DOFloat(1, "_DissolveValue", 2f);
        }

        // The 2D fog is restored at once, with no fade, whenever a snapshot was taken at show
        // time.
        if (d2FogInfo != null)
        {
            originD2Fog.enabled = originD2FogEnable;
            originD2Fog.CamTransform = d2FogInfo.CamTransform;
            originD2Fog.CameraSpeedMultiplier = d2FogInfo.CameraSpeedMultiplier;
            originD2Fog.Size = d2FogInfo.Size;
            originD2Fog.HorizontalSpeed = d2FogInfo.HorizontalSpeed;
            originD2Fog.VerticalSpeed = d2FogInfo.VerticalSpeed;
            originD2Fog.Density = d2FogInfo.Density;
            originD2Fog.fadeParametersX[0] = d2FogInfo.fadeParametersX[0];
            originD2Fog.fadeParametersX[1] = d2FogInfo.fadeParametersX[1];
            originD2Fog.fadeParametersX[2] = d2FogInfo.fadeParametersX[2];

            originD2Fog.fadeParametersY[0] = d2FogInfo.fadeParametersY[0];
            originD2Fog.fadeParametersY[1] = d2FogInfo.fadeParametersY[1];
            originD2Fog.fadeParametersY[2] = d2FogInfo.fadeParametersY[2];
        }
    }

    //自主决定画面表现
    public void ShowFog()
    {
        // Fog-only show: the camera is not locked or moved, and no fox is shown.
        if (isInAnimate)
        {
            return;
        }
        // The parameterless overload leaves the camera alone.
        PrepareShow();
        if (originVolumetricFog != null)
        {
            originVolumetricFog.m_GlobalDensityMult = 0;
            // Density tweens from 0 to 2 over 3 s, only when the camera has a VolumetricFog.
            DOTween.To(() => originVolumetricFog.m_GlobalDensityMult, x => originVolumetricFog.m_GlobalDensityMult = x, 2f, 3.0f);
        }
    }

    /// <summary>
    /// Fox appearance without any scene change: it plays the sound, waits 1 s, then runs the same
    /// rise and dissolve-in as Show. Unlike the other public methods, it does not check isInAnimate
    /// before starting.
    /// </summary>
    public void ShowOnlyFox(Vector3 pos, float scale, Util.NoneParamFunction callback = null)
    {
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/The fox appears");
        Util.DelayExecuteWithSecond(1f, () =>
        {
            runtimeSkeletonAnimation.gameObject.SetActiveFast(true);
                
            // The material copy and dissolve reset match Show, so the same hide methods work on
            // the result.
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().material = new Material(runtimeSkeletonAnimation.GetComponent<MeshRenderer>().material);
                
            transform.position = pos;
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * scale, transform.localScale.y, transform.localScale.z);
            
            Vector3 targetPosition = runtimeSkeletonAnimation.transform.localPosition + new Vector3(0,3,0);
            DOTween.To(()=> runtimeSkeletonAnimation.transform.localPosition, x=> runtimeSkeletonAnimation.transform.localPosition = x, targetPosition, 1.5f);
                
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveVertScaleX", 1);
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveVertScaleY", 1);
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveValue", 1);
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.DOFloat(0, "_DissolveValue", 1f).OnComplete(()=>
            {
                callback?.Invoke();
                // Clearing the flag here also ends a transition begun by ShowFog, which sets the
                // flag through PrepareShow.
                isInAnimate = false;
            });
        });
    }

    /// <summary>
    /// Show setup without any camera work. It captures and darkens the scene the same way as the
    /// camera-driving overload, but fades the fox profile in from a weight of 0.
    /// </summary>
    void PrepareShow()
    {
        isInAnimate = true;
        
        ambientOriginColor = RenderSettings.ambientSkyColor;
        
        originD2Fog = null;
        originD2FogEnable = false;
        d2FogInfo = null;
        
        originVolumetricFog = null;
        originVolumetricFogEnable = false;
        volumetricFogInfo = null;

        DOTween.To(() => RenderSettings.ambientSkyColor, x => RenderSettings.ambientSkyColor = x, Util.GetColorFromString("#232323FF"), 2f);

        foxWallGo = GameObject.Find("FoxWall");
        if (foxWallGo != null)
        {
            for (int i = 0; i < foxWallGo.transform.childCount; i++)
            {
                foxWallGo.transform.GetChild(i).gameObject.SetActiveFast(true);
            }
        }

        lightGo = GameObject.Find("Light");
        lightGo.SetActiveFast(false);

        var postProcessVolume = FindObjectOfType<PostProcessVolume>();
        originProfile = postProcessVolume.profile;
        postProcessVolume.profile = QA.resourceMan.GetResource<PostProcessProfile>("PostProcess/fox");
        // Weight starts at 0 and climbs to 1 over 4 s, with no delay.
        postProcessVolume.weight = 0f;

        //后处理色相
        
        DOTween.To(()=> postProcessVolume.weight, x => postProcessVolume.weight = x, 1, 4f);

        // Fog capture and override follow here, as in the camera-driving overload.
        PrepareFog();
    }
    
    //不控制相机隐藏狐狸
    public void HideNoCameraFox(Util.NoneParamFunction callback = null)
    {
        // Hide that does not move the camera, for use after ShowFog or ShowOnlyFox; its timing of
        // about 3.5 s matches Hide.
        if (isInAnimate)
        {
            return;
        }
        PrepareNoCameraHide();
        
        var postProcessVolume = FindObjectOfType<PostProcessVolume>();
        // The restore steps run once the 1 s delay and the 2 s fade to 0.5 have passed.
        DOTween.To(() => postProcessVolume.weight, x => postProcessVolume.weight = x, 0.5f, 2.0f).OnComplete(()=>
        {
            if (foxWallGo != null)
            {
                for (int i = 0; i < foxWallGo.transform.childCount; i++)
                {
                    foxWallGo.transform.GetChild(i).gameObject.SetActiveFast(false);
                }
            }
            
            lightGo.SetActiveFast(true);
            
            postProcessVolume.profile = originProfile;
            DOTween.To(() => postProcessVolume.weight, x => postProcessVolume.weight = x, 1, 0.5f);

            DOTween.To(() => RenderSettings.ambientSkyColor, x => RenderSettings.ambientSkyColor = x, ambientOriginColor, 0.5f).OnComplete(()=>
            {
                // The camera controller is turned back on here, together with the callback, rather
                // than after a camera tween.
                CameraManager.instance.cameraControl.enabled = true;
                callback?.Invoke();
                isInAnimate = false;
                GameController.manager.sceneLoadingUI.Hide();
            });
        }).SetDelay(1f);
    }

    /// <summary>
    /// Same fox, fog and loading UI steps as PrepareHide, but without the camera tween or the
    /// rotation restore.
    /// </summary>
    void PrepareNoCameraHide()
    {
        isInAnimate = true;

        Util.DelayExecuteWithSecond(1f, () =>
        {
            GameController.manager.sceneLoadingUI.Show();
        });
        
        // As in PrepareHide, the fox's exit and the volumetric restore happen only when a
        // VolumetricFog was captured at show time.
        if (originVolumetricFog != null)
        {
            Vector3 targetPosition = runtimeSkeletonAnimation.transform.localPosition + new Vector3(0, 3, 0);
            DOTween.To(() => originVolumetricFog.m_GlobalDensityMult, x => originVolumetricFog.m_GlobalDensityMult = x, 0, 1f).OnComplete(() =>
            {
                if (volumetricFogInfo != null)
                {
                    originVolumetricFog.enabled = originVolumetricFogEnable;
            
                    originVolumetricFog.m_NearClip = volumetricFogInfo.m_NearClip;
                    originVolumetricFog.m_FarClipMax = volumetricFogInfo.m_FarClipMax;
                    originVolumetricFog.m_ConstantFog = volumetricFogInfo.m_ConstantFog;
                    originVolumetricFog.m_HeightFogAmount = volumetricFogInfo.m_HeightFogAmount;
                    originVolumetricFog.m_HeightFogExponent = volumetricFogInfo.m_HeightFogExponent;
                    originVolumetricFog.m_HeightFogOffset = volumetricFogInfo.m_HeightFogOffset;
                    originVolumetricFog.m_NoiseFogAmount = volumetricFogInfo.m_NoiseFogAmount;
                    originVolumetricFog.m_NoiseFogScale = volumetricFogInfo.m_NoiseFogScale;
                    originVolumetricFog.m_Wind = volumetricFogInfo.m_Wind;
                    originVolumetricFog.m_Anisotropy = volumetricFogInfo.m_Anisotropy;
                    originVolumetricFog.m_AmbientLightIntensity = volumetricFogInfo.m_AmbientLightIntensity;
                    originVolumetricFog.m_GlobalDensityMult = volumetricFogInfo.m_GlobalDensityMult;
                }
            });
            
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Fox disappears");
            // The skeleton lifts 3 more units, and after deactivation drops 6, back to its
            // pre-show local height.
            DOTween.To(() => runtimeSkeletonAnimation.transform.localPosition, x => runtimeSkeletonAnimation.transform.localPosition = x, targetPosition, 1.5f).OnComplete(() =>
            {
                runtimeSkeletonAnimation.gameObject.SetActiveFast(false);
                runtimeSkeletonAnimation.transform.localPosition -= new Vector3(0,6,0);
            });
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveVertScaleX", 1);
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.DOFloat(1.2f, "_DissolveVertScaleX", 2f);
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveVertScaleY", 1);
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.DOFloat(1.4f, "_DissolveVertScaleY", 2f);
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_DissolveValue", 0);
            runtimeSkeletonAnimation.GetComponent<MeshRenderer>().sharedMaterial.DOFloat(1, "_DissolveValue", 2f);
        }

        // The 2D fog settings and enabled state go back at once whenever a snapshot was taken.
        if (d2FogInfo != null)
        {
            originD2Fog.enabled = originD2FogEnable;
            originD2Fog.CamTransform = d2FogInfo.CamTransform;
            originD2Fog.CameraSpeedMultiplier = d2FogInfo.CameraSpeedMultiplier;
            originD2Fog.Size = d2FogInfo.Size;
            originD2Fog.HorizontalSpeed = d2FogInfo.HorizontalSpeed;
            originD2Fog.VerticalSpeed = d2FogInfo.VerticalSpeed;
            originD2Fog.Density = d2FogInfo.Density;
            originD2Fog.fadeParametersX[0] = d2FogInfo.fadeParametersX[0];
            originD2Fog.fadeParametersX[1] = d2FogInfo.fadeParametersX[1];
            originD2Fog.fadeParametersX[2] = d2FogInfo.fadeParametersX[2];

            originD2Fog.fadeParametersY[0] = d2FogInfo.fadeParametersY[0];
            originD2Fog.fadeParametersY[1] = d2FogInfo.fadeParametersY[1];
            originD2Fog.fadeParametersY[2] = d2FogInfo.fadeParametersY[2];
        }
    }
}
