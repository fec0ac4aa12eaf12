/*
 * Plays a timed, non-interactive sequence when enabled: the content slowly zooms while two dialogs
 * are shown, images fade and an eye image blinks. At the end, a loading screen covers the
 * ChapterThreeZCYFall page while it is hidden. SetExitState is called with false for the base UI
 * layer and operating tips are hidden; OnDisable restores both.
 */
using System;
using UnityEngine;
using DG.Tweening;
using InControl;
using UnityEngine.EventSystems;
using Cysharp.Threading.Tasks;
using TinyMessenger;

public class ZcyFallController : MonoBehaviour
{
    public RectTransform contentRT;
    public UnityEngine.UI.Image parentImage;
    public UnityEngine.UI.Image zdsImage;
    public UnityEngine.UI.Image eyeImage;

    Tweener scaleAnimation;
    KeystrokeLayer layer;
    private void OnEnable()
    {
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            QA.interfaceUIMan.SetExitState(false, layer);
        }, () => KeystrokeManager.FindBaseUILayer(transform) != null);

        Animation();
        QA.operatingTipsUI.SetShowState(false);
    }

    private void OnDisable()
    {
        QA.interfaceUIMan.SetExitState(true, layer);
        QA.operatingTipsUI.SetShowState(true);
    }


    private async void Animation()
    {
        // Zero-duration tweens reset the scale, the eye and the zdsImage alpha, so each enable
        // starts from the same state.
        contentRT.DOScale(Vector3.one, 0.0f);
        eyeImage.gameObject.SetActiveFast(false);
        zdsImage.DOFade(0.0f, 0f).SetEase(Ease.Linear);

        scaleAnimation = contentRT.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 20f).SetEase(Ease.Linear);

        await UniTask.Delay(TimeSpan.FromSeconds(1.5f));
        await QA.dialogUI.AsyncShowDialog(500558);
        parentImage.DOFade(0.0f, 1f).SetEase(Ease.Linear);

        await UniTask.Delay(TimeSpan.FromSeconds(1.5f));
        //眨眼睛
        eyeImage.gameObject.SetActiveFast(true);
        // Kill(false) stops the 20 s zoom where it is; the 10 s tween below then continues toward
        // 1.4 from that scale.
        scaleAnimation.Kill(false);
        await UniTask.Delay(TimeSpan.FromSeconds(2f));

        scaleAnimation = contentRT.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 10f).SetEase(Ease.Linear);
        zdsImage.DOFade(1.0f, 1f).SetEase(Ease.Linear);

        await UniTask.Delay(TimeSpan.FromSeconds(2f));
        Util.DelayExecuteWithSecondsRealtime(0.5f, () =>
        {
            eyeImage.gameObject.SetActiveFast(false);
        });
        await QA.dialogUI.AsyncShowDialog(500559);

        await UniTask.Delay(TimeSpan.FromSeconds(2f));

        await GameController.manager.sceneLoadingUI.AsyncShow(-1);
        QA.interfaceUIMan.HidePage("ChapterThreeZCYFall");

        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        await GameController.manager.sceneLoadingUI.AsyncHide(-1);
    }
}
