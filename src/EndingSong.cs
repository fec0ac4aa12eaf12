/*
 * Plays the ending credits video chosen by language and plot outcome, or shows a still thanks
 * image, and then returns to the start scene. Show fades through the loading overlay before
 * PlayThanksVideo assigns a clip; the video's loop-point event sets movieFinish, which Update
 * watches to call BackToStartScene. Input handlers on a keystroke layer pushed in OnEnable lead to
 * the same method, and isFirstClick lets one scene transition start per enable. Once settingInfo
 * marks the game finished, leaving also waits until loadTime, summed in Update, reaches five
 * seconds.
 */
using InControl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class EndingSong : MonoBehaviour
{
    public Button nextBtn;
    public AudioSource audioSource;
    public VideoPlayer videoPlayer;
    public GameObject endingSongBg;

    /// <summary>
    /// Pushed in OnEnable and removed in OnDisable; its callbacks and nextBtn are the only ways
    /// input reaches BackToStartScene.
    /// </summary>
    KeystrokeLayer layer;
    /// <summary>
    /// Set in PlayThanksVideo only for the cn, tw and en languages; for any other language it keeps
    /// its earlier value, null at first.
    /// </summary>
    string path;
    /// <summary>
    /// Reset in OnEnable and cleared when a fade starts, so repeated input or Update calls during
    /// the fade start no second transition.
    /// </summary>
    bool isFirstClick;
    /// <summary>
    /// Seconds summed in Update while settingInfo.isFinishGame is true; the finished-game branch of
    /// BackToStartScene waits until it reaches 5.
    /// </summary>
    float loadTime;
    /// <summary>
    /// Input leaves the video only after it has finished; while the background image is shown only
    /// Action3 acts, pressing the next button, which leaves at once.
    /// </summary>
    bool movieFinish = true;

    void OnEnable()
    {
        movieFinish = false;
        isFirstClick = true;
        // A new layer is pushed on every enable and removed on every disable, so the two must stay
        // paired.
        layer = QA.keystrokeMan.PushNewKeystorkeLayer(this.transform.name, false);
        layer.RegisterKeys(new List<KeyCode>()
        {
            KeyCode.Escape, KeyCode.Space, KeyCode.Return, KeyCode.KeypadEnter
        }, () =>
        {
            // Keys and both mouse buttons do nothing while the thanks image shows or before the
            // video has ended.
            if (!endingSongBg.activeInHierarchy)
            {
                if (movieFinish)
                {
                    BackToStartScene();
                }
            }
        });
        layer.RegisterMouse(0, () =>
        {
            if (!endingSongBg.activeInHierarchy)
            {
                if (movieFinish)
                {
                    BackToStartScene();
                }
            }
        });
        layer.RegisterMouse(1, () =>
        {
            if (!endingSongBg.activeInHierarchy)
            {
                if (movieFinish)
                {
                    BackToStartScene();
                }
            }
        });
        // On the thanks image Action3 clicks nextBtn, whose listener calls BackToStartScene; there
        // the active background lets the first branch proceed without movieFinish.
        layer.RegisterHandle(InputControlType.Action3, null, (inputControl) => {
            if (endingSongBg.activeInHierarchy)
            {
                nextBtn.onClick.Invoke();
            }
            else
            {
                if (movieFinish)
                {
                    BackToStartScene();
                }
            }
        });
    }

    /// <summary>
    /// Two branches: on a first finish it needs isFirstClick and either an ended video or the
    /// thanks image, then fades to black and, in the fade callback, disables this object, stops
    /// coroutines and sound, marks and saves isFinishGame, hides GameUI, loads StartScene and hides
    /// the overlay 0.68 s later. When the game was already finished it instead needs loadTime of at
    /// least 5 s and does not save.
    /// </summary>
    private void BackToStartScene()
    {
        if (!GameController.manager.settingInfo.isFinishGame)
        {
            if (isFirstClick)
            {
                if (movieFinish || endingSongBg.activeInHierarchy)
                {

                    // Cleared before the fade starts so calls arriving while the overlay fades in
                    // are ignored.
                    isFirstClick = false;
                    GameController.manager.sceneLoadingUI.Show(Color.black, () =>
                    {
                        this.gameObject.SetActiveFast(false);
                        QA.coroutineMan.StopAllCoroutine();
                        SoundManager.instance.StopMusic();
                        SoundManager.instance.StopAllEffect();

                        // Settings are saved as a string under settingInfo in Setting.es3, so
                        // later endings take the else branch.
                        GameController.manager.settingInfo.isFinishGame = true;
                        QA.dataStorageMan.SaveInfo("Setting.es3", "settingInfo", GameController.manager.settingInfo.ToString());
                        QA.normalUIMan.HidePage(NormalUIType.GameUI);
                        QA.sceneLoadMan.LoadScene("", "StartScene");
                        videoPlayer.gameObject.SetActiveFast(false);
                        Util.DelayExecuteWithSecond(0.68f, () =>
                        {
                            GameController.manager.sceneLoadingUI.Hide();
                        });
                    });
                }
            }
        }
        else
        {
            // Update adds deltaTime each frame while isFinishGame is set, e.g. about 300 frames at
            // 60 fps before this passes.
            if(loadTime >= 5f && isFirstClick)
            {
                isFirstClick = false;
                GameController.manager.sceneLoadingUI.Show(Color.black, () =>
                {
                    this.gameObject.SetActiveFast(false);
                    QA.coroutineMan.StopAllCoroutine();
                    SoundManager.instance.StopMusic();
                    SoundManager.instance.StopAllEffect();
                    QA.normalUIMan.HidePage(NormalUIType.GameUI);
                    QA.sceneLoadMan.LoadScene("", "StartScene");
                    videoPlayer.gameObject.SetActiveFast(false);
                    Util.DelayExecuteWithSecond(0.68f, () =>
                    {
                        GameController.manager.sceneLoadingUI.Hide();
                    });
                });
            }
        }
        // Cleared on every call, so one loop-point event leads to one call from Update.
        movieFinish = false;
    }

    void Update()
    {
        // Calls BackToStartScene on the frame after the video ends without waiting for input.
        if (movieFinish)
        {
            BackToStartScene();
        }

        if (GameController.manager.settingInfo.isFinishGame)
        {
            loadTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Hides the story UI and backpack button, hooks the loop-point event and takes the audio
    /// volume from the dub setting. The fade-in callback hides the video object, and
    /// PlayThanksVideo runs only once the overlay has faded out again.
    /// </summary>
    public void Show()
    {
        GameController.manager.storyUI.Hide();
        GameUI.instance.ShowBackpackBtn = false;
        this.gameObject.SetActiveFast(true);
        videoPlayer.loopPointReached += VideoPlayer_loopPointReached;
        audioSource.volume = (float)GameController.manager.settingInfo.dubVolume;
        GameController.manager.sceneLoadingUI.Show(Color.black, () =>
        {
            videoPlayer.gameObject.SetActiveFast(false);
            GameController.manager.sceneLoadingUI.Hide(() =>
            {
                PlayThanksVideo();
            });
        });
    }

    void Start()
    {
        // The thanks image's next button leads to the same exit path as the other inputs.
        nextBtn.onClick.AddListener(() =>
        {
            BackToStartScene();
        });
    }

    /// <summary>
    /// The path without a video: the background is shown and the video object hidden, so only
    /// Action3 or the next button act.
    /// </summary>
    public void ShowThanksImage()
    {
        SoundManager.instance.StopMusic();
        this.gameObject.SetActiveFast(true);
        endingSongBg.gameObject.SetActiveFast(true);
        videoPlayer.gameObject.SetActiveFast(false);
    }

    private void PlayThanksVideo()
    {
        videoPlayer.gameObject.SetActiveFast(true);
        // Frees the target render texture; Unity recreates it when the player next draws into it.
        videoPlayer.targetTexture.Release();
        videoPlayer.targetTexture.MarkRestoreExpected();
        Debug.LogError("Info.killType: " + QA.plotBranchMan.info.killType);
        // Clip suffix by killType: Fail gives _he_, Commonly none and Success _be_; cn and en use
        // the _CN clips, tw the _TC ones, e.g. tw with Success gives PersonnelList_be_TC.
        switch (I18NManager.instance.curLanguage.Name)
        {
            case "cn":
                {
                    if(QA.plotBranchMan.info.killType == KillType.Fail)
                    {
                        path = "Movie/EndingSong/PersonnelList_he_CN";
                    }

                    if(QA.plotBranchMan.info.killType == KillType.Commonly)
                    {
                        path = "Movie/EndingSong/PersonnelList_CN";
                    }
                    
                    if(QA.plotBranchMan.info.killType == KillType.Success)
                    {
                        path = "Movie/EndingSong/PersonnelList_be_CN";
                    }
                   
                    break;
                }
            case "tw":
                {
                    if (QA.plotBranchMan.info.killType == KillType.Fail)
                    {
                        path = "Movie/EndingSong/PersonnelList_he_TC";
                    }

                    if (QA.plotBranchMan.info.killType == KillType.Commonly)
                    {
                        path = "Movie/EndingSong/PersonnelList_TC";
                    }

                    if (QA.plotBranchMan.info.killType == KillType.Success)
                    {
                        path = "Movie/EndingSong/PersonnelList_be_TC";
                    }
                    break;
                }
            case "en":
                {
                    if (QA.plotBranchMan.info.killType == KillType.Fail)
                    {
                        path = "Movie/EndingSong/PersonnelList_he_CN";
                    }

                    if (QA.plotBranchMan.info.killType == KillType.Commonly)
                    {
                        path = "Movie/EndingSong/PersonnelList_CN";
                    }
                    
                    if (QA.plotBranchMan.info.killType == KillType.Success)
                    {
                        path = "Movie/EndingSong/PersonnelList_be_CN";
                    }
                    break;
                }

        }
        videoPlayer.clip = QA.resourceMan.GetResource<VideoClip>(path);
    }

    private void VideoPlayer_loopPointReached(VideoPlayer source)
    {
        // Raised by the VideoPlayer when playback reaches the clip's end.
        movieFinish = true;
    }

    void OnDisable()
    {
        // Removes the layer pushed in OnEnable so its handlers stop receiving input.
        QA.keystrokeMan.RemoveLayer(layer);
    }

    private void OnDestroy()
    {
        videoPlayer.loopPointReached -= VideoPlayer_loopPointReached;
    }
}
