/*
 * Plays a one-shot cutscene when the object starts. It hides the exit option and operating tips,
 * fades character images in and out, pans and zooms the background, flashes an image with sound
 * effects, and animates a fall. It then shows the loading screen and loads another scene.
 * Everything runs as one async sequence in Start, where each await holds the next step until a
 * tween, sound or delay finishes. The keystroke layer found in OnEnable is used to switch the exit
 * state off at the start and back on at the end.
 */
using System;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using DG.Tweening;
public class SecondEnd : MonoBehaviour
{
    public Image bg;
    public Image window;
    public Image zcyIdle;
    public Image zcyWatch;
    public Image zcyFall1;
    public Image zcyFall2;
    public Image hand;
    public Image zjjDieImage;
    public Image zcyShadow;

    private KeystrokeLayer layer;

    private void OnEnable()
    {
        // OnEnable runs before Start, so layer is set before Start first passes it to
        // SetExitState.
        layer = KeystrokeManager.FindBaseUILayer(transform);
    }
    async void Start()
    {
        QA.interfaceUIMan.SetExitState(false, layer);
        GameController.manager.operatingTipsUI.SetShowState(false);
        await GameController.manager.sceneLoadingUI.AsyncHide(-1, 0.0f);
        await zcyIdle.DOFade(0, 0.6f).SetEase(Ease.Linear);
        // zcyIdle is rescaled and moved only while faded out, so the jump is not seen before it
        // fades back in.
        zcyIdle.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        zcyIdle.transform.localPosition = new Vector3(zcyIdle.transform.localPosition.x, 174, 0.8f);
        await zcyIdle.DOFade(1, 0.6f).SetEase(Ease.Linear);
        await UniTask.Delay(TimeSpan.FromSeconds(0.6f));
        await zcyIdle.DOFade(0, 0.6f).SetEase(Ease.Linear);
        zcyIdle.gameObject.SetActiveFast(false);
        zcyWatch.gameObject.SetActiveFast(true);
        await zcyWatch.DOFade(1, 0.6f).SetEase(Ease.Linear);

        // The position tween is not awaited; it runs alongside the awaited scale tween, and both
        // last 3.8 s, so they end together.
        DOTween.To(() => bg.transform.localPosition, x => bg.transform.localPosition = x, Vector3.zero + new Vector3(0, -300f, 0), 3.8f).SetEase(Ease.Linear);
        await DOTween.To(() => bg.transform.localScale, x => bg.transform.localScale = x, new Vector3(1.6f, 1.6f, 1.6f), 3.8f).SetEase(Ease.Linear);


        await SoundManager.instance.AsyncPlayEffect("Music/2 ChapterTwo/Section 1/Zhu Jingjing Falls", false, 0f, 0f);
        // The image stays up for 1.5 s, then is hidden, followed by another 1.5 s pause.
        zjjDieImage.gameObject.SetActiveFast(true);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/The terrible sound effect of Jingjing falling in the second section", false, 1f, 0f, null);
        await UniTask.Delay(TimeSpan.FromSeconds(1.5f));
        zjjDieImage.gameObject.SetActiveFast(false);
        await UniTask.Delay(TimeSpan.FromSeconds(1.5f));

        // Neither return tween is awaited, so the background eases back over 1.8 s while the hand
        // and fall frames play.
        DOTween.To(() => bg.transform.localPosition, x => bg.transform.localPosition = x, Vector3.zero, 1.8f).SetEase(Ease.Linear);
        DOTween.To(() => bg.transform.localScale, x => bg.transform.localScale = x, new Vector3(1, 1, 1), 1.8f).SetEase(Ease.Linear);
        hand.gameObject.SetActiveFast(true);
        await UniTask.Delay(TimeSpan.FromSeconds(1.0f));
        hand.gameObject.SetActiveFast(false);
        zcyWatch.gameObject.SetActiveFast(false);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Push003", false, 0f, 0f, null);
        zcyFall1.gameObject.SetActiveFast(true);
        await UniTask.Delay(TimeSpan.FromSeconds(0.68f));
        zcyFall1.gameObject.SetActiveFast(false);
        zcyFall2.gameObject.SetActiveFast(true);
        SoundManager.instance.PlayEffect("Music/0 Prologue/USB Male screams 9", false, 0f, 0f, null);
        // zcyFall2 first drops straight down to y -730, keeping its x; the next tween then slides
        // it to x 37 at the same height.
        await DOTween.To(() =>
        zcyFall2.transform.localPosition, x => zcyFall2.transform.localPosition = x, new Vector3(zcyFall2.transform.localPosition.x, -730, 0), 1f);
        await zcyFall2.transform.DOLocalMove(new Vector3(37, -730, 0), 1.5f);
        zcyShadow.gameObject.SetActiveFast(true);
        await zcyShadow.DOFade(1, 1);

        await UniTask.Delay(TimeSpan.FromSeconds(1.5f));
        await GameController.manager.sceneLoadingUI.AsyncShow(0.2f);
        GameController.manager.envInfo.curSection = 200013;
        QA.interfaceUIMan.HideAllPage();
        SoundManager.instance.StopAllEffect();
        SoundManager.instance.UnRegisterAllLoopEffect();
        QA.sceneLoadMan.LoadScene("", "208");
        // Exit state and tips are restored after the load request, undoing the opening steps.
        QA.interfaceUIMan.SetExitState(true, layer);
        GameController.manager.operatingTipsUI.SetShowState(true);
    }


}
