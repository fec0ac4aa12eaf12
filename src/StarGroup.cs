/*
 * Prepares a star for drawing by showing its click hint, emptying heartLineImage and passing the
 * star's completion on to the caller's callback. LinkLine fades both line images in over 1.2
 * seconds and calls back when the second one finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StarGroup : MonoBehaviour
{
    public Image lineImage1;
    public Image lineImage2;
    public Image heartLineImage;

    public Star star;    

    public void DrawStar(Util.NoneParamFunction callback = null)
    {
        star.clickTipsImage.gameObject.SetActiveFast(true);
        heartLineImage.fillAmount = 0f;
        star.SetContent(() =>
        {
            callback?.Invoke();
        });
    }

    public void LinkLine(Util.NoneParamFunction callback = null)
    {        
        lineImage1.DOFade(1f, 1.2f).SetEase(Ease.Linear);
        lineImage2.DOFade(1f, 1.2f).SetEase(Ease.Linear).OnComplete(()=> { callback?.Invoke(); });
    }

    
}
