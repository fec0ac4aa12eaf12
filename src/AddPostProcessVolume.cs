/*
 * Chooses a post-processing profile for the PostProcessVolume on this GameObject from the current
 * section, task state and active scene name, then initialises and enables every PostProcessLayer
 * in the scene and passes the anti-aliasing mode to the GPU settings. Nothing runs automatically:
 * Init has to be called from outside. Each profile path is built from those values under
 * PostProcess/.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;

public class AddPostProcessVolume : MonoBehaviour
{
    /// <summary>
    /// Default mode handed to ConfigPostProcess at the end of Init. It can be changed per instance
    /// in the Inspector.
    /// </summary>
    public PostProcessLayer.Antialiasing antiAliasingType = PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing;
    private PostProcessVolume postProcessVolume;

    public void Init()
    {
        postProcessVolume = GetComponent<PostProcessVolume>();

        // Without a volume the profile choice is skipped, but the layers below are still
        // initialised.
        if (postProcessVolume != null)
        {
            // First branch uses the shared RainDay profile with fog. It applies to two sections in
            // any scene, one section only in scene 311, and task 300425 only in scene 305.
            if (GameController.manager.envInfo.curSection == 200005 ||
                GameController.manager.envInfo.curSection == 200006 ||
                (GameController.manager.envInfo.curSection == 200017 && SceneManager.GetActiveScene().name == "311") ||
                (QA.taskMan.HasTaskId(300425) && SceneManager.GetActiveScene().name == "305"))
            {
                postProcessVolume.profile = QA.resourceMan.GetResource<PostProcessProfile>("PostProcess/RainDay");
                RenderSettings.fog = true;
            }
            else if (
                (QA.taskMan.HasTaskId(300433) && !QA.taskMan.HasTaskId(11106) && SceneManager.GetActiveScene().name == "304") ||
                (GameController.manager.envInfo.curSection == 200018 && SceneManager.GetActiveScene().name == "309") ||
                (GameController.manager.envInfo.curSection == 200018 && SceneManager.GetActiveScene().name == "310"))
            {
                // The scene name is appended to the rain profile path, so scene 304 loads
                // PostProcess/RainDay304.
                postProcessVolume.profile = QA.resourceMan.GetResource<PostProcessProfile>("PostProcess/RainDay" + SceneManager.GetActiveScene().name);
                RenderSettings.fog = true;
            }
            else
            {
                // Default is a profile named after the scene, e.g. PostProcess/311. Fog is left as
                // it was rather than turned off.
                postProcessVolume.profile = QA.resourceMan.GetResource<PostProcessProfile>("PostProcess/" + SceneManager.GetActiveScene().name);
            }
        }

        var postProcessLayers = FindObjectsOfType<PostProcessLayer>();

        for (var i = 0; i < postProcessLayers.Length; i++)
        {
            // Each layer receives the shared PostProcessResources before it is enabled.
            postProcessLayers[i].Init(QA.resourceMan.GetResource<PostProcessResources>("PostProcess/PostProcessResources"));
            postProcessLayers[i].enabled = true;
        }

        GameController.manager.GPUOptimizations.ConfigPostProcess(antiAliasingType);
    }
}
