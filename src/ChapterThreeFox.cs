/*
 * A single fox instance switches between two fading textured planes and a Spine body, while the
 * main camera moves in and out. AsyncOrdinaryFadeInFox hides the projector object, shows the story
 * UI, turns off camera control, tweens the camera to cameraPosUp, fades the planes up, then swaps
 * them for the Spine body. AsyncOrdinaryFadeOutFox reverses this and turns camera control back on,
 * so calls should come in that pair order.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using DG.Tweening;

public class ChapterThreeFox : MonoBehaviour
{
    public static ChapterThreeFox instance = null;
    
    public MeshRenderer bodyPlane;
    public MeshRenderer handPlane;
    public GameObject bodySpine;
    public GameObject planeParent;
    
    public Transform cameraPosUp;

    public GameObject projectorObj;
    /// <summary>
    /// The first instance becomes the shared one; any later copy destroys its whole GameObject.
    /// </summary>
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// 狐狸淡入
    /// </summary>
    public async UniTask AsyncFadeInFox()
    {
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/hulxaskmnd1");
        // Only the hand fade is awaited; both fades last 1 second, so they finish together.
        this.bodyPlane.material.DOFade(0.6f, 1f);
        await this.handPlane.material.DOFade(0.6f, 1f);
        this.planeParent.SetActiveFast(false);
        this.bodySpine.SetActiveFast(true);
    }

    /// <summary>
    /// 狐狸淡出
    /// </summary>
    async UniTask AsyncFadeOutFox()
    {
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/hulxaskmnd2");
        // The planes come back before fading so the fade is visible; they go from their current
        // alpha (0.6 after a fade in) to 0 over 2 seconds.
        this.planeParent.SetActiveFast(true);
        this.bodySpine.SetActiveFast(false);
        this.bodyPlane.material.DOFade(0f, 2f);
        await this.handPlane.material.DOFade(0f, 2f);
    }
    

    public async UniTask AsyncMoveCamera()
    {
        CameraControl cameraControl = CameraManager.instance.cameraControl;
        // Camera control stays off so it can't fight the tweens, until AsyncOrdinaryFadeOutFox
        // turns it back on.
        cameraControl.enabled = false;
            
        DOTween.To(() => CameraManager.instance.mainCamera.fieldOfView, x => CameraManager.instance.mainCamera.fieldOfView = x, 31.9999f, 1f);
        await GameObject.Find("Main Camera").GetComponent<Camera>().transform.DOMove(cameraPosUp.position, 1f);
    }

    /// <summary>
    /// 普通淡入
    /// </summary>
    public async UniTask AsyncOrdinaryFadeInFox()
    {
        projectorObj.gameObject.SetActiveFast(false);
        
    
        GameController.manager.storyUI.Show();
        await AsyncMoveCamera();
        await AsyncFadeInFox();
    }

    /// <summary>
    /// 普通淡出
    /// </summary>
    public async UniTask AsyncOrdinaryFadeOutFox()
    {
        await AsyncFadeOutFox();

        CameraControl cameraControl = GameObject.Find("Main Camera").GetComponent<CameraControl>();
        
        cameraControl.enabled = true;
        GameController.manager.storyUI.Hide();

        projectorObj.gameObject.SetActiveFast(true);
    }

}
