/*
 * Provides a confirm/cancel popup driven by keyboard or gamepad. Show stores the text and
 * callbacks, then activates the object. Its OnEnable pushes a keystroke layer that routes input to
 * the highlighted button, and OnDisable pops that layer, so every show must be matched by a
 * deactivation. selectBtn tracks the highlighted button, and Update repaints both buttons from it
 * each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InControl;

public class InfoAlertUI : MonoBehaviour
{
    public Text titleText;
    public Button confirmBtn;
    public Button cancelBtn;
    public Text confirmBtnText;
    public Text cancelBtnText;
    public List<Color> colorList;
    public List<Sprite> spList;
    private Util.NoneParamFunction confirmCallback;
    private Util.NoneParamFunction cancelCallback;
    private Button selectBtn;

    private void OnEnable()
    {
        // The highlight resets to confirm every time the popup opens.
        selectBtn = confirmBtn;
        var layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name, false);
        layer.RegisterKey(KeyCode.Escape, () => { this.Hide(); });
        layer.RegisterKeys(
            new List<KeyCode>() { KeyCode.Return, KeyCode.KeypadEnter },
            () => { if (selectBtn != null) selectBtn.onClick.Invoke(); }
        );

        layer.RegisterHandle(InputControlType.LeftStickX, null, (inputControl) =>
        {
            // 0.02 acts as a dead zone. Positive X highlights confirm, negative highlights cancel,
            // and smaller values leave the choice unchanged.
            if (inputControl.Value > 0.02f) selectBtn = confirmBtn;
            else if (inputControl.Value < -0.02f) selectBtn = cancelBtn;
        });
        layer.RegisterHandle(InputControlType.Action1, null, (inputControl) =>
        {
            if (selectBtn != null) selectBtn.onClick.Invoke();
        });
        layer.RegisterHandle(InputControlType.Action2, null, (inputControl) =>
        {
            this.Hide();
        });
        layer.RegisterAxis("Horizontal",
            () =>
            {
                selectBtn = confirmBtn;
            },
            () =>
            {
                selectBtn = cancelBtn;
            },
            null
        );
    }

    private void OnDisable()
    {
        QA.keystrokeMan.PopTopKeystorkeLayer();
    }

    private void Start()
    {
        confirmBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/choice", false, 1f, 0f, null);
            confirmCallback?.Invoke();
            // Confirm closes the popup without going through Hide, so the cancel callback is not
            // run on this path.
            gameObject.SetActiveFast(false);
        });

        cancelBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/choice", false, 1f, 0f, null);
            this.Hide();
        });
    }

    public void Show(string text, Util.NoneParamFunction confirmCallback, Util.NoneParamFunction cancelCallback = null)
    {
        // Both callbacks are overwritten on each Show, so leaving out cancelCallback clears any
        // earlier one.
        this.confirmCallback = confirmCallback;
        this.cancelCallback = cancelCallback;
        titleText.text = text;
        gameObject.SetActiveFast(true);
    }

    public void Hide()
    {
        // Escape, Action2 and the cancel button all end here, so each of them runs the cancel
        // callback before closing.
        cancelCallback?.Invoke();
        gameObject.SetActiveFast(false);
    }

    private void Update()
    {
        if (selectBtn == cancelBtn)
        {
            // Index 0 of spList and colorList styles the highlighted button and index 1 styles the
            // other, so both lists need at least two entries.
            cancelBtn.image.sprite = spList[0];
            confirmBtn.image.sprite = spList[1];
            cancelBtnText.color = colorList[0];
            confirmBtnText.color = colorList[1];
        }
        else
        {
            cancelBtn.image.sprite = spList[1];
            confirmBtn.image.sprite = spList[0];
            cancelBtnText.color = colorList[1];
            confirmBtnText.color = colorList[0];
        }
    }
}
