/*
 * Runs the boot sequence over many frames. It waits for the binary data and resource manager to
 * finish loading, picks a UI language from the system language, and plays the logo video until it
 * ends. It then fades text1 in and out, fades the canvas group in and out, and starts loading
 * StartScene.
 */
using System;
using PelmeVio.DataClass;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class PreStart : MonoBehaviour
{
    public Text          text1;
    public Text          text2;
    public Text          text3;
    public VideoPlayer   videoPlayer;
    public AudioSource   audioSource;
    public CanvasGroup   cg;
    /// <summary>
    /// Set only by the loopPointReached handler; Start polls it every frame to learn that the logo
    /// video has ended.
    /// </summary>
    private bool movieFinish;

    private async void Start()
    {
        // Unity ignores targetFrameRate while vSyncCount is non-zero, so vSync is switched off
        // first.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;

        // 等excel数据加载完毕 加载资源
        BinaryDataManager.Instance.InitData();
        // The null check comes before initFinish, and && short-circuits, so initFinish is never
        // read while the resource manager does not exist yet.
        await UniTask.WaitUntil(() => BinaryDataManager.Instance.isDataLoaded &&
                                      ResourceManager.instance != null && ResourceManager.instance.initFinish);

        I18NManager.instance.Init();
        // Chinese and ChineseSimplified both map to "cn" and ChineseTraditional maps to "tw";
        // every other language falls back to "en".
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
                I18NManager.instance.ChangeLang("cn");
                break;

            case SystemLanguage.ChineseSimplified:
                I18NManager.instance.ChangeLang("cn");
                break;

            case SystemLanguage.ChineseTraditional:

                // 繁体中文
                I18NManager.instance.ChangeLang("tw");
                break;

            default:
                I18NManager.instance.ChangeLang("en");
                break;
        }

        // Subscribed before Play so the end-of-video event cannot be missed; OnDestroy removes it.
        videoPlayer.loopPointReached += VideoPlayer_loopPointReached;
        PlayLogoVideo();
        await UniTask.WaitUntil(() => movieFinish);
        videoPlayer.gameObject.SetActiveFast(false);

        await UniTask.Delay(TimeSpan.FromSeconds(1f));
        text1.gameObject.SetActiveFast(true);
        // A zero-length fade sets alpha to 0 at once, so the texts are transparent as soon as they
        // are activated.
        text1.DOFade(0, 0);
        text2.gameObject.SetActiveFast(true);
        text2.DOFade(0, 0);
        text3.gameObject.SetActiveFast(true);
        text3.DOFade(0, 0);
        // After the video ends: 1 s wait, 2 s fade in, 1 s hold, 1 s fade out, then 0.5 s in, 2 s
        // hold and 0.5 s out on the canvas group, about 8 s before the scene load starts.
        await text1.DOFade(1, 2f).SetEase(Ease.Linear);
        await UniTask.Delay(TimeSpan.FromSeconds(1f));

        await text1.DOFade(0, 1f).SetEase(Ease.Linear);
        cg.gameObject.SetActiveFast(true);
        await cg.DOFade(1, 0.5f);
        await UniTask.Delay(TimeSpan.FromSeconds(2f));
        await cg.DOFade(0, 0.5f);
        SceneManager.LoadSceneAsync("StartScene");
    }

    private void PlayLogoVideo()
    {
        videoPlayer.gameObject.SetActiveFast(true);
        // Releasing the target texture drops any content left in it, and MarkRestoreExpected marks
        // its coming recreation as intended before playback refills it.
        videoPlayer.targetTexture.Release();
        videoPlayer.targetTexture.MarkRestoreExpected();
        videoPlayer.Play();
    }

    private void VideoPlayer_loopPointReached(VideoPlayer source)
    {
        movieFinish = true;
    }

    private void OnDestroy()
    {
        videoPlayer.loopPointReached -= VideoPlayer_loopPointReached;
    }
}
