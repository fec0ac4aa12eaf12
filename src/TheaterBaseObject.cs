/*
 * Base class for clickable theater items. It shows an optional outline image while the pointer is
 * over the item and hides it on exit. It also holds a callback and the canClick and canDrag flags,
 * which subclasses use.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using static Util;

public class TheaterBaseObject : BasePointer
{
    public bool canClick;

    public bool canDrag;

    public GameObject outlineImage;
    public TheaterHandleSelect handleSelect;

    private RectTransform rt;

    protected NoneParamFunction callback;

    /// <summary>
    /// Looks up the RectTransform on first use and caches it for later reads.
    /// </summary>
    protected RectTransform RT
    {
        get 
        {
            if (this.rt == null)
            {
                this.rt = base.GetComponent<RectTransform>();
            }

            return this.rt;
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
    }

    public override void OnPointerEnter (PointerEventData eventData) 
    {
        base.OnPointerEnter(eventData);
        if (this.outlineImage != null)
        {
            this.outlineImage.SetActiveFast(true);
        }
    }

    public override void OnPointerExit (PointerEventData eventData) 
    {
        base.OnPointerExit(eventData);
        if (this.outlineImage != null)
        {
            this.outlineImage.SetActiveFast(false);
        }
    }

    /// <summary>
    /// Stores the callback for subclasses to invoke and turns clicking and dragging on together.
    /// </summary>
    public void SetContent(NoneParamFunction callback)
    {
        this.callback = callback;

        this.canClick = true;
        this.canDrag = true;
    }
}
