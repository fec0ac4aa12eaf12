/*
 * A clock-hand button whose press and release call longTouchCallback and cancelCallback, which
 * ClockGame uses to start and stop turning a hand. It also animates the pointer image between a
 * dimmed rest look and a bright pressed look. In Console mode, hover enter and exit drive that
 * look; in other modes, press and release do.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 时钟点击按钮
/// </summary>
public class ClockClickButton : BasePointer
{
    /// <summary>
    /// 触发回调
    /// </summary>
    public Util.NoneParamFunction cancelCallback;
    /// <summary>
    /// 长按触发回调
    /// </summary>
    public Util.NoneParamFunction longTouchCallback;
    /// <summary>
    /// 指向的图片
    /// </summary>
    public Image pointer;
    /// <summary>
    /// 小时的角度对象
    /// </summary>
    public Transform hourTransform;
    /// <summary>
    /// 圆圈图片
    /// </summary>
    public Image circleImage;
    /// <summary>
    /// Handles to the running pointer tweens, killed before new ones start so two tweens never
    /// drive the same property.
    /// </summary>
    private Tween scaleTween;
    private Tween fadeTween;
    private Tween colorTween;
    private void OnEnable()
    {
        // Zero-duration tweens snap the pointer to the rest look (alpha 0.8, scale 0.9) on each
        // enable.
        colorTween = pointer.DOColor(Util.GetColorFromString("#BAB7B7"), 0);
        fadeTween = pointer.DOFade(0.8f, 0);
        scaleTween = pointer.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0);
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        // The rotation sound started here is stopped by name in OnPointerUp.
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/Clock rotation", true);
        if (GameController.manager.operatingMode != OperatingMode.Console)
        {
            ChangeDownState();
        }
        // Called in every operating mode, after any visual change.
        longTouchCallback?.Invoke();
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 4/Clock rotation");
        if (GameController.manager.operatingMode != OperatingMode.Console)
        {
            ChangeUpState();
        }
        cancelCallback?.Invoke();
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // In Console mode the look follows hover rather than press.
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            ChangeDownState();
        }
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            ChangeUpState();
        }
    }
    /// <summary>
    /// 切换到抬起状态
    /// </summary>
    private void ChangeUpState()
    {
        if (scaleTween != null)
        {
            scaleTween.Kill();
        }
        if (fadeTween != null)
        {
            fadeTween.Kill();
        }
        if (colorTween != null)
        {
            colorTween.Kill();
        }
        // Returns to the rest look over 0.1 s, faster than the 0.2 s press animation.
        colorTween = pointer.DOColor(Util.GetColorFromString("#BAB7B7"), 0.1f);
        fadeTween = pointer.DOFade(0.8f, 0.1f);
        scaleTween = pointer.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.1f);
    }
    /// <summary>
    /// 切换到按下状态
    /// </summary>
    private void ChangeDownState()
    {
        if (scaleTween != null)
        {
            scaleTween.Kill();
        }
        if (fadeTween != null)
        {
            fadeTween.Kill();
        }
        if (colorTween != null)
        {
            colorTween.Kill();
        }
        // Pressed look: white colour, alpha 1 and scale 1.
        colorTween = pointer.DOColor(Color.white, 0.2f);
        fadeTween = pointer.DOFade(1f, 0.2f);
        scaleTween = pointer.transform.DOScale(Vector3.one, 0.2f);
    }
}
