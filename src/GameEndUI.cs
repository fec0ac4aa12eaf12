/*
 * End-of-game menu with retry and menu buttons, driven by keyboard, gamepad stick and the vertical
 * axis. OnEnable pushes a keystroke layer whose handlers toggle the static selectedBtn between the
 * two buttons and click it, and OnDisable removes that layer. Start wires retry to the callback
 * stored by Show or SetContent, and menu to a confirmation alert that stops coroutines and sound,
 * hides this and the story UI, and loads the start scene. Both buttons ignore clicks while the
 * loading overlay is active.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameEndUI : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares one selection; OnEnable sets it to retryBtn.
    /// </summary>
    public static GameEndButton selectedBtn;
    public GameEndButton retryBtn;
    public GameEndButton menuBtn;

    KeystrokeLayer layer;
    /// <summary>
    /// Called by the retry button; nothing happens on retry while it is null.
    /// </summary>
    Util.NoneParamFunction retryCallback;

    void OnEnable()
    {
        layer = QA.keystrokeMan.PushNewKeystorkeLayer(this.transform.name, false);
        layer.RegisterKeys(new List<KeyCode>()
        {
            KeyCode.Return, KeyCode.KeypadEnter
        }, () =>
        {
            if (selectedBtn != null)
            {
                selectedBtn.ClickSelf();
            }
        });
        // Up and down both toggle, since with two buttons direction makes no difference: null goes
        // to retry, retry to menu and menu back to retry. Stick values within 0.02 of zero are
        // ignored as a dead zone.
        layer.RegisterHandle(InputControlType.LeftStickUp, null, (inputControl) =>
        {
            if (inputControl.Value > 0.02f)
            {
                if (selectedBtn == null)
                {
                    selectedBtn = retryBtn;
                }
                else if (selectedBtn == retryBtn)
                {
                    selectedBtn = menuBtn;
                }
                else if (selectedBtn == menuBtn)
                {
                    selectedBtn = retryBtn;
                }
            }
            else if (inputControl.Value < -0.02f)
            {
                if (selectedBtn == null)
                {
                    selectedBtn = retryBtn;
                }
                else if (selectedBtn == retryBtn)
                {
                    selectedBtn = menuBtn;
                }
                else if (selectedBtn == menuBtn)
                {
                    selectedBtn = retryBtn;
                }
            }
        });
        layer.RegisterHandle(InputControlType.Action1, null, (inputControl) =>
        {
            if (selectedBtn != null)
            {
                selectedBtn.ClickSelf();
            }
        });
        // Both axis directions use the same toggle as the stick.
        layer.RegisterAxis("Vertical", () =>
        {
            if (selectedBtn == null)
            {
                selectedBtn = retryBtn;
            }
            else if (selectedBtn == retryBtn)
            {
                selectedBtn = menuBtn;
            }
            else if (selectedBtn == menuBtn)
            {
                selectedBtn = retryBtn;
            }
        }, () =>
        {
            if (selectedBtn == null)
            {
                selectedBtn = retryBtn;
            }
            else if (selectedBtn == retryBtn)
            {
                selectedBtn = menuBtn;
            }
            else if (selectedBtn == menuBtn)
            {
                selectedBtn = retryBtn;
            }
        });
        // Selection starts on retry each time the menu is enabled.
        selectedBtn = retryBtn;
    }

    void OnDisable()
    {
        QA.keystrokeMan.RemoveLayer(layer);
    }

    /// <summary>
    /// A null callback keeps the one stored earlier, so Show() with no argument reuses the last
    /// retry action.
    /// </summary>
    public void Show(Util.NoneParamFunction callback = null)
    {
        this.gameObject.SetActiveFast(true);

        if(callback != null)
        {
            this.retryCallback = callback;
        }
    }

    public void Hide()
    {
        this.gameObject.SetActiveFast(false);
    }

    void Start()
    {
        retryBtn.SetContent(() =>
        {
            // Clicks are dropped during a loading fade so a second action cannot start
            // mid-transition.
            if (GameController.manager.sceneLoadingUI.isInLoading)
            {
                return;
            }
            SoundManager.instance.PlayEffect("Music/0 Prologue/choice");
            if (retryCallback != null)
            {
                retryCallback();
            }
        });
        menuBtn.SetContent(() =>
        {
            if (GameController.manager.sceneLoadingUI.isInLoading)
            {
                return;
            }
            SoundManager.instance.PlayEffect("Music/0 Prologue/choice");

            // Scene teardown runs only after the player confirms the alert.
            QA.infoAlert.Show(I18NManager.instance.GetText("100002_common_499"), () =>
            {
                QA.coroutineMan.StopAllCoroutine();
                SoundManager.instance.StopMusic();
                SoundManager.instance.StopAllEffect();
                GameController.manager.gameEndUI.Hide();
                GameController.manager.storyUI.Hide();
                QA.sceneLoadMan.LoadScene("", "StartScene");
            });
        });
    }

    public void SetContent(Util.NoneParamFunction callback)
    {
        // Unlike Show, this replaces the callback even with null.
        this.retryCallback = callback;
    }
}
