/*
 * Runs every rendered frame through a material that is loaded from the resource manager on first
 * use and then cached.
 */
using UnityEngine;

public class SceneCameraLinearCorrect : MonoBehaviour
{
    Material mat;

    Material RenderMat
    {
        get
        {
            // The material is loaded again whenever the cached reference is null.
            if (mat == null)
            {
                mat = QA.resourceMan.GetResource<Material>("Materials/SceneLinearCorrectMat");
            }
            return mat;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, RenderMat);
    }
}
