/*
 * Represents one draggable wire slot that forwards presses and releases to its parent MagneticBox
 * and shows a hover highlight in Console mode. index is the slot's position in currentArr and is
 * rewritten on each swap.
 */
using TinyMessenger;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 电磁箱UI交互
/// </summary>
public class MagneticBoxInteract : BasePointer
{
    public Image backgroundImage;       // 背景
    public MagneticBox magnetic;        // 父节点
    public int index;                   // 当前线的位置

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        magnetic.OnPointerDownWire(this);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        magnetic.OnPointerUpWire();
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // The highlight appears only when no drag is in progress, while leaving the slot clears it
        // in every case.
        if (GameController.manager.operatingMode == OperatingMode.Console && magnetic.isDragging == false)
        {
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1f);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0);
        }
    }
}
