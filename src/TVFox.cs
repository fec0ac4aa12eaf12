/*
 * Plays a TV sequence when enabled, with the exit state and operating tips turned off while it
 * runs. If task 300427 is held, the chick clip plays once on the snow screen and both UI states
 * are restored. Otherwise the snow screen gives way to the black one, which plays a prelude, then
 * a looping clip through two dialogs, then an ending, before all pages are hidden.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class TVFox : MonoBehaviour
{
    public GameObject Black;
    public GameObject Snow;
    public VideoPlayer videoPlayer;
    [Header("三只小鸡视频")]
    public VideoClip preludeClip;
    public VideoClip loopClip;
    public VideoClip endingClip;

    [Header("三只小鸡视频")]
    public VideoClip chickenClip;

    private async void OnEnable()
    {      
        QA.interfaceUIMan.SetExitState(false);
        QA.operatingTipsUI.SetShowState(false);

        // Clears the clip on the assigned player; both branches then replace videoPlayer with the
        // player found under Snow or Black.
        videoPlayer.clip = null;
        
        if (QA.taskMan.HasTaskId(300427))
        {
            videoPlayer = Snow.GetComponentInChildren<VideoPlayer>();
            // The first child of Snow is hidden for 1.5 seconds before the chick clip starts in
            // it, and hidden again once playback stops.
            var tv = Snow.transform.GetChild(0).gameObject;
            
            tv.SetActiveFast(false);
            await UniTask.Delay(TimeSpan.FromSeconds(1.5f), false, PlayerLoopTiming.Update);
            tv.SetActiveFast(true);
            
            videoPlayer.clip = chickenClip;
            // Releasing the target texture before each clip discards the frame it currently holds;
            // MarkRestoreExpected marks that a restore of its contents is expected.
            videoPlayer.targetTexture.Release();
            videoPlayer.targetTexture.MarkRestoreExpected();
            videoPlayer.isLooping = false;
            videoPlayer.Play();
            await UniTask.WaitUntil(() => !videoPlayer.isPlaying, PlayerLoopTiming.Update);
            tv.SetActiveFast(false);

            //任务完成 退出交互状态;
            QA.interfaceUIMan.SetExitState(true);
            QA.operatingTipsUI.SetShowState(true);
        }
        else
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/The sound of snowflakes", true);
            var tv = Snow.transform.GetChild(0).gameObject;
            
            tv.SetActiveFast(false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), false, PlayerLoopTiming.Update);

            Black.SetActiveFast(true);
            Snow.SetActiveFast(false);
            SoundManager.instance.StopEffect("Music/0 Prologue/The sound of snowflakes");
           
            videoPlayer = Black.GetComponentInChildren<VideoPlayer>();
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/TV NIU55", true);

            // Black starts fully transparent, and once the prelude starts playing it fades in over
            // 0.3 seconds.
            Black.GetComponent<CanvasGroup>().alpha = 0;
            await UniTask.Delay(TimeSpan.FromSeconds(1), false, PlayerLoopTiming.Update);
            
            videoPlayer.clip = preludeClip;
            videoPlayer.targetTexture.Release();
            videoPlayer.targetTexture.MarkRestoreExpected();

            videoPlayer.Play();
            await Black.GetComponent<CanvasGroup>().DOFade(1, 0.3f).SetEase(Ease.Linear);
            await UniTask.WaitUntil(() => !videoPlayer.isPlaying, PlayerLoopTiming.Update);
            
            videoPlayer.clip = loopClip;
            videoPlayer.targetTexture.Release();
            videoPlayer.targetTexture.MarkRestoreExpected();
            // The loop clip keeps playing until both dialogs have closed, since each dialog is
            // awaited in turn.
            videoPlayer.isLooping = true;
            videoPlayer.Play();

            await QA.dialogUI.AsyncShowDialog(500577);
            await QA.dialogUI.AsyncShowDialog(500578);
            
            SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 5/TV NIU55");
            videoPlayer.clip = endingClip;
            videoPlayer.targetTexture.Release();
            videoPlayer.targetTexture.MarkRestoreExpected();
            videoPlayer.isLooping = false;
            videoPlayer.Play();
            await UniTask.WaitUntil(() => !videoPlayer.isPlaying, PlayerLoopTiming.Update);

            // Black is hidden by setting its alpha to 0, and one second later every page is
            // hidden.
            Black.GetComponent<CanvasGroup>().alpha = 0;
            await UniTask.Delay(TimeSpan.FromSeconds(1), false, PlayerLoopTiming.Update);
            
            QA.interfaceUIMan.HideAllPage();
        }
    }
    
    private void OnDisable()
    {
        // Runs on every disable: plays the off sound and shows the operating tips again, while the
        // exit state is restored only in OnEnable's chick branch.
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/TV off");

        //任务完成 退出交互状态;
        QA.operatingTipsUI.SetShowState(true);
    }
}
