/*
 * Empty virtual handlers for the begin, drag and end stages of an EventSystem drag, so subclasses
 * override only the stages they need.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BaseDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public virtual void OnBeginDrag(PointerEventData eventData)
    {
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
    }
}
