/*
 * Plays a timed overlay. After silencing effects and waiting 0.3 s, it shows title and content
 * with a sound and camera noise and fades them in over 1 s. It adds a double image 0.25 s later,
 * holds 1.5 s, then clears the effects and hides, about 3.05 s in all.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using DG.Tweening;

public class LieTipUI : MonoBehaviour
{
    public CanvasGroup cg;
    public Text titleText;
    public Text contentText;

    public async UniTask AsyncShow(string titleStr, string contentStr)
    {
        SoundManager.instance.StopAllEffect();
        await UniTask.Delay(TimeSpan.FromSeconds(0.3f));
        gameObject.SetActiveFast(true);
        SoundManager.instance.PlayEffect("Music/4 ChapterFinal/yufixi");

        titleText.text = titleStr;
        contentText.text = contentStr;
        GameController.manager.cameraEffect.PlayNoise(1, 0);
        // The title fade runs unawaited beside the content fade of equal length.
        titleText.GetComponent<CanvasGroup>().DOFade(1, 1);
        await contentText.GetComponent<CanvasGroup>().DOFade(1, 1);
        
        await UniTask.Delay(TimeSpan.FromSeconds(0.25f));
        GameController.manager.cameraEffect.PlayDoubleImage(1, -0.0054f, 0.0024f, -0.0042f);
        await UniTask.Delay(TimeSpan.FromSeconds(1.5f));

        titleText.GetComponent<CanvasGroup>().DOFade(0, 0);
        contentText.GetComponent<CanvasGroup>().DOFade(0, 0);

        GameController.manager.cameraEffect.RemoveNoiseEffect();

        GameController.manager.cameraEffect.RemoveDoubleImage();

        gameObject.SetActiveFast(false);
    }
}
