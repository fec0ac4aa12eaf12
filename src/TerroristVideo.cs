/*
 * Plays one cut-scene clip into a render texture and calls back when the clip reaches its end.
 */
using DG.Tweening;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class TerroristVideo : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    public AudioSource audioSource;

    private Util.NoneParamFunction callback;
    private bool movieFinish;

    private void Start()
    {
        // Voice volume divided by 2.5: a setting of 1 gives 0.4.
        audioSource.volume = (float)GameController.manager.settingInfo.dubVolume / 2.5f;
    }

    public void PlayTerroristVideo()
    {
        // The target texture is released before the new clip is assigned.
        videoPlayer.targetTexture.Release();
        videoPlayer.targetTexture.MarkRestoreExpected();
        
        gameObject.SetActiveFast(true);
        string path = "Movie/3-Chicken";
        // The clip is loaded through the resource manager from a fixed path each time.
        videoPlayer.clip = QA.resourceMan.GetResource<VideoClip>(path);
        // Removed before being added on every call, so repeated plays keep a single
        // handler; also removed in OnDestroy.
        videoPlayer.loopPointReached -= VideoPlayer_loopPointReached;
        videoPlayer.loopPointReached += VideoPlayer_loopPointReached;
    }

    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }

    /// <summary>
    /// Raised when the clip reaches its end; runs whatever SetContent stored, if any.
    /// </summary>
    private void VideoPlayer_loopPointReached(VideoPlayer source)
    {
        callback?.Invoke();
    }

    private void OnDestroy()
    {
        videoPlayer.loopPointReached -= VideoPlayer_loopPointReached;
    }
}
