/*
 * Runs a two-stage minigame: an unzipping animation that pauses partway for a dialog, then a
 * timing game where a small lit spot sweeps back and forth across a mask and the player must stop
 * it inside a window. Start saves the zipper's starting position and fill amount, then plays the
 * animation. Later enables replay it from those saved values. OnEnable also pushes an input layer
 * that sends mouse button 0 and the Action1 handle to CheckClick, and OnDisable removes it.
 * canClick blocks input until the sweep loop runs, and curPos, written by the sweep tweens, is
 * what CheckClick judges.
 */
using System;
using UnityEngine; using Cysharp.Threading.Tasks; using UnityEngine.UI; using DG.Tweening;
using InControl;
using TinyMessenger;

public class Handbag : MonoBehaviour
{
    public float leftPos;

    public float rightPos;

    public Material material;

    public Sequence move;

    public CanvasGroup smallPenCanvas;

    public CanvasGroup recordingPenCanvas;

    public Image aImage;

    public Image maskImage;

    public Image chainImage;

    public Image openChainImage;

    public Transform zipperTrans;

    public Transform target;

    private float curPos;

    private bool isStop;

    private bool canClick;

    private int clickCount;

    private Vector3 originPos;

    private KeystrokeLayer layer;

    private float originFillAmount;

    /// <summary>
    /// Stays true until Start runs. Unity calls OnEnable before Start on first activation, so this
    /// flag keeps OnEnable from playing the animation before the origin values exist. On each later
    /// enable, OnEnable does the replay.
    /// </summary>
    private bool isFirstAnim = true;

    private void Start()
    {
        if (isFirstAnim)
        {
            isFirstAnim = false;
            // Captured only once, so every replay resets the zipper and chain to the same starting
            // state rather than to wherever the last run left them.
            originPos = zipperTrans.position;
            originFillAmount = chainImage.fillAmount;
            PlayZipperAnim();
        }
    }

    private void OnEnable()
    {
        if (!isFirstAnim)
        {
            PlayZipperAnim();
        }
        // Registration is deferred through DelayExecuteByMono with a predicate that becomes true
        // once a base UI layer is found for this transform.
        Util.DelayExecuteByMono(this, delegate
        {
            layer = QA.keystrokeMan.PushNewKeystorkeLayer(base.transform.name, false);
            QA.interfaceUIMan.SetExitState(false, layer);
            layer.RegisterMouse(0, delegate
            {
                CheckClick();
            });
            layer.RegisterHandle(InputControlType.Action1, null, delegate
            {
                CheckClick();
            });
        }, () => KeystrokeManager.FindBaseUILayer(base.transform) != null);
    }

    /// <summary>
    /// Clicks stay blocked for the whole unzip, from here until the sweep starts.
    /// </summary>
    private async void PlayZipperAnim()
    {
        canClick = false;
        // Material is copied from the template so the shader property changes made here affect
        // only this image, not the shared asset.
        chainImage.material = new Material(material);
        chainImage.material.SetFloat("_Radius", 0f);
        chainImage.material.SetVector("_Pos", new Vector4(0.115f, 0.32f, 0f, 0f));
        maskImage.gameObject.SetActiveFast(false);
        chainImage.gameObject.SetActiveFast(true);
        zipperTrans.gameObject.SetActiveFast(true);
        openChainImage.gameObject.SetActiveFast(true);
        chainImage.fillAmount = originFillAmount;
        zipperTrans.position = originPos;
        await UniTask.Delay(TimeSpan.FromSeconds(1.68));
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/zipper", true);
        // The three tweens share the same 3 s OutSine curve, so the chain fill (down to 0.189),
        // the zipper position and the shader _Pos x (0.115 to 0.82) stay in step.
        Tweener chainMove = DOTween.To(() => chainImage.fillAmount, delegate (float x)
        {
            chainImage.fillAmount = x;
        }, 0.189f, 3f).SetEase(Ease.OutSine);
        Tweener zipperMove = DOTween.To(() => zipperTrans.position, delegate (Vector3 x)
        {
            zipperTrans.position = x;
        }, target.position, 3f).SetEase(Ease.OutSine);
        Tweener materialMove = chainImage.material.DOVector(new Vector4(0.82f, 0.32f, 0f, 0f), "_Pos", 3f).SetEase(Ease.OutSine);
        // After 1 s of the 3 s tweens, all three are paused together, leaving the zipper partway
        // open while dialog 500339 is awaited. They then resume from the same point for the
        // remaining 2 s.
        await UniTask.Delay(TimeSpan.FromSeconds(1.0));
        SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 2/zipper");
        chainMove.Pause();
        zipperMove.Pause();
        materialMove.Pause();
        await UniTask.Delay(TimeSpan.FromSeconds(0.68));
        await QA.dialogUI.AsyncShowDialog(500339);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/zipper1");
        chainMove.Play();
        zipperMove.Play();
        materialMove.Play();
        // The loading overlay covers the swap from the chain view to the mask view. The resumed
        // tweens keep running underneath it.
        await GameController.manager.sceneLoadingUI.AsyncShow(2f);
        chainImage.gameObject.SetActiveFast(false);
        zipperTrans.gameObject.SetActiveFast(false);
        openChainImage.gameObject.SetActiveFast(false);
        maskImage.gameObject.SetActiveFast(true);
        await GameController.manager.sceneLoadingUI.AsyncHide(0.38f);
        canClick = true;
        clickCount = 0;
        curPos = leftPos;
        // Radius 0.00003 starts the mask as a tiny spot. The success branch in CheckClick later
        // grows it to open the view.
        maskImage.material = new Material(material);
        maskImage.material.SetFloat("_Radius", 0.00003f);
        maskImage.material.SetVector("_Pos", new Vector4(0f, 0.34f, 0f, 0f));
        // Each half waits 1 s, then moves linearly for 0.9 s, writing curPos and the shader _Pos
        // on every update. The sweep therefore pauses at each end before crossing.
        Tween t1 = DOTween.To(delegate (float x)
        {
            curPos = x;
            maskImage.material.SetVector("_Pos", new Vector4(curPos, 0.34f, 0f, 0f));
        }, leftPos, rightPos, 0.9f).SetEase(Ease.Linear).SetDelay(1f);
        Tween t2 = DOTween.To(delegate (float x)
        {
            curPos = x;
            maskImage.material.SetVector("_Pos", new Vector4(curPos, 0.34f, 0f, 0f));
        }, rightPos, leftPos, 0.9f).SetEase(Ease.Linear).SetDelay(1f);
        move = DOTween.Sequence();
        move.Append(t1);
        move.Append(t2);
        // -1 loops the left-right-left sequence forever. Only CheckClick pauses it.
        move.SetLoops(-1);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Turn over items", true);
    }

    private void CheckClick()
    {
        if (!canClick)
        {
            return;
        }
        // Only a press that turns isStop true does anything. The miss dialogs flip it back to
        // false when play resumes.
        isStop = !isStop;
        if (isStop)
        {
            move.Pause();
            SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 2/Turn over items");
            // Inclusive hit window. For example, stopping at curPos 0.40 is a hit, while 0.30 or
            // 0.50 counts as a miss.
            if (curPos >= 0.33f && curPos <= 0.45f)
            {
                canClick = false;
                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Success prompt");
                // On a hit, the spot radius grows from 0.0003 to 0.04 over 0.68 s. After a further
                // 2.5 s, the small pen fades out over 1 s and the recording pen fades in over 1 s.
                // Two seconds after that, task 300357 is added and all pages close.
                DOTween.To(delegate (float x)
                {
                    maskImage.material.SetFloat("_Radius", x);
                }, 0.0003f, 0.04f, 0.68f).SetEase(Ease.Linear).OnComplete(delegate
                {
                    Util.DelayExecuteWithSecond(2.5f, delegate
                    {
                        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Fifani");
                        smallPenCanvas.DOFade(0f, 1f).OnComplete(delegate
                        {
                            smallPenCanvas.gameObject.SetActiveFast(false);
                            recordingPenCanvas.DOFade(1f, 1f).OnComplete(delegate
                            {
                                Util.DelayExecuteWithSecond(2f, delegate
                                {
                                    recordingPenCanvas.gameObject.SetActiveFast(false);
                                    QA.taskMan.AddTaskId(300357);
                                    QA.interfaceUIMan.HideAllPage();
                                });
                            });
                        });
                    });
                });
            }
            else
            {
                // The first two misses show dialogs 500373 and 500374, then resume the sweep and
                // its sound. The third miss ends the game with dialog 500371, then a loading
                // screen, closes the page and adds task 300361.
                clickCount++;
                if (clickCount >= 3)
                {
                    isStop = !isStop;
                    canClick = false;
                    QA.dialogUI.ShowDialog(500371, delegate
                    {
                        Util.NoneParamFunction callback = delegate
                        {
                            QA.interfaceUIMan.HidePage("ChapterTwoHandbag");
                            QA.taskMan.AddTaskId(300361);
                        };
                        GameController.manager.sceneLoadingUI.Show(callback);
                    });
                }
                else
                {
                    switch (clickCount)
                    {
                        case 1:
                            QA.dialogUI.ShowDialog(500373, delegate
                            {
                                move.Play();
                                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Turn over items", true);
                                isStop = !isStop;
                            });
                            break;
                        case 2:
                            QA.dialogUI.ShowDialog(500374, delegate
                            {
                                move.Play();
                                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Turn over items", true);
                                isStop = !isStop;
                            });
                            break;
                    }
                }
            }
        }
    }

    private void Update()
    {
        // Checked every frame, so the aImage prompt follows live switches into and out of console
        // operating mode.
        aImage.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
    }

    private void OnDisable()
    {
        // Restores the exit state and removes the layer pushed in OnEnable, so input no longer
        // reaches CheckClick.
        GameController.manager.operatingTipsUI.SetShowState(true);
        QA.interfaceUIMan.SetExitState(true, layer);
        QA.keystrokeMan.RemoveLayer(layer);
    }
}
