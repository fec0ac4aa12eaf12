/*
 * Clicking the book, except in section 200001, runs the base click, makes scripImage clickable and
 * slides the book to tragetPosition over 0.68 s; SetUpdate(true) keeps the tween independent of
 * Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GreenBook : ClickableUI
{
    public Image scripImage;
    public Transform tragetPosition;

    protected override void Start()
    {
        scripImage.raycastTarget = false;
    }

    public override void PointerClickDetailOperation()
    {
        if (GameController.manager.envInfo.curSection == 200001)
        { 
            return;
        }
        base.PointerClickDetailOperation();
        scripImage.raycastTarget = true;
        DOTween.To(() => transform.localPosition, x => transform.localPosition = x,
            tragetPosition.localPosition, 0.68f).SetUpdate(true);
    }
}
