/*
 * Drop slot for one stamp. Hovering makes it the drag manager's current target, and a click during
 * a drag finishes that drag here. A click at any other time runs the callback that StampAlbum set,
 * which returns the stamp in this slot. The slot counts as empty while its sprite is null.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StampInteraction : BasePointer
{
    private Util.NoneParamFunction callback;
    public int index;

    public Image interactionImage;

    public List<Sprite> stampItemSpriteList;

    private bool canClick = true;

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        QA.dragMan.stampInteraction = this;
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        QA.dragMan.stampInteraction = null;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (QA.dragMan.isDragging)
        {
            QA.dragMan.curDragItem.OnEndDrag(eventData);
        }
        else
        {
            if (canClick)
                callback?.Invoke();
        }
    }

    /// <summary>
    /// The argument is the stamp index and picks the sprite; it is not this slot's own index.
    /// </summary>
    public void Show(int index)
    {
        Debug.LogError("ppppppppppp");
        Debug.LogError(this.index);
        interactionImage.sprite = stampItemSpriteList[index];
        interactionImage.color = Util.GetColorFromString("#FFFFFF", 1);
    }

    public void Hide()
    {
        interactionImage.sprite = null;
        interactionImage.color = Util.GetColorFromString("#FFFFFF", 0);
    }

    /// <summary>
    /// The sprite is cleared only after the 0.5 s fade, so until then the slot still reads as
    /// occupied.
    /// </summary>
    public void FadeHide()
    {
        interactionImage.DOFade(0, 0.5f).OnComplete(() =>
        {
            interactionImage.sprite = null;
        });
    }

    //设置点击函数
    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }

    //设置点击状态
    public void SetClickState(bool canClick)
    {
        this.canClick = canClick;
    }
}
