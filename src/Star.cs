/*
 * Fills a heart line while the star is held. Pressing stops any drain, starts a looping sound and
 * starts a coroutine that keeps tweening fillAmount up in 0.01 steps. Releasing stops the sound
 * and the fill and, if the line is not full, starts a coroutine that tweens it back down to 0. At
 * full, the fill fades out the click hint and invokes the callback set by SetContent.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class Star : BasePointer
{
    public Image clickTipsImage;
    public Image heartLineImage;

    private Util.NoneParamFunction callback;

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        ClickSelf();
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        EndClick();
    }

    private float clickTime;
    public void ClickSelf()
    {
        // Coroutines are started and stopped by name, so these strings must match the method names
        // below.
        StopCoroutine("BackLineHeart");
        StartCoroutine("StartLineHeart");
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/XIXIlianx", true);
    }

    public void EndClick()
    {
        SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 2/XIXIlianx");
        StopCoroutine("StartLineHeart");
        if (heartLineImage.fillAmount < 1)
        {
            StartCoroutine("BackLineHeart");
        }
    }

    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }

    private IEnumerator StartLineHeart()
    {
        while (true)
        {
            if (heartLineImage.fillAmount >= 1)
            {
                clickTipsImage.DOFade(0f, 0.38f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    clickTipsImage.gameObject.SetActiveFast(false);
                });
                callback?.Invoke();
                yield break;
            }
            // Each pass starts a new 0.1-second linear tween toward 0.01 above the current fill
            // before yielding; the loop ends only when fillAmount reaches 1.
            yield return DOTween.To(() => heartLineImage.fillAmount, x => heartLineImage.fillAmount = x, heartLineImage.fillAmount + 0.01f, 0.1f).SetEase(Ease.Linear);
        }
    }

    private IEnumerator BackLineHeart()
    {
        while (heartLineImage.fillAmount > 0)
        {
            yield return DOTween.To(() => heartLineImage.fillAmount, x => heartLineImage.fillAmount = x, heartLineImage.fillAmount - 0.01f, 0.1f).SetEase(Ease.Linear);
        }
    }
}
