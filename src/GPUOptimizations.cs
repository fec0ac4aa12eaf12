/*
 * Sets up post-processing and volumetric effects to match the operating mode and the player's
 * graphics level. ConfigPostProcess finds the Main Camera's PostProcessLayer and the profile named
 * after the active scene, sets antialiasing, and then switches effects on or off one at a time
 * through ConfigPostProcessVolumeSetting. Optimize turns the camera's VolumetricFog component and
 * the "Light/Volume" object on only above graphics level 3. The two public methods share no state,
 * and each looks up its scene objects by name on every call.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class GPUOptimizations {
    public void ConfigPostProcess(PostProcessLayer.Antialiasing antiAliasingType) {
        
        // Requires an object named "Main Camera" with a PostProcessLayer, because the antialiasing
        // mode is written to it without a null check in both branches.
        PostProcessLayer postProcessLayer = GameObject.Find("Main Camera").GetComponent<PostProcessLayer>();
        // The resource path is "PostProcess/" plus the active scene name, so scene "Room1" loads
        // "PostProcess/Room1"; a null profile is tolerated because the helper skips it.
        PostProcessProfile profile =
            QA.resourceMan.GetResource<PostProcessProfile>("PostProcess/" + UnityEngine.SceneManagement.SceneManager
                .GetActiveScene().name);
        if (GameController.manager.operatingMode != OperatingMode.Preview) {
            postProcessLayer.antialiasingMode = antiAliasingType; //TAA 或者MSAA
            
            // This baseline must run before the switch: the switch only turns effects on, so it
            // relies on the baseline having turned the others off. Ambient occlusion is never
            // turned on in this method.
            ConfigPostProcessVolumeSetting<AmbientOcclusion>(profile, false);
            ConfigPostProcessVolumeSetting<Bloom>(profile, false);
            ConfigPostProcessVolumeSetting<ChromaticAberration>(profile, true); //必须
            ConfigPostProcessVolumeSetting<DepthOfField>(profile, false);
            ConfigPostProcessVolumeSetting<Grain>(profile, true);
            ConfigPostProcessVolumeSetting<LensDistortion>(profile, true);
            ConfigPostProcessVolumeSetting<MotionBlur>(profile, false);
            ConfigPostProcessVolumeSetting<ScreenSpaceReflections>(profile, false);
            ConfigPostProcessVolumeSetting<Vignette>(profile, true); //必须
            // Levels add up: 0 adds nothing, 1 adds depth of field, and 2 also adds motion blur.
            // Any other value, including 3 or a negative number, also adds bloom and screen-space
            // reflections.
            switch (GameController.manager.settingInfo.graphicsLevel) {
                case 0:
                    break;
                case 1:
                    ConfigPostProcessVolumeSetting<DepthOfField>(profile, true);
                    break;
                case 2:
                    ConfigPostProcessVolumeSetting<DepthOfField>(profile, true);
                    ConfigPostProcessVolumeSetting<MotionBlur>(profile, true);
                    break;
                default:
                    ConfigPostProcessVolumeSetting<DepthOfField>(profile, true);
                    ConfigPostProcessVolumeSetting<MotionBlur>(profile, true);
                    ConfigPostProcessVolumeSetting<Bloom>(profile, true);
                    ConfigPostProcessVolumeSetting<ScreenSpaceReflections>(profile, true);
                    break;
            }
        }
        else {
            postProcessLayer.antialiasingMode = PostProcessLayer.Antialiasing.FastApproximateAntialiasing; //预览模式用FXAA
            postProcessLayer.fastApproximateAntialiasing.fastMode = true;
            
            // In preview mode every one of the nine listed effects is off, whatever the graphics
            // level.
            ConfigPostProcessVolumeSetting<AmbientOcclusion>(profile, false);
            ConfigPostProcessVolumeSetting<Bloom>(profile, false);
            ConfigPostProcessVolumeSetting<ChromaticAberration>(profile, false);
            ConfigPostProcessVolumeSetting<DepthOfField>(profile, false);
            ConfigPostProcessVolumeSetting<Grain>(profile, false);
            ConfigPostProcessVolumeSetting<LensDistortion>(profile, false);
            ConfigPostProcessVolumeSetting<MotionBlur>(profile, false);
            ConfigPostProcessVolumeSetting<ScreenSpaceReflections>(profile, false);
            ConfigPostProcessVolumeSetting<Vignette>(profile, false);
        }
    }

    /// <summary>
    /// Does nothing when the profile is null or has no setting of type T. Otherwise the setting's
    /// active flag ends up equal to enable.
    /// </summary>
    private void ConfigPostProcessVolumeSetting<T>(PostProcessProfile profile, bool enable)
        where T : PostProcessEffectSettings {
        var post = profile != null ? profile.GetSetting<T>() : null;
        if (post != null) {
            BoolParameter boolParameter = new BoolParameter();
            boolParameter.value = enable;
            post.active = boolParameter.value;
        }
    }

    public void Optimize() {
        
        GameObject mainCamera = GameObject.Find("Main Camera");
        if (mainCamera != null) {
            //体积云
            VolumetricFog volumetricFog = mainCamera.GetComponent<VolumetricFog>();
            if (volumetricFog != null) {
                // The threshold is strictly above 3, so level 3 gets the full post-process set
                // from the default case but still has no fog; level 4 turns it on.
                volumetricFog.enabled = GameController.manager.settingInfo.graphicsLevel > 3;
            }
        }

        // The lighting volume object uses the same graphics-level threshold as the fog, so the two
        // are on or off together.
        GameObject volumeGo = GameObject.Find("Light/Volume");
        if (volumeGo != null) {
            volumeGo.SetActiveFast(GameController.manager.settingInfo.graphicsLevel > 3);
        }
    }
}
