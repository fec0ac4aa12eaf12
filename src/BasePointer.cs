/*
 * Pointer base whose click toggles dragging, but only in Console operating mode and only on an
 * object carrying OnDragItem. With nothing being dragged, the click begins this item's drag unless
 * the item is disabled. While any item is dragged, the click ends that item's drag instead. The
 * other pointer callbacks are empty virtual hooks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BasePointer : MonoBehaviour, IPointerClickHandler,IPointerDownHandler,IPointerUpHandler,
    IPointerEnterHandler, IPointerExitHandler
{
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            OnDragItem item = gameObject.GetComponent<OnDragItem>();
            if (item != null)
            {
                if (QA.dragMan.curDragItem == null)
                {
                    if (!item.enabled)
                    {
                        return;
                    }
                    item.OnBeginDrag(eventData);
                }
                else
                {
                    // The drag ended here is the drag manager's current item, which need not be
                    // this object's item.
                    QA.dragMan.curDragItem.OnEndDrag(eventData);
                }
            }
        }
    }


    public virtual void OnPointerDown(PointerEventData eventData)
    {
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
    }
}
