/*
 * Plays the prologue TV scene. OnEnable builds an off-screen camera and canvas on the AreaEffect
 * layer that render the TVNews panel into a render texture used by the old-TV material; Start
 * blurs the background, hides exit and backpack controls, then after half a second runs noise
 * tweens, a random glitch loop and dialog 500041. The dialog callback collapses the news, shows
 * the blink, adds task 300292 once the animator state ends and hides the page, while OnDisable
 * puts the panel back.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TinyMessenger;
using InControl;

public class PrologueTVUI : MonoBehaviour
{
    public int id;
    public TVNews TVNews;
    public Image openImage;
    public Image blinkImage;
    public Button mobileCloseBtn;
    public Animator anim;
    public Image oldTVImage;
    public Material oldTVMat;

    /// <summary>
    /// Taken once and kept across later enables; both the effect camera and the old-TV material
    /// point at it.
    /// </summary>
    private RenderTexture renderTexture;
    private Camera uiCamera;
    private Camera areaEffectCam;
    private Canvas areaEffectCanvas;

    /// <summary>
    /// Parent and local position TVNews had before being moved under the effect canvas; Reset
    /// restores them.
    /// </summary>
    private Transform TVParent;
    private Vector3 originPos;

    void OnEnable()
    {
        CreateCameraEffect();
    }

    void Start()
    {
        CameraManager.instance.BlurBackground();
        QA.interfaceUIMan.SetExitState(false, GameUI.instance.layer);
        GameUI.instance.ShowBackpackBtn = false;
        mobileCloseBtn.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Mobile);
        openImage.gameObject.SetActiveFast(true);
        SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/The sound of snowflakes", true);
        SoundManager.instance.StopEffect("Music/0 Prologue/The sound of snowflakes");

        Util.DelayExecuteWithSecondsRealtime(0.5f, delegate
        {
            openImage.gameObject.SetActiveFast(false);
            // The copy keeps the noise and glitch changes off the shared oldTVMat, and since
            // OnEnable runs first it already carries the render texture as main texture.
            oldTVImage.material = new Material(oldTVMat);
            oldTVImage.gameObject.SetActiveFast(true);
            oldTVImage.material.SetFloat("_NoiseIntensity", 1.0f);

            // Noise goes 1, 0.8, 1, 0.7, 1 over 1.4 s, then settles to 0.2 over 1 s; these tweens
            // use scaled time, unlike the closing ones.
            oldTVImage.material.DOFloat(0.8f, "_NoiseIntensity", 0.3f).OnComplete(delegate
            {
                oldTVImage.material.DOFloat(1f, "_NoiseIntensity", 0.4f).OnComplete(delegate
                {
                    oldTVImage.material.DOFloat(0.7f, "_NoiseIntensity", 0.3f).OnComplete(delegate
                    {
                        oldTVImage.material.DOFloat(1f, "_NoiseIntensity", 0.4f).OnComplete(delegate
                        {
                            oldTVImage.material.DOFloat(0.2f, "_NoiseIntensity", 1f);
                        });
                    });
                });
            });

            // Started by name so the dialog callback can stop it by the same name.
            StartCoroutine("ShowTVEffect");

            TVNews.gameObject.SetActiveFast(true);
            // The callback stops the glitch loop and zeroes glitch and colour offset, leaving
            // noise at 0.2, so the picture is steady while it closes.
            QA.dialogUI.ShowDialog(500041, delegate
            {
                StopCoroutine("ShowTVEffect");
                oldTVImage.material.SetFloat("_GlitchAmount", 0f);
                oldTVImage.material.SetFloat("_ChromAberrAmount", 0f);
                oldTVImage.material.SetFloat("_NoiseIntensity", 0.2f);
                Vector3 scale = TVNews.transform.localScale;
                // Y scale and alpha both reach 0 over 0.5 s on unscaled time, squashing the panel
                // flat; it and the TV image are hidden when the fade ends.
                DOTween.To(() => TVNews.transform.localScale, (val) => TVNews.transform.localScale = val, new Vector3(scale.x, 0f, scale.z), 0.5f).SetUpdate(true);
                DOTween.To(() => TVNews.canvasGroup.alpha, (x) => TVNews.canvasGroup.alpha = x, 0f, 0.5f).SetUpdate(true).OnComplete(delegate
                {
                    TVNews.gameObject.SetActiveFast(false);
                    oldTVImage.gameObject.SetActiveFast(false);
                });
                Util.DelayExecuteWithSecondsRealtime(0.4f, delegate
                {
                    blinkImage.gameObject.SetActiveFast(true);
                    // Given a condition that layer 0's current animator state has reached
                    // normalizedTime 1, one full play of the blink, before adding the task,
                    // playing the off sound and hiding the page.
                    Util.DelayExecute(delegate
                    {
                        QA.taskMan.AddTaskId(300292);
                        SoundManager.instance.PlayEffect("Music/0 Prologue/TV off001", false, 1f, 0f, null);
                        GameController.manager.interfaceUIManager.HidePage(nameof(PrologueTVUI), null);

                        // Hides the first child of the scene's snow screen object if it exists.
                        GameObject go = GameObject.Find("EventTVScreenSnow");
                        if (go != null)
                        {
                            go.transform.GetChild(0).gameObject.SetActiveFast(false);
                        }
                    }, () => anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1);
                });
            });
            TVNews.ShowTVNews("100001_common_46", -1);
        });
    }

    /// <summary>
    /// Runs on every enable, destroying earlier AreaEffectCam and AreaEffectCanvas children of the
    /// UI camera first so repeated enables do not stack copies.
    /// </summary>
    private void CreateCameraEffect() {
        uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
        if (uiCamera == null) return;

        // 相机
        var tempCam = uiCamera.transform.Find("AreaEffectCam");
        if (tempCam != null) DestroyImmediate(tempCam.gameObject);

        GameObject camObj = new GameObject("AreaEffectCam");
        areaEffectCam = camObj.AddComponent<Camera>();

        if (areaEffectCam != null) {
            areaEffectCam.transform.SetParent(uiCamera.transform, false);
            areaEffectCam.transform.localPosition = Vector3.zero;
            areaEffectCam.transform.localRotation = Quaternion.identity;
            areaEffectCam.transform.localScale = Vector3.one;

            areaEffectCam.clearFlags = CameraClearFlags.SolidColor;
            areaEffectCam.backgroundColor = Color.clear;
            // Sees only the AreaEffect layer and clears to transparent, so the texture holds just
            // the moved TV panel.
            areaEffectCam.cullingMask = 1 << LayerMask.NameToLayer("AreaEffect");
            areaEffectCam.orthographic = true;
            areaEffectCam.fieldOfView = uiCamera.fieldOfView;
            areaEffectCam.nearClipPlane = uiCamera.nearClipPlane;
            areaEffectCam.farClipPlane = uiCamera.farClipPlane;
            areaEffectCam.depth = 0;

            if (renderTexture == null) renderTexture = RenderTexture.GetTemporary(areaEffectCam.pixelWidth, areaEffectCam.pixelHeight);
            areaEffectCam.targetTexture = renderTexture;
            oldTVMat.mainTexture = renderTexture;
        }

        // Canvas
        var tempCanvas = uiCamera.transform.Find("AreaEffectCanvas");
        if (tempCanvas != null) DestroyImmediate(tempCanvas.gameObject);

        GameObject canvasObj = new GameObject("AreaEffectCanvas");
        areaEffectCanvas = canvasObj.AddComponent<Canvas>();

        if (areaEffectCanvas != null) {
            areaEffectCanvas.transform.SetParent(uiCamera.transform, false);
            areaEffectCanvas.transform.localPosition = Vector3.zero;
            areaEffectCanvas.transform.localRotation = Quaternion.identity;
            areaEffectCanvas.transform.localScale = Vector3.one;

            // Screen Space - Camera one unit in front of the effect camera, scaled against
            // 1920x1080.
            areaEffectCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            areaEffectCanvas.worldCamera = areaEffectCam;
            areaEffectCanvas.planeDistance = 1;

            var scaler = areaEffectCanvas.gameObject.AddComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = new Vector2(1920, 1080);

            areaEffectCanvas.gameObject.AddComponent<CanvasResizer>();
        }

        originPos = TVNews.transform.localPosition;
        TVParent = TVNews.transform.parent;
        // Waits 8 frames, reparents TVNews under the effect canvas, forces a layout rebuild, then
        // waits 8 more.
        Util.DelayExecuteWithFrame(8, delegate
        {
            var pos = TVNews.transform.position;
            TVNews.transform.SetParent(areaEffectCanvas.transform, false);

            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(areaEffectCanvas.GetComponent<RectTransform>());

            // 确保UI重建后才接着执行，否则不能保证Layout一致性
            Util.DelayExecuteWithFrame(8, delegate
            {
                // Putting back the saved world position keeps the panel where it was on screen;
                // the layer change is what lets the effect camera draw it.
                TVNews.transform.position = pos;
                var tsArr = areaEffectCanvas.GetComponentsInChildren<Transform>();
                foreach (Transform trans in tsArr)
                {
                    trans.gameObject.layer = LayerMask.NameToLayer("AreaEffect");
                }
            });
        });
    }


    /// <summary>
    /// Called from OnDisable, and also by Unity when the component is reset in the editor; returns
    /// the panel to its parent and position, hides news items and the blink, and restores mask
    /// scale and alpha to 1.
    /// </summary>
    void Reset()
    {
        openImage.gameObject.SetActiveFast(false);
        TVNews.TVStationImage.gameObject.SetActiveFast(true);
        TVNews.transform.SetParent(TVParent, false);
        TVNews.transform.localPosition = originPos;

        for (int i = 0; i < TVNews.TVnewsList.Count; i++)
        {
            TVNews.TVnewsList[i].SetActiveFast(false);
        }

        blinkImage.gameObject.SetActiveFast(false);

        TVNews.mask.transform.localScale = new Vector3(1f, 1f, 1f);
        TVNews.canvasGroup.alpha = 1f;
        TVNews.gameObject.SetActiveFast(false);
    }

    void OnDisable()
    {
        Reset();
    }

    /// <summary>
    /// Loops until stopped: every 1 to 5 s of scaled time it sets a glitch amount between 1 and 5
    /// for 0.1 s, then back to 0.
    /// </summary>
    IEnumerator ShowTVEffect()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(1f, 5f));
            oldTVImage.material.SetFloat("_GlitchAmount", Random.Range(1f, 5f));
            yield return new WaitForSeconds(0.1f);
            oldTVImage.material.SetFloat("_GlitchAmount", 0);
        }
    }
}
