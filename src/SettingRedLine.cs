/*
 * Gives a settings item a hover highlight. On pointer enter, it plays a sound and fills the icon
 * to 1 over 0.3 s using unscaled time. On exit and OnEnable, it empties the icon instantly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SettingRedLine : BasePointer
{
    public Image iconImage;
    private Tweener fillAmountTween;
    
    private void OnEnable()
    {
        SetSelected(false);
    }
    
    private void SetSelected(bool isSelected)
    {
        // Killing the running tween first stops a quick enter-then-exit from leaving two tweens
        // fighting over fillAmount.
        fillAmountTween.Kill();
        if (isSelected)
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/Sliding ui");
            fillAmountTween = iconImage.DOFillAmount(1f, 0.3f).SetUpdate(true);
        }
        else
        {
            fillAmountTween = iconImage.DOFillAmount(0f, 0);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        SetSelected(true);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        SetSelected(false);
    }
    
}
