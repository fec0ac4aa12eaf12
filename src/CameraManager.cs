/*
 * Exposes scene cameras through a static instance set in Awake. It makes a blurred background by
 * letting the blur camera render into a fixed render texture for a few frames.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public static CameraManager instance;
    public Camera mainCamera;
    public Camera blurCamera;
    public Camera uiCamera;
    public CameraControl cameraControl;

    private void Awake()
    {
        instance = this;
    }

    public void BlurBackground()
    {
        if(blurCamera == null)
        {
            Debug.LogError("blur camera is null");
            return;
        }
        string fullPath = "Assets/AssetBundle/Prefab/Pages/RenderTexture/BlurBackgroundRT.renderTexture";
        RenderTexture texture = QA.resourceMan.GetResourceByFullPath<RenderTexture>("Prefab", fullPath);
        blurCamera.targetTexture = texture;
        blurCamera.gameObject.SetActiveFast(true);

        // The blur camera runs for five frames and is then switched off, so the texture keeps what
        // was drawn during those frames.
        Util.DelayExecuteWithFrame(5, 
        ()=>{
             blurCamera.gameObject.SetActiveFast(false);
        });
    }
    
}
