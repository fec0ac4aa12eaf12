/*
 * Plays a one-time ending sequence for the letter scene, timed by awaited UniTask delays. The
 * letter shakes, three tear images appear and grow between squint camera pulses, then give way to
 * dispersed tear images. After that the background fades, music volume is lowered, the end title
 * tween is awaited and the ending song is shown.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChapterEndTwoLetter : MonoBehaviour
{
    [Header("眼泪")] public GameObject tear1;
    public GameObject tear2;
    public GameObject tear3;
    [Header("手拿信")] public GameObject letterObj;
    [Header("眼泪散开")] public Image disperseTear1;
    public Image disperseTear2;
    public Image disperseTear3;
    [Header("落下眼泪")] public Image tearImage1;
    public Image tearImage2;
    public Image tearImage3;
    public Image IndistinctImage;
    public CanvasGroup bg;
    
    /// <summary>
    /// Hides the exit control, operating tips and backpack button on every activation.
    /// </summary>
    private void OnEnable()
    {
        QA.interfaceUIMan.SetExitState(false, null);
        QA.operatingTipsUI.SetShowState(false);
        GameUI.instance.ShowBackpackBtn = false;
    }

    /// <summary>
    /// Start runs only once per component, so the sequence plays on the first activation only,
    /// while OnEnable's hiding repeats each time.
    /// </summary>
    private void Start()
    {
        QA.interfaceUIMan.SetExitState(false, null);
        Tear();
    }
    
    /// <summary>
    /// No caller awaits this async void method. The steps run in order, with about 22.3 s of delays
    /// before the fade (1.5 + 0.4 + 0.4 + 5 + 0.4 + 0.4 + 0.3 + 8 + 0.4 + 0.1 + 0.4 + 5).
    /// </summary>
    private async void Tear()
    {
        // SetLoops(-1, Yoyo) repeats the 0.1 s move to y -136 and back without end, which gives a
        // constant shake.
        letterObj.transform.DOLocalMove(new Vector3(0, -136, 0),0.1f).SetEase(Ease.InQuad).SetLoops(-1, LoopType.Yoyo);
        await UniTask.Delay(TimeSpan.FromSeconds(1.5));
        // Two squint calls 0.4 s apart, then removal of the Beautify effect on the UI camera, form
        // one pulse before each tear stage.
        GameController.manager.cameraEffect.PlaySquintEffect(true, 0f, 0f, 1f, 0.75f, 13f, 0.1f, null,
            RalnoVik.CameraType.UI_CAMERA);
        await UniTask.Delay(TimeSpan.FromSeconds(0.4f));
        GameController.manager.cameraEffect.PlaySquintEffect(true, 1f, 0.4f, 1f, 0.75f, 13f, 0.1f, null,
            RalnoVik.CameraType.UI_CAMERA);
        await UniTask.Delay(TimeSpan.FromSeconds(0.4f));
        GameController.manager.cameraEffect.PlaySquintEffect(true);
        GameController.manager.cameraEffect.RemoveBeautifyEffect(RalnoVik.CameraType.UI_CAMERA);
        tear1.SetActiveFast(true);
        // The first teardrop sound waits for the 1.5 s grow to finish.
        tearImage1.transform.DOScale(new Vector3(1f, 1f, 1f), 1.5f).OnComplete(() =>
        {
            SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/End2/Teardrops1");
        });
        // This 5 s wait includes the 1.5 s grow, so tear 1 holds full size for about 3.5 s before
        // it grows to 1.5 over 3 s.
        await UniTask.Delay(TimeSpan.FromSeconds(5));
        tearImage1.transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 3f);
        GameController.manager.cameraEffect.PlaySquintEffect(true, 0f, 0f, 1f, 0.75f, 13f, 0.1f, null,
            RalnoVik.CameraType.UI_CAMERA);
        await UniTask.Delay(TimeSpan.FromSeconds(0.4f));
        GameController.manager.cameraEffect.PlaySquintEffect(true, 1f, 0.4f, 1f, 0.4f, 13f, 0.1f, null,
            RalnoVik.CameraType.UI_CAMERA);
        await UniTask.Delay(TimeSpan.FromSeconds(0.4f));
        GameController.manager.cameraEffect.RemoveBeautifyEffect(RalnoVik.CameraType.UI_CAMERA);
        tear2.SetActiveFast(true);
        tearImage2.transform.DOScale(new Vector3(1f, 1f, 1f), 1.5f);
        // Tear 3 appears 0.3 s after tear 2, so their 1.5 s grows overlap.
        await UniTask.Delay(TimeSpan.FromSeconds(0.3f));
        tear3.SetActiveFast(true);
        // When tear 3 is full size, tear 2 flattens to 1.3 x 0.75 and the second sound starts;
        // only after that 3 s tween does tear 3 widen to 1.75 x 1.
        tearImage3.transform.DOScale(new Vector3(1f, 1f, 1f), 1.5f).OnComplete((() =>
        {
            tearImage2.transform.DOScale(new Vector3(1.3f, 0.75f, 1f), 3f).OnComplete((() =>
            {
                tearImage3.transform.DOScale(new Vector3(1.75f, 1f, 1f), 3f);
            }));
            SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/End2/Teardrops2");
        }));
        // 8 s covers tear 3's chain of 1.5 + 3 + 3 = 7.5 s, leaving 0.5 s before the swap.
        await UniTask.Delay(TimeSpan.FromSeconds(8));
        GameController.manager.cameraEffect.PlaySquintEffect(true, 0f, 0f, 1f, 0.75f, 13f, 0.1f, null,
            RalnoVik.CameraType.UI_CAMERA);
        await UniTask.Delay(TimeSpan.FromSeconds(0.4f));
        GameController.manager.cameraEffect.PlaySquintEffect(true, 1f, 0.4f, 1f, 0.4f, 13f, 0.1f, null,
            RalnoVik.CameraType.UI_CAMERA);
        // The falling tears fade out in 0.1 s while the dispersed images fade in over 1 s.
        tearImage1.DOColor(new Color(1, 1, 1, 0), 0.1f);
        tearImage2.DOColor(new Color(1, 1, 1, 0), 0.1f);
        tearImage3.DOColor(new Color(1, 1, 1, 0), 0.1f);
        disperseTear1.DOColor(new Color(1, 1, 1, 1), 1f);
        disperseTear2.DOColor(new Color(1, 1, 1, 1), 1f);
        disperseTear3.DOColor(new Color(1, 1, 1, 1), 1f);
        tear1.SetActiveFast(false);
        tear2.SetActiveFast(false);
        tear3.SetActiveFast(false);
        await UniTask.Delay(TimeSpan.FromSeconds(0.1f));
        GameController.manager.cameraEffect.PlaySquintEffect(true);
        await UniTask.Delay(TimeSpan.FromSeconds(0.4f));
        GameController.manager.cameraEffect.RemoveBeautifyEffect(RalnoVik.CameraType.UI_CAMERA);
        await UniTask.Delay(TimeSpan.FromSeconds(5));
        GameController.manager.cameraEffect.PlaySquintEffect(true, 1f, 0.5f, 0.1f, 0.1f, 13f, 0.5f,
            null,
            RalnoVik.CameraType.UI_CAMERA);
        GameController.manager.cameraEffect.PlaySquintEffect(true);
        GameController.manager.cameraEffect.RemoveBeautifyEffect(RalnoVik.CameraType.UI_CAMERA);
        Debug.LogError("-黑屏结束-");
        // The fade, loading UI and volume change start without waiting; only the title tween is
        // awaited before the ending song.
        bg.DOFade(0,1.5f);
        GameController.manager.sceneLoadingUI.Show( null, -1);
        SoundManager.instance.ChangeMusicVolume(0, 1);
        await GameController.manager.titleUI.AsyncGameEndTween(TitleType.End3);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        GameUI.instance.endingSong.Show();
    }
}
