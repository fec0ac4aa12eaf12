/*
 * Runs the start menu. Start gives the title, tip and paper images their own materials, starts the
 * title intro, and wires the Steam store buttons, the language-dependent tips and a chapter button
 * that starts a new game at a fixed point. Each enable pushes a keystroke layer for confirm and
 * up/down navigation over startGameBtnList, sets up the chapter button and music, and starts the
 * looping zds, tip and paper animations. OnDisable stops the named coroutines and removes the
 * layer. Menu input does nothing until ShowTitleAnimation sets initFinish at the end of its fades,
 * and the static selectedBtn is the button that confirm input invokes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using InControl;
using Steamworks;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;

public class StartGameUI : BaseNormalUI
{
    public Image tipImage;
    public Image zdsImage;
    public Image QRCodeImage;
    public Button steamBtn;
    public Button steamWishListBtn;
    public Text officialGroupText;
    public Text QQText;
    public HorizontalLayoutGroup horizontalLayoutGroup;
    public Transform paper2Transform;
    public CanvasGroup buttonGruopCanvas;
    public List<Image> titleFontImages;
    public List<Image> tipTextList;
    public List<Image> paperImageList;
    public List<StartGameButton> startGameBtnList;
    /// <summary>
    /// Static, so the selection is shared by every instance and is not reset when the page is
    /// hidden.
    /// </summary>
    public static StartGameButton selectedBtn;
    public Button chapterBtn;
    public CanvasGroup chapterBtnCg;

    /// <summary>
    /// Gates every registered key, stick and axis handler; it is set only at the end of
    /// ShowTitleAnimation.
    /// </summary>
    private bool initFinish = false;
    private KeystrokeLayer layer;
    private TinyMessageSubscriptionToken token;

    private void Start()
    {
        // Each image gets its own copy of its material, so tweening _FadeAmount or _Edge on one
        // does not change others that share the asset.
        for (int i = 0; i < tipTextList.Count; i++)
        {
            tipTextList[i].material = new Material(tipTextList[i].material);
        }

        for (int i = 0; i < titleFontImages.Count; i++)
        {
            titleFontImages[i].material = new Material(titleFontImages[i].material);
        }
        
        for (int i = 0; i < paperImageList.Count; i++)
        {
            paperImageList[i].material = new Material(paperImageList[i].material);
        }
        
        StartCoroutine(nameof(ShowTitleAnimation));

        steamBtn.onClick.AddListener(() =>
        {
            SteamFriends.ActivateGameOverlayToWebPage(
                "https://store.steampowered.com/app/2071200/_/");
        });
        steamWishListBtn.onClick.AddListener(() =>
        {
            SteamFriends.ActivateGameOverlayToWebPage(
                "https://store.steampowered.com/widget/2071200/");
        });
        // Applied now and again on each ChangeLanguageMessage; the token is released in OnDestroy.
        ResetTips();
        token = QA.msgHub.Subscribe<ChangeLanguageMessage>(m =>
        {
            ResetTips();
        });

        chapterBtn.onClick.AddListener(() =>
        {
            // The reset runs inside the loading screen's callback, behind a black screen.
            GameController.manager.sceneLoadingUI.Show(Color.black, () =>
            {
                SoundManager.instance.StopMusic();
                // ReadGame gets an empty name and fills userInfo and envInfo through out
                // parameters. The fixed chapter, section and scene must therefore be written after
                // it, or they would be overwritten.
                GameController.manager.ReadGame("", out GameController.manager.userInfo,
                    out GameController.manager.envInfo);

                GameController.manager.envInfo.curChapter = 100005;
                GameController.manager.envInfo.curSection = 200019;
                GameController.manager.envInfo.curSceneName = "413";
                GameController.manager.midMsgInfoDict.Clear();

                GameController.manager.plotBranchMan.Init();
                GameController.manager.startTime = System.DateTime.Now;
                GameController.manager.GameInit();
                GameController.manager.curSceneType = SceneType.Game;
                QA.sceneLoadMan.LoadScene("", GameController.manager.envInfo.curSceneName);
                GameController.manager.disablePlayerMove = false;
                GameController.manager.normalUIManager.HidePage(NormalUIType.StartGameUI);

                // The key changes need GameUI's layer, so DelayExecute gets a second callback that
                // is true only once that layer exists. Tab, Escape and the controller's Action4
                // and Start are then disabled on it.
                Util.DelayExecute(() =>
                {
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
                    GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
                    GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, false);
                    GameUI.instance.layer.SetHandleEnableState(InputControlType.Start, false);
                }, () =>
                {
                    return GameUI.instance.layer != null;
                });
            });
        });
    }

    private void OnEnable()
    {
        // A fresh layer is pushed on every enable and removed in OnDisable, so these bindings live
        // only while the page is active.
        layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name);
        layer.RegisterKeys(new List<KeyCode> { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space }, () =>
        {
            if (!initFinish)
            {
                return;
            }

            // Confirm keys and Action1 invoke whichever button is selected; with none selected
            // they do nothing.
            if (selectedBtn != null)
            {
                selectedBtn.button.onClick.Invoke();
            }
        });
        layer.RegisterHandle(InputControlType.Action1, null, inputControl =>
        {
            if (!initFinish)
            {
                return;
            }

            if (selectedBtn != null)
            {
                selectedBtn.button.onClick.Invoke();
            }
        });
        layer.RegisterHandle(InputControlType.LeftStickY, null, inputControl =>
        {
            if (!initFinish)
            {
                return;
            }

            // Stick values within 0.02 of zero are ignored. Moving up wraps backwards: with three
            // buttons and the first selected, (0 - 1 + 3) % 3 = 2 picks the last. With none
            // selected, IndexOf gives -1, so (-1 - 1 + 3) % 3 = 1.
            if (inputControl.Value > 0.02f)
            {
                int index = (startGameBtnList.IndexOf(selectedBtn) - 1 + startGameBtnList.Count) %
                            startGameBtnList.Count;
                // Steps back one button at a time, wrapping from the first to the last, until it
                // reaches an interactable, active button.
                while (index >= 0)
                {
                    if (startGameBtnList[index].button.interactable &&
                        startGameBtnList[index].gameObject.activeInHierarchy)
                    {
                        selectedBtn = startGameBtnList[index];
                        return;
                    }

                    index = (index - 1 + startGameBtnList.Count) %
                            startGameBtnList.Count;
                }
            }
            else if (inputControl.Value < -0.02f)
            {
                // Moving down starts one past the selection and wraps only that start. With three
                // buttons and the middle one selected, it checks only index 2; with the last
                // selected, (2 + 1) % 3 = 0 scans the whole list.
                for (int i = (startGameBtnList.IndexOf(selectedBtn) + 1) %
                             startGameBtnList.Count; i < startGameBtnList.Count; i++)
                {
                    if (startGameBtnList[i].button.interactable &&
                        startGameBtnList[i].gameObject.activeInHierarchy)
                    {
                        selectedBtn = startGameBtnList[i];
                        return;
                    }
                }
            }
        });
        // Mirrors the stick: the first callback selects the previous usable button with
        // wrap-around, and the second selects the next one.
        layer.RegisterAxis("Vertical", () =>
        {
            if (!initFinish)
            {
                return;
            }

            int index = (startGameBtnList.IndexOf(selectedBtn) - 1 + startGameBtnList.Count) %
                        startGameBtnList.Count;
            while (index >= 0)
            {
                if (startGameBtnList[index].button.interactable &&
                    startGameBtnList[index].gameObject.activeInHierarchy)
                {
                    selectedBtn = startGameBtnList[index];
                    return;
                }

                index = (index - 1 + startGameBtnList.Count) %
                        startGameBtnList.Count;
            }
        }, () =>
        {
            if (!initFinish)
            {
                return;
            }

            for (int i = (startGameBtnList.IndexOf(selectedBtn) + 1) %
                         startGameBtnList.Count; i < startGameBtnList.Count; i++)
            {
                if (startGameBtnList[i].button.interactable &&
                    startGameBtnList[i].gameObject.activeInHierarchy)
                {
                    selectedBtn = startGameBtnList[i];
                    return;
                }
            }
        });

        // The chapter button is visible and interactable only once settingInfo records a finished
        // game.
        Util.SetCanvasGroupState(chapterBtnCg, GameController.manager.settingInfo.isFinishGame);
        chapterBtn.gameObject.SetActiveFast(GameController.manager.settingInfo.isFinishGame);
        GameController.manager.curSceneType = SceneType.Start;

        // The login music starts unless mainEnvironment is already the current music clip.
        if (SoundManager.instance.musicAudio.clip == null ||
            SoundManager.instance.musicAudio.clip.name != "mainEnvironment")
        {
            SoundManager.instance.PlayMusic("Music/5 Background/Login interface music");
        }

        // The zds material is cloned on the first enable only, since OnEnable runs on every show;
        // later shows call Show(false) on the first button instead.
        if (firstIn)
        {
            zdsImage.material = new Material(zdsImage.material);
            firstIn = false;
        }
        else
        {
            startGameBtnList[0].Show(false);
        }
        
        PlayZDSAnimation();
        
        // Started by name so OnDisable can stop them with StopCoroutine by the same name.
        StartCoroutine(nameof(PlayTipTextAnimation));
        StartCoroutine(nameof(PlayPaperAnimation));
    }

    private void OnDisable()
    {
        StopCoroutine(nameof(PlayTipTextAnimation));
        StopCoroutine(nameof(PlayPaperAnimation));
        QA.keystrokeMan.RemoveLayer(layer);
    }

    private bool firstIn = true;
    private float lastRotateZ = 0f;

    private IEnumerator PlayPaperAnimation()
    {
        while (true)
        {
            // Each pass turns by the previous turn's size plus 6 to 10.2 degrees, in the opposite
            // direction, at one degree per second, and waits for it to finish. From 0 with a step
            // of 8, it adds -8 over 8 s; then with a step of 7, it adds +15 over 15 s, leaving the
            // paper at +7.
            float deltaZ = UnityEngine.Random.Range(6f, 10.2f);

            float rotateZ = Mathf.Abs(lastRotateZ) + deltaZ;
            float sign = lastRotateZ >= 0 ? -1 : 1;
            lastRotateZ = sign * rotateZ;
            paper2Transform.DOLocalRotate(new Vector3(0, 0, lastRotateZ), rotateZ, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear);

            yield return new WaitForSeconds(rotateZ);
        }
    }
    
    private void PlayZDSAnimation()
    {
        // Snaps _GrassManualAnim to 0 at once and kills any earlier sequence, so re-enabling does
        // not stack loops on the cloned material.
        zdsImage.material.DOFloat(0, "_GrassManualAnim", 0);
        
        if (zdsMaterialSequence != null)
        {
            zdsMaterialSequence.Kill();
        }
        zdsMaterialSequence = DOTween.Sequence();
        // Loops forever: 8 s down to -1, a 1 s hold, then 8 s back to 0.
        zdsMaterialSequence
            .Append(zdsImage.material.DOFloat(-1, "_GrassManualAnim", 8).SetEase(Ease.Linear))
            .AppendInterval(1)
            .Append(zdsImage.material.DOFloat(0, "_GrassManualAnim", 8).SetEase(Ease.Linear))
            .Play()
            .SetLoops(-1);
    }

    private Sequence zdsMaterialSequence;

    private IEnumerator ShowTitleAnimation()
    {
        // After 0.68 s, each title image's _Edge starts a 3 s tween to 1.2, with a new one every 2
        // s, so they overlap.
        yield return new WaitForSeconds(0.68f);

        WaitForSeconds startGameWaitForSeconds = new WaitForSeconds(2f);
        for (int i = 0; i < titleFontImages.Count; i++)
        {
            titleFontImages[i].material.DOFloat(1.2f, "_Edge", 3f).SetEase(Ease.Linear);
            yield return startGameWaitForSeconds;
        }

        // Once the tip image has faded in over 1 s, all start buttons are shown and the button
        // group fades in.
        tipImage.DOFade(1, 1).OnComplete(() =>
        {
            for (int i = 0; i < startGameBtnList.Count; i++)
            {
                startGameBtnList[i].Show(true);
            }

            // The button group is made not interactable while it fades in; after the fade ends it is
            // made interactable again and initFinish is set, which lets menu input through.
            Util.SetCanvasGroupState(buttonGruopCanvas, false);
            DOTween.To(() => buttonGruopCanvas.alpha, x => buttonGruopCanvas.alpha = x, 1f, 1f).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    // The chapter button fades in 0.6 s after the button group and becomes
                    // interactable only after its own 1 s fade. The group and initFinish are
                    // switched on right away.
                    Util.DelayExecuteWithSecond(0.6f, () =>
                    {
                        DOTween.To(() => chapterBtnCg.alpha, x => chapterBtnCg.alpha = x, 1f, 1f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            Util.SetCanvasGroupState(chapterBtnCg, true);
                        });
                    });
                    
                    Util.SetCanvasGroupState(buttonGruopCanvas, true);
                    initFinish = true;
                });
        });
        yield return startGameWaitForSeconds;
    }

    private Image curImage;


    private IEnumerator PlayTipTextAnimation()
    {
        yield return new WaitForSeconds(3f);
        while (true)
        {
            // Shows one tip at a time. The shown image is kept out of tipTextList, and the next
            // pick is made before it is put back, so a new image always differs from the one just
            // shown.
            if (curImage != null)
            {
                Image last = tipTextList[Random.Range(0, tipTextList.Count)];
                tipTextList.Add(curImage);
                curImage = last;
            }
            else
            {
                curImage = tipTextList[Random.Range(0, tipTextList.Count)];
            }

            tipTextList.Remove(curImage);
            // Each tip fades in over 2 s, stays until 5 s after the fade began, fades out over 2
            // s, then waits 1 s more before the next, for an 8 s cycle.
            curImage.DOFade(1, 2).SetEase(Ease.Linear);
            curImage.material.DOFloat(-0.1f, "_FadeAmount", 2).SetEase(Ease.Linear);
            yield return new WaitForSeconds(5f);
            curImage.DOFade(0, 2).SetEase(Ease.Linear);
            curImage.material.DOFloat(1, "_FadeAmount", 2).SetEase(Ease.Linear);
            yield return new WaitForSeconds(3f);
        }
    }

    private void ResetTips()
    {
        // English hides the tip image, QR code and both texts and shifts the layout padding to
        // -210; other languages show them with -110.
        if (I18NManager.instance.curLanguage.Name == "en")
        {
            tipImage.gameObject.SetActiveFast(false);
            QQText.gameObject.SetActiveFast(false);
            QRCodeImage.gameObject.SetActiveFast(false);
            officialGroupText.gameObject.SetActiveFast(false);
            horizontalLayoutGroup.padding.left = -210;
        }
        else
        {
            tipImage.gameObject.SetActiveFast(true);
            QQText.gameObject.SetActiveFast(true);
            officialGroupText.gameObject.SetActiveFast(true);
            QRCodeImage.gameObject.SetActiveFast(true);
            horizontalLayoutGroup.padding.left = -110;
        }
    }

    private void OnDestroy()
    {
        // Releases the language subscription made in Start.
        QA.msgHub.Unsubscribe(token);
    }
}
