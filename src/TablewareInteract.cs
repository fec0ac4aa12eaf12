/*
 * Forwards pointer input from one stack target to Tableware. With the mouse, press picks up and
 * release drops. In Console mode press and release are ignored, and a click picks up when nothing
 * is held or drops otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TablewareInteract : BasePointer
{
    public Tableware tableware;
    public int index;

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            return;
        }
        tableware.OnPointerDownStack(index);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            return;
        }
        tableware.OnPointerUpStack();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // A single click has to serve as both pick-up and drop, so the held state decides which of
        // the two happens.
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            if (tableware.lastItemIndex >= 0)
            {
                tableware.OnPointerUpStack();
            }
            else
            {
                tableware.OnPointerDownStack(index);
            }
        }
    }
}
