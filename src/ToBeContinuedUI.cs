/*
 * End-of-demo screen with a thanks panel, a credits video and store buttons. OnEnable pushes a
 * keystroke layer on which keys, mouse buttons and gamepad RightCommand return to the start scene,
 * but only when the video has finished and the thanks panel is hidden; while the panel is shown,
 * RightCommand presses next instead. ShowThanksImage fades the panel in. Next hides it behind the
 * loading screen, then starts the credits video for the current language, and the video's end sets
 * movieFinish. BackToStartScene acts at most once per enable.
 */
using System.Collections.Generic;
using DG.Tweening;
using InControl;
using Steamworks;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.Video;

public class ToBeContinuedUI : MonoBehaviour
{
    public Button nextBtn;

    public Button steamWishListBtn;

    public Button steamBtn;

    public Button wishListBtn;
    
    public Text opinionText;

    public Image QRCodeImage;

    public Image twitterImage;

    public Image faceBookImage;

    public AudioSource audioSource;

    public CanvasGroup thanksCanvasGroup;

    public VideoPlayer videoPlayer;

    private KeystrokeLayer layer;
    
    /// <summary>
    /// Resource path chosen by language in PlayThanksVideo.
    /// </summary>
    private string path;

    /// <summary>
    /// Reset on each enable; lets BackToStartScene start only one loading sequence however many
    /// exit inputs arrive.
    /// </summary>
    private bool isFirstClick;
    
    /// <summary>
    /// False from enable until the video reaches its end, which gates every exit input.
    /// </summary>
    private bool movieFinish = true;

    private void OnEnable()
    {
        layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name);

        layer.RegisterKeys(new List<KeyCode>() { KeyCode.Escape, KeyCode.Space, KeyCode.Return, KeyCode.KeypadEnter }, () =>
        {
            //这里判断是ThanksUI的阶段不允许通过下面的锁退出 所以加锁
            if (!thanksCanvasGroup.gameObject.activeInHierarchy && movieFinish)
            {
                BackToStartScene();
            }
        });
        
        layer.RegisterMouse(0, () =>
        {
            //这里判断是ThanksUI的阶段不允许通过下面的锁退出 所以加锁
            if (!thanksCanvasGroup.gameObject.activeInHierarchy && movieFinish)
            {
                BackToStartScene();
            }
        });
        
        layer.RegisterMouse(1, () =>
        {
            //这里判断是ThanksUI的阶段不允许通过下面的锁退出 所以加锁
            if (!thanksCanvasGroup.gameObject.activeInHierarchy && movieFinish)
            {
                BackToStartScene();
            }
        });
        
        layer.RegisterHandle(InputControlType.RightCommand, null, (inputControl) =>
        {
            if (thanksCanvasGroup.gameObject.activeInHierarchy)
            {
                nextBtn.onClick.Invoke();
            }
            else if (movieFinish)
            {
                BackToStartScene();
            }
        });
        
        layer.RegisterHandle(InputControlType.Action3, null, (inputControl) => { });
        
        movieFinish = false;
        isFirstClick = true;

        // English shows the social icons; any other language shows the opinion text and QR code.
        if (I18NManager.instance.curLanguage.Name == "en")
        {
            opinionText.gameObject.SetActiveFast(false);
            QRCodeImage.gameObject.SetActiveFast(false);
            twitterImage.gameObject.SetActiveFast(true);
            faceBookImage.gameObject.SetActiveFast(true);
        }
        else
        {
            opinionText.gameObject.SetActiveFast(true);
            QRCodeImage.gameObject.SetActiveFast(true);
            twitterImage.gameObject.SetActiveFast(false);
            faceBookImage.gameObject.SetActiveFast(false);
        }
    }

    private void BackToStartScene()
    {
        if (isFirstClick)
        {
            isFirstClick = false;
            
            // Runs once the black loading screen is up; the loader hides 0.68 s after the scene
            // load call.
            GameController.manager.sceneLoadingUI.Show(Color.black, () =>
            {
                gameObject.SetActiveFast(false);

                QA.coroutineMan.StopAllCoroutine();

                SoundManager.instance.StopMusic();

                SoundManager.instance.StopAllEffect();
                
                QA.normalUIMan.HidePage(NormalUIType.GameUI);

                QA.sceneLoadMan.LoadScene("", "StartScene");
                
                videoPlayer.gameObject.SetActiveFast(false);

                0.68f.DelayExecuteWithSecond(() => { GameController.manager.sceneLoadingUI.Hide(); });
            });
        }
    }

    private void OnDisable()
    {
        // Removes this exact layer, rather than whatever is on top.
        QA.keystrokeMan.RemoveLayer(layer);
    }

    private void Start()
    {
        videoPlayer.loopPointReached += VideoPlayer_loopPointReached;
        
        // Read once at Start, so later changes to the dub volume setting do not reach this source.
        audioSource.volume = (float)GameController.manager.settingInfo.dubVolume;

        nextBtn.onClick.AddListener(() =>
        {
            GameController.manager.sceneLoadingUI.Show(Color.black, () =>
            {
                thanksCanvasGroup.gameObject.SetActiveFast(false);
                
                // The video starts only after the loading screen finishes hiding.
                GameController.manager.sceneLoadingUI.Hide(PlayThanksVideo);
            });
        });
        
        // Opens the store pages in the Steam overlay; the two wishlist buttons open the same page.
        steamWishListBtn.onClick.AddListener(() => 
            SteamFriends.ActivateGameOverlayToWebPage($"https://store.steampowered.com/widget/2072050/"));
        
        steamBtn.onClick.AddListener(() => 
            SteamFriends.ActivateGameOverlayToWebPage($"https://store.steampowered.com/app/2072050/_/"));
        
        wishListBtn.onClick.AddListener(() => 
            SteamFriends.ActivateGameOverlayToWebPage($"https://store.steampowered.com/widget/2072050/"));
    }

    public void ShowThanksImage()
    {
        SoundManager.instance.StopMusic();
        
        gameObject.SetActiveFast(true);
        
        thanksCanvasGroup.gameObject.SetActiveFast(true);
        
        videoPlayer.gameObject.SetActiveFast(false);
        
        // A 1 s linear fade to full alpha; while the panel is active, the exit inputs are blocked
        // until next is pressed.
        DOTween.To(() => thanksCanvasGroup.alpha, x => thanksCanvasGroup.alpha = x, 1, 1).SetEase(Ease.Linear);
    }

    private void PlayThanksVideo()
    {
        videoPlayer.gameObject.SetActiveFast(true);
        
        // Clears the render texture's previous contents and marks the coming restore as expected.
        videoPlayer.targetTexture.Release();
        
        videoPlayer.targetTexture.MarkRestoreExpected();

        // Only cn, tw and en set a path; any other language keeps the previous value.
        switch (I18NManager.instance.curLanguage.Name)
        {
            case "cn":
                path = "Movie/NameList";
                break;
            case "tw":
                path = "Movie/NameList_fan";
                break;
            case "en":
                path = "Movie/NameList_en";
                break;
        }

        videoPlayer.clip = QA.resourceMan.GetResource<VideoClip>(path);
    }

    /// <summary>
    /// Fires when the clip reaches its end, unlocking the exit inputs.
    /// </summary>
    private void VideoPlayer_loopPointReached(VideoPlayer source)
    {
        movieFinish = true;
    }

    private void OnDestroy()
    {
        // Pairs with the subscription made in Start.
        videoPlayer.loopPointReached -= VideoPlayer_loopPointReached;
    }
}
