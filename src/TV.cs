/*
 * Drives the in-game television page. On enable it builds a separate camera and canvas that render
 * the news ticker into a texture seen through an old-TV material, and if the "watchTV" flag is set
 * it plays the news chosen by the current section. News ends with a collapse tween, a blink
 * animation and a reset that returns the ticker to its original parent. One dialog line switches
 * the screen to a glitch effect and a video, and disabling the page resets it and clears the flag.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using InControl;
using LitJson;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class TV : ClickableUI
{
    public TVNews TVNews;
    public Image TVNewsImage;
    public Image openImage;
    public Image blinkImage;
    public Animator blinkAnim;
    public GameObject schedule;
    public TerroristVideo terroristVideo;
    public CanvasGroup videoCanvasGroup;
    public Image oldTVImage;
    public Material oldTVMat;
    public List<Sprite> TVNewsSpriteList = new List<Sprite>();

    public TipUI tipUI;
    private RenderTexture renderTexture;
    private Camera uiCamera;
    private Camera areaEffectCam;
    private Canvas areaEffectCanvas;

    private Transform TVParent;
    private Vector3 originPos;

    private CommonMidMsgInfo<bool> TVMidMsgInfo;

    protected override void Start()
    {
        base.Start();
        if (schedule != null)
        {
            // The schedule is shown only in section 200002.
            schedule.SetActiveFast(GameController.manager.envInfo.curSection == 200002);
        }

        DialogUI dialogUI = QA.dialogUI;
        // StartSpeak is hooked into every dialog line start. OnDestroy removes it again; removal
        // works with a fresh delegate because delegates compare by target and method.
        dialogUI.startSpeakCallback = (UnityEngine.Events.UnityAction<DialogContentInfo>)Delegate.Combine(
            dialogUI.startSpeakCallback, new UnityEngine.Events.UnityAction<DialogContentInfo>(StartSpeak));
    }

    /// <summary>
    /// Builds the off-screen pipeline: an effect camera draws only the AreaEffect layer into a
    /// texture, and a dedicated canvas on that layer holds the news ticker.
    /// </summary>
    private void CreateCameraEffect()
    {
        uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
        if (uiCamera == null)
        {
            return;
        }
        // 先销毁原有的特效摄像机
        Transform oldAreaEffectCam = uiCamera.transform.Find("AreaEffectCam");
        // Runs on every enable, so any camera left by an earlier enable is destroyed immediately
        // before a new one is made.
        if (oldAreaEffectCam != null)
        {
            DestroyImmediate(oldAreaEffectCam.gameObject);
        }
        GameObject camObj = new GameObject("AreaEffectCam");
        areaEffectCam = camObj.AddComponent<Camera>();
        if (areaEffectCam != null)
        {
            areaEffectCam.transform.SetParent(uiCamera.transform, false);
            areaEffectCam.transform.localPosition = Vector3.zero;
            areaEffectCam.transform.localRotation = Quaternion.identity;
            areaEffectCam.transform.localScale = Vector3.one;
            areaEffectCam.clearFlags = CameraClearFlags.SolidColor;
            areaEffectCam.backgroundColor = Color.clear;
            areaEffectCam.cullingMask = 1 << LayerMask.NameToLayer("AreaEffect");

            areaEffectCam.orthographic = true;
            areaEffectCam.fieldOfView = uiCamera.fieldOfView;
            areaEffectCam.nearClipPlane = uiCamera.nearClipPlane;
            areaEffectCam.farClipPlane = uiCamera.farClipPlane;
            // Negative depth makes it render before cameras with higher depth.
            areaEffectCam.depth = -10;
            
            // The texture is allocated only on the first call and reused afterwards, sized from
            // the new camera's pixel size at that moment.
            if (renderTexture == null)
            {
                renderTexture = RenderTexture.GetTemporary(areaEffectCam.pixelWidth, areaEffectCam.pixelHeight, 0);
            }
            areaEffectCam.targetTexture = renderTexture;
            // oldTVMat now samples what the effect camera draws.
            oldTVMat.mainTexture = renderTexture;
        }

        // 先销毁原有的特效canvas
        Transform oldAreaEffectCanvas = uiCamera.transform.Find("AreaEffectCanvas");
        if (oldAreaEffectCanvas != null)
        {
            DestroyImmediate(oldAreaEffectCanvas.gameObject);
        }
        // 新建一个canvas专门用来渲染AreaEffect
        GameObject canvasObj = new GameObject("AreaEffectCanvas");
        areaEffectCanvas = canvasObj.AddComponent<Canvas>();
        if (areaEffectCanvas != null)
        {
            areaEffectCanvas.transform.SetParent(uiCamera.transform, false);
            areaEffectCanvas.transform.localPosition = Vector3.zero;
            areaEffectCanvas.transform.localRotation = Quaternion.identity;
            areaEffectCanvas.transform.localScale = Vector3.one;
            areaEffectCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            areaEffectCanvas.worldCamera = areaEffectCam; // 用以渲染特效的摄像机
            areaEffectCanvas.planeDistance = 1f;
            var scaler = areaEffectCanvas.gameObject.AddComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            // Scales with screen size from a 1920x1080 reference, so the ticker keeps its layout
            // at other resolutions.
            scaler.referenceResolution = new Vector2(1920, 1080);
            areaEffectCanvas.gameObject.AddComponent<CanvasResizer>();
        }

        // Original local position and parent are kept so ResetTV can put the ticker back.
        originPos = TVNews.transform.localPosition;
        TVParent = TVNews.transform.parent;
        // The move is spread over two 8-frame waits. The world position is captured before
        // reparenting with worldPositionStays false, then reapplied once the new canvas layout has
        // settled, and only then are all its nodes moved to the AreaEffect layer.
        Util.DelayExecuteWithFrame(8, () =>
        {
            // 存储当前结点在世界坐标的位置
            Vector3 pos = TVNews.transform.position;
            // 将结点附加到新Canvas上
            TVNews.transform.SetParent(areaEffectCanvas.transform, false);
            // 立即刷新 RectTransform
            LayoutRebuilder.ForceRebuildLayoutImmediate(areaEffectCanvas.GetComponent<RectTransform>());
            Util.DelayExecuteWithFrame(8, () =>
            {
                // 通过位置同步坐标
                TVNews.transform.position = pos;
                // 将新Canvas及其所有子节点的LayerMask设置为AreaEffect
                foreach (Transform child in areaEffectCanvas.GetComponentsInChildren<Transform>())
                {
                    child.gameObject.layer = LayerMask.NameToLayer("AreaEffect");
                }
            });
        });

        // A material instance is created so the glitch values set later change this image only,
        // not the shared oldTVMat asset; the effects start at zero.
        oldTVImage.material = new Material(oldTVMat);
        oldTVImage.material.SetFloat("_GlitchAmount", 0);
        oldTVImage.material.SetFloat("_ChromAberrAmount", 0);
    }

    /// <summary>
    /// Only after the pipeline is rebuilt does the watchTV flag decide whether news plays now. When
    /// it does, the schedule cannot be clicked, and the tip shows only while the flag is off.
    /// </summary>
    void OnEnable()
    {
        CreateCameraEffect();

        TVMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("watchTV");
        if (TVMidMsgInfo.key)
        {
            schedule.GetComponent<Schedule>().canClick = false;
            oldTVImage.gameObject.SetActiveFast(true);
            ShowTV();
        }

        tipUI.gameObject.SetActiveFast(!TVMidMsgInfo.key);
    }

    void OnDisable()
    {
        ResetTV();

        // The section check must read the flag before it is cleared below. In section 200002 a
        // watched TV adds a task and opens a dialog on close.
        if (GameController.manager.envInfo.curSection == 200002 && TVMidMsgInfo.key)
        {
            QA.taskMan.AddTaskId(300156);
            QA.dialogUI.ShowDialog(500075);
        }

        if (TVMidMsgInfo.key)
        {
            TVMidMsgInfo.key = false;
            // Clearing the flag also hides the first child of the scene's screen-snow object and
            // unregisters its model state.
            GameObject.Find("EventTVScreenSnow").transform.GetChild(0).gameObject.SetActiveFast(false);
            GameController.manager.envInfo.UnRegisterModelState("EventTVScreenSnow");
        }
    }

    private void ShowTV()
    {
        // Exit is locked, a noise sound plays with the turn-on image, and after 0.5 s of real time
        // the news for the current section starts.
        QA.interfaceUIMan.SetExitState(false);

        openImage.gameObject.SetActiveFast(true);
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Pink Noise Inverse01", false, 0.5f);
        Util.DelayExecuteWithSecondsRealtime(0.5f, () =>
        {
            openImage.gameObject.SetActiveFast(false);
            TVNews.gameObject.SetActiveFast(true);
            switch (GameController.manager.envInfo.curSection)
            {
                case 200001:
                    PlayNews(500061, "100002_common_101", 0,  () =>
                    {
                        CloseTV();
                    });
                    break;
                case 200002:
                    // Section 200002 passes no callback, so this news does not close the TV by
                    // itself.
                    PlayNews(500073, "100002_common_101");
                    break;
                case 200005:
                case 200006:
                    PlayNews(500109, "100002_dialog_198", 1, () =>
                        {
                            CloseTV();
                        });
                    break;
                // Sections 200003 and 200004, and any section without a case, show the ticker
                // without starting news.
                case 200003:
                case 200004:
                    break;
            }
        });
    }

    /// <summary>
    /// Starts the dialog and the ticker together. The sprite index picks the news picture, so 1
    /// selects the second sprite in TVNewsSpriteList, and the ticker's news id is set to 0.
    /// </summary>
    private void PlayNews(int dialogId, string TVNewsTitleId, int spriteId = 0, Util.NoneParamFunction callback = null)
    {
        QA.dialogUI.ShowDialog(dialogId, () =>
        {
            callback?.Invoke();
        });
        TVNews.ShowTVNews(TVNewsTitleId, 0);
        TVNews.gameObject.SetActiveFast(true);
        TVNewsImage.sprite = TVNewsSpriteList[spriteId];
    }

    /// <summary>
    /// 复原页面
    /// </summary>
    private void ResetTV()
    {
        // Undoes the reparenting done in CreateCameraEffect and restores the scale, mask and alpha
        // that CloseTVEffect tweened away.
        TVNews.transform.SetParent(TVParent, false);
        TVNews.transform.localPosition = originPos;
        TVNews.gameObject.SetActiveFast(false);
        TVNews.TVStationImage.gameObject.SetActiveFast(true);
        // 隐藏所有新闻
        for (int i = 0; i < TVNews.TVnewsList.Count; i++)
        {
            TVNews.TVnewsList[i].SetActiveFast(false);
        }

        blinkImage.gameObject.SetActiveFast(false);
        TVNews.mask.transform.localScale = new Vector3(1, 1, 1);
        TVNews.transform.localScale = new Vector3(1, 1, 1);
        TVNews.canvasGroup.alpha = 1;
        openImage.gameObject.SetActiveFast(false);
    }

    /// <summary>
    /// 播放关闭TV界面动画
    /// </summary>
    private void CloseTV(Util.NoneParamFunction callback = null)
    {
        CloseTVEffect();
        PlayTVEndEffect(null, null, callback);
    }

    /// <summary>
    /// 关闭TV界面-电视机页面动画
    /// </summary>
    private void CloseTVEffect()
    {
        // Four 0.5 s tweens squash the mask and the ticker to zero height and fade both canvas
        // groups. SetUpdate(true) makes them run on unscaled time, so they still play while the
        // game is paused.
        CanvasGroup TvStationCanvas = this.TVNews.transform.GetComponent<CanvasGroup>();

        DOTween.To(
            () => TVNews.mask.transform.localScale,
            x => TVNews.mask.transform.localScale = x,
            new Vector3(1, 0, 1),
            0.5f).SetUpdate(true);

        DOTween.To(
            () => TVNews.canvasGroup.alpha,
            x => TVNews.canvasGroup.alpha = x,
            0,
            0.5f).SetUpdate(true);
        DOTween.To(
            () => TvStationCanvas.alpha,
            x => TvStationCanvas.alpha = x,
            0,
            0.5f).SetUpdate(true);

        DOTween.To(
            () => TVNews.transform.localScale,
            x => TVNews.transform.localScale = x,
            new Vector3(1, 0, 1),
            0.5f).SetUpdate(true);
    }

    private void StartSpeak(DialogContentInfo info)
    {
        if (info.id == 600841)
        {
            oldTVImage.material.SetFloat("_GlitchAmount", 3.13f);
            oldTVImage.material.SetFloat("_GlitchSize", 1.94f);
            oldTVImage.material.SetFloat("_ChromAberrAmount", 0.0028f);
            oldTVImage.material.SetFloat("_ChromAberrAlpha", 0.4f);
            oldTVImage.material.SetFloat("_NoiseIntensity", 0.201f);

            QA.dialogUI.ShowDialog(500439);
            QA.dialogUI.gameObject.SetActiveFast(false);

            Util.DelayExecuteWithSecond(1f, () =>
            {
                oldTVImage.material.SetFloat("_GlitchAmount", 0);
                oldTVImage.material.SetFloat("_ChromAberrAmount", 0);
                oldTVImage.material.SetFloat("_NoiseIntensity", 0);
                oldTVImage.gameObject.SetActiveFast(false);
                TVNews.gameObject.SetActiveFast(false);

                // The end-of-video handler is set before PlayTerroristVideo starts the clip. It
                // collapses and fades the video, hides it when the blink starts, and restores its
                // scale and alpha when the blink ends, ready for the next play.
                terroristVideo.SetContent(() =>
                {
                    DOTween.To(
                        () => terroristVideo.gameObject.transform.localScale,
                        x => terroristVideo.gameObject.transform.localScale = x,
                        new Vector3(1, 0, 1),
                        0.5f).SetUpdate(true);

                    DOTween.To(
                        () => videoCanvasGroup.alpha,
                        x => videoCanvasGroup.alpha = x,
                        0,
                        0.5f).SetUpdate(true);

                    PlayTVEndEffect(
                        () => terroristVideo.gameObject.SetActiveFast(false),
                        () =>
                        {
                            terroristVideo.gameObject.transform.localScale = new Vector3(1, 1, 1);
                            videoCanvasGroup.alpha = 1;
                        });
                });
                terroristVideo.PlayTerroristVideo();
            });
        }
    }

    /// <summary>
    /// Timing runs on real time: after 0.4 s the blink starts, the code waits until the blink
    /// animator's layer-0 state reaches normalized time 1, then waits 0.5 s more before the reset.
    /// </summary>
    private void PlayTVEndEffect(Util.NoneParamFunction startBlinkCallback = null, Util.NoneParamFunction endBlinkCallback = null, Util.NoneParamFunction finishCallback = null)
    {
        Util.DelayExecuteWithSecondsRealtime(0.4f, () =>
        {
            startBlinkCallback?.Invoke();
            // 播放眨眼动画
            blinkImage.gameObject.SetActiveFast(true);
            Util.DelayExecute(() =>
            {
                endBlinkCallback?.Invoke();
                Util.DelayExecuteWithSecondsRealtime(0.5f, () =>
                {
                    blinkAnim.gameObject.SetActiveFast(false);
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/TV off", false, 1f);

                    // The end of any broadcast unlocks the schedule, resets the ticker, hides the
                    // "ChapterOneTV" page and adds the current feedback task of this object, which
                    // is also logged.
                    schedule.GetComponent<Schedule>().canClick = true;
                    ResetTV();
                    QA.interfaceUIMan.HidePage("ChapterOneTV");
                    Debug.LogError(QA.articleMan.GetCurFeedback(id).taskId);
                    QA.taskMan.AddTaskId(QA.articleMan.GetCurFeedback(id).taskId);

                    finishCallback?.Invoke();
                });
            }, (() => blinkAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1));
        });
    }

    private void OnDestroy()
    {
        DialogUI dialogUI = QA.dialogUI;
        dialogUI.startSpeakCallback = (UnityEngine.Events.UnityAction<DialogContentInfo>)Delegate.Remove(
            dialogUI.startSpeakCallback, new UnityEngine.Events.UnityAction<DialogContentInfo>(StartSpeak));
    }
}
