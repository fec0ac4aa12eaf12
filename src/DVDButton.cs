/*
 * A single rotating dial: when clickable, each click turns it a fifth of a turn and passes its new
 * position to clickCallback once the tween ends, and clicks during a rotation are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using InControl;
using UnityEngine.EventSystems;

public class DVDButton: BasePointer
{
    /// <summary>
    /// Starts at 5 and is incremented before each turn, so the callback receives 1,2,3,4,0 and then
    /// repeats.
    /// </summary>
    private int index =5;
    public Util.IntParamFunction clickCallback;
    private RectTransform mRT;

    /// <summary>
    /// 是否可点击
    /// </summary>
    public bool canClick = false;

    private bool isAnimation;

    private void Start()
    {
        mRT = GetComponent<RectTransform>() as RectTransform;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (!canClick)
            return;

        base.OnPointerClick(eventData);
        if (!isAnimation)
        {
            index++;
            isAnimation = true;
            mRT.DOLocalRotate(new Vector3(0, 0, -72), 1, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (clickCallback != null)
                    clickCallback(index % 5);
                isAnimation = false;
            });
        }
    }
}
