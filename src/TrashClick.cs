/*
 * Clicking fades the parent Image to transparent over 0.5 s of unscaled time, then records task
 * 300644 and publishes a tip refresh message; this object hides at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TrashClick : ClickableUI
{
    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();

        DOTween.ToAlpha(() => transform.parent.GetComponent<Image>().color, x => transform.parent.GetComponent<Image>().color = x, 0f, 0.5f).OnComplete(() =>
        {
            QA.taskMan.AddTaskId(300644);

            QA.msgHub.Publish(new RefreshTipUIMessage());
        }).SetUpdate(true);

        this.gameObject.SetActive(false);
    }
}
