/*
 * Plays a full-screen title card. Each method activates the object, shows the image at the index
 * of the given TitleType, and runs a DOTween sequence on the CanvasGroup alpha: a 2 s fade-in, a 3
 * s wait, then a fade-out after which the object is hidden. PlayFadeTween reports through
 * callbacks after the fade-in and at the end, while the two async methods await the sequence.
 * AsyncGameEndTween differs only in its 3 s fade-out.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static QA;

public class TitleUI : MonoBehaviour
{
    public CanvasGroup cg;

    public List<Image> titleImageList = new List<Image>();

    /// <summary>
    /// Hides every title image so that only the one chosen later by a play call is shown.
    /// </summary>
    private void OnEnable()
    {
        for (int i = 0; i < titleImageList.Count; i++)
        {
            titleImageList[i].gameObject.SetActiveFast(false);
        }
    }

    public void PlayFadeTween(TitleType type, Util.NoneParamFunction fadeInCallback = null,
        Util.NoneParamFunction finishCallback = null)
    {
        gameObject.SetActiveFast(true);

        titleImageList[(int)type].gameObject.SetActiveFast(true);

        // Alpha starts at 0 so the card stays invisible until the fade-in; the whole sequence
        // takes 2 + 3 + 2 = 7 s.
        cg.alpha = 0f;
        var seq = DOTween.Sequence();
        //开始fadeIn
        var fadeInTween = DOTween.To(() => cg.alpha, x => cg.alpha = x, 1f, 2f);
        
        //在等待 3s 之后开始渐出
        var fadeOutTween = DOTween.To(() => cg.alpha, x => cg.alpha = x, 0f, 2f).SetDelay(3f);
        fadeInTween.OnComplete(() => { fadeInCallback?.Invoke(); });
        fadeOutTween.OnComplete(() =>
        {
            gameObject.SetActiveFast(false);
            finishCallback?.Invoke();
        });
        seq.Append(fadeInTween);
        seq.Append(fadeOutTween);
    }
    
    public async UniTask AsyncPlayFadeTween(TitleType type)
    {
        gameObject.SetActiveFast(true);

        titleImageList[(int)type].gameObject.SetActiveFast(true);

        cg.alpha = 0f;
        var seq = DOTween.Sequence();
        //开始fadeIn
        var fadeInTween = DOTween.To(() => cg.alpha, x => cg.alpha = x, 1f, 2f);
        
        //在等待 3s 之后开始渐出
        var fadeOutTween = DOTween.To(() => cg.alpha, x => cg.alpha = x, 0f, 2f).SetDelay(3f);
        // The await resumes once the whole sequence finishes, so the object is only hidden after
        // the fade-out.
        seq.Append(fadeInTween);
        seq.Append(fadeOutTween);
        await seq;
        gameObject.SetActiveFast(false);
    }
    
    public async UniTask AsyncGameEndTween(TitleType type)
    {
        gameObject.SetActiveFast(true);

        titleImageList[(int)type].gameObject.SetActiveFast(true);

        cg.alpha = 0f;
        var seq = DOTween.Sequence();
        //开始fadeIn
        var fadeInTween = DOTween.To(() => cg.alpha, x => cg.alpha = x, 1f, 2f);
        
        //在等待 3s 之后开始渐出
        var fadeOutTween = DOTween.To(() => cg.alpha, x => cg.alpha = x, 0f, 3f).SetDelay(3f);
        // With the longer fade-out, the sequence lasts 2 + 3 + 3 = 8 s before the object is
        // hidden.
        seq.Append(fadeInTween);
        seq.Append(fadeOutTween);
        await seq;
        gameObject.SetActiveFast(false);
    }
}
