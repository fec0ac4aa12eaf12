/*
 * Plays a timed cake scene. Candles light in, then a camera bloom swells until the screen masks
 * out. The cake switches to its broken image, and a vignette blink brings back the normal cake
 * with blacked-out candles and lets the player leave. LightCandles is the entry point and chains
 * into ShowBloom, which chains into ShowBlink; both share the Beautify component fetched in
 * ShowBloom. While the screen is open, exit is disabled and the looping chopping sound is faded
 * out, and OnDisable restores the tips and backpack button, restarts that loop and fires an event.
 */
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

using static Util;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TinyMessenger;

/// <summary>
/// 蛋糕界面UI
/// </summary>
public class PrologueDinnerTableUI : BaseInterfaceUI
{
    public CanvasGroup normalCakeCanvas;

    public CanvasGroup brokenCake;

    public CanvasGroup lightCandlesCanvasGroup;

    public CanvasGroup candlelightCanvasGroup;

    public CanvasGroup candlelightCanvasGroup2;

    public UnityEngine.UI.Image maskImage;

    public GameObject candleGroup;

    /// <summary>
    /// 遮罩，用于黑掉蜡烛
    /// </summary>
    public CanvasGroup blackCandleGroup;

    public TipUI tipUI;

    private BeautifyEffect.Beautify beautify;

    protected override void OnEnable()
    {
        base.OnEnable();

        QA.normalUIMan.ShowPage(NormalUIType.TeachingUI, new Dictionary<string, string>
        {
            { "type", "Cake" },
        });

        // Waits until a base UI layer can be found above this transform, then stores it and
        // disables exit on it; ShowBlink re-enables exit on this same layer at the end of the
        // scene.
        Util.DelayExecuteByMono(this, () =>
        {
            this.layer = KeystrokeManager.FindBaseUILayer(this.transform);
            QA.interfaceUIMan.SetExitState(false, layer);
        }, () => KeystrokeManager.FindBaseUILayer(transform) != null);
    }

    public override void Start()
    {
        base.Start();

        // Unregisters the chopping loop that OnDisable registers, then fades that sound to 0 over
        // 1 s and stops it in the fade's callback.
        SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/chopVegetables", false);
        SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/chopVegetables", 0f, 1f, () =>
        {
            SoundManager.instance.StopEffect("Music/0 Prologue/chopVegetables");
        });

        GameController.manager.operatingTipsUI.SetShowState(false);
    }

    private void ShowBloom()
    {
        // Takes the first Beautify found on the UI camera. ShowBlink reuses this field, so
        // ShowBlink must only run after this assignment.
        beautify = GameController.manager.cameraEffect.FindCameraBeautify(RalnoVik.CameraType.UI_CAMERA)[0];

        beautify.bloom = true;
        beautify.sharpen = 0f;
        beautify.bloomIntensity = 0.55f;
        beautify.bloomThreshold = 1f;

        // Lowers the bloom threshold from 1 to 0.24 over 4 s, so more of the image blooms. When it
        // ends, the poof sound plays and 0.4 s later the mask image becomes opaque at once
        // (duration 0).
        var tweener = DOTween.To(() => beautify.bloomThreshold, x => beautify.bloomThreshold = x, 0.24f, 4.0f);
        tweener.SetEase(Ease.Linear).OnComplete(() =>
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/poof");

            Util.DelayExecuteWithSecondsRealtime(0.4f, () =>
            {
                maskImage.DOFade(1, 0);
            });
        });

        // This realtime timer starts together with the tween rather than after it. So the cake
        // swap at 5 s lands about 0.6 s after the mask turns opaque at 4.4 s (4 s tween plus 0.4 s
        // delay).
        Util.DelayExecuteWithSecondsRealtime(5f, () =>
        {
            // 替换掉蛋糕图片
            normalCakeCanvas.DOFade(0, 0);
            brokenCake.DOFade(1, 0);

            // The breathing sound starts only after the laugh finishes, and the dialog follows.
            // Only after the dialog closes is the breathing turned up and the blink sequence
            // begun.
            SoundManager.instance.PlayEffect("Music/0 Prologue/ppLaughing 01", false, 1f, 0f, () =>
            {
                SoundManager.instance.PlayEffect("Music/0 Prologue/USBDiver Breathing In Air 51", true, 0.25f);

                SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/poof", 0.5f, 2);

                QA.dialogUI.ShowDialog(500150, () =>
                {
                    SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/USBDiver Breathing In Air 51", 1f, 1);

                    ShowBlink();
                });
            });
        });
    }

    private void ShowBlink()
    {
        // Switches from bloom to vignetting; the blink starts at 1 and each tween below drives
        // vignettingBlink toward its target.
        beautify.vignetting = true;
        beautify.bloom = false;
        beautify.vignettingBlink = 1f;

        maskImage.DOFade(0, 0);
        SoundManager.instance.PlayEffect("Music/0 Prologue/Feedback 01long");

        GameController.manager.cameraEffect.PlayCakeEffect();

        // Timeline: 1 to 0.588 over 2 s, back to 1 in 0.5 s, down to 0.388 over 2 s, hold 3 s,
        // back to 1 in 0.5 s, hold 1 s, then down to 0 over 1 s, about 10 s in all.
        var sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => beautify.vignettingBlink, x => beautify.vignettingBlink = x, 0.588f, 2.0f).SetEase(Ease.Linear));
        sequence.Append(DOTween.To(() => beautify.vignettingBlink, x => beautify.vignettingBlink = x, 1f, 0.5f));
        sequence.Append(DOTween.To(() => beautify.vignettingBlink, x => beautify.vignettingBlink = x, 0.388f, 2f));

        sequence.AppendInterval(3f);

        sequence.Append(DOTween.To(() => beautify.vignettingBlink, x => beautify.vignettingBlink = x, 1f, 0.5f).OnComplete(() =>
        {
            // Runs when the blink reaches 1 again. The cake effect is removed and the scene is
            // reset to the normal cake, with the candles blacked out and the lit-candle layer
            // hidden.
            GameController.manager.cameraEffect.RemoveCakeEffect();

            normalCakeCanvas.DOFade(1f, 0f);
            brokenCake.DOFade(0f, 0f);
            blackCandleGroup.DOFade(1, 0f);
            lightCandlesCanvasGroup.DOFade(0f, 0f);
        }));

        sequence.AppendInterval(1f);

        sequence.Append(DOTween.To(() => beautify.vignettingBlink, x => beautify.vignettingBlink = x, 0, 1f).OnComplete(() =>
        {
            // The breathing fades to 0.5 in 1.5 s. Once there, it fades to 0 over 4 s and stops
            // while the dialog shows, and closing that dialog adds a task, shows the virtual mouse
            // and re-enables exit.
            SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/USBDiver Breathing In Air 51", 0.5f, 1.5f, () =>
            {
                SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/USBDiver Breathing In Air 51", 0.0f, 4f, () => SoundManager.instance.StopEffect("Music/0 Prologue/USBDiver Breathing In Air 51"));

                QA.dialogUI.ShowDialog(500151, () =>
                {
                    GameController.manager.taskManager.AddTaskId(300274);
                    GameController.manager.virtualMouseUI.SetFadeState(1, 0);
                    QA.interfaceUIMan.SetExitState(true, layer);
                });
            });
        }));

        sequence.Play();
    }

    /// <summary>
    /// Called by Cake and PrologueDinnerCakeCandle. It hides the tip and the virtual mouse now and
    /// the backpack button 0.8 s later. It then fades in the lit candles (1 s, then the match
    /// sound), waits 1 s and fades in both candlelight groups one after another (1 s each). After
    /// the second group it plays the flame sound and starts ShowBloom.
    /// </summary>
    public void LightCandles()
    {
        Util.DelayExecuteWithSecond(0.8f, () =>
        {
            GameUI.instance.ShowBackpackBtn = false;
        });
        tipUI.gameObject.SetActiveFast(false);
        GameController.manager.virtualMouseUI.SetFadeState(0, 0);

        var sequence = DOTween.Sequence();
        sequence.Append(lightCandlesCanvasGroup.DOFade(1, 1).OnComplete(() =>
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/matches");
        }));
        sequence.AppendInterval(1f);
        sequence.Append(candlelightCanvasGroup.DOFade(1, 1).OnComplete(() =>
        {
            candlelightCanvasGroup2.DOFade(1f, 1f).OnComplete(() =>
            {
                SoundManager.instance.PlayEffect("Music/0 Prologue/flames");
                ShowBloom();
            });
        }));

        sequence.Play();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        GameController.manager.operatingTipsUI.SetShowState(true);
        GameUI.instance.ShowBackpackBtn = true;

        // 循环播放切菜声
        string name = "chopVegetables100001";
        // Restarts the chopping sound: every 6 s it is played and faded to volume 1 over 1 s. The
        // key is the same one PupuGroupPhoto uses, so whichever screen disables last replaces the
        // coroutineDict entry.
        QA.coroutineMan.coroutineDict[name] = Util.LoopExecuteWithSeconds(6f, -1, () =>
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/chopVegetables", false, 0f);
            SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/chopVegetables", 1f, 1f);
        });

        SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/chopVegetables", false, name, 0f, 1f, -1, 1f, 1f, false, Vector3.zero, 10f, 20f);

        QA.eventTriggerCtrl.HandleEventWithId("A6");
    }
}
