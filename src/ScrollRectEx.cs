/*
 * Extends Unity's ScrollRect with two hooks: a callback run on every drag step, and a
 * dragEndCallBack run when a drag ends at the vertical limit chosen by SetEndDragEventType.
 */
using static Util;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectEx :  ScrollRect {

    //连续滚动
    public delegate void dragEndCallBack();
    public dragEndCallBack callback;

   
    /// <summary>
    /// Chooses which end of the content, if any, triggers callback when a drag is released.
    /// </summary>
    private DragEvent mDragEventType;
    private Util.NoneParamFunction onDragCallback;

    /// <summary>
    /// 开始拖动
    /// verticalNormalizedPosition  当预览图像垂直方向的位置，图像一端是 0， 另一端为1，中间位置则为0.5
    /// </summary>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
    }


    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        // Runs after the base class has applied the drag, so the callback sees the updated scroll
        // position.
        onDragCallback?.Invoke();
    }

    public void SetEndDragEventType(DragEvent e)
    {
        mDragEventType = e;
    }

    public void SetOnDragEventCallback(Util.NoneParamFunction callback)
    {
        onDragCallback = callback;
    }

    /// <summary>
    /// 结束拖动
    /// </summary>
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        // With no end type or no callback, releasing a drag does nothing beyond the base
        // behaviour.
        if(mDragEventType == DragEvent.None || callback == null)
        {           
            return;
        }

        // Down fires at or past the bottom (0) and Up at or past the top (1); elastic overscroll
        // can push the value beyond this range, and that still counts.
        if (mDragEventType == DragEvent.Down && verticalNormalizedPosition <= 0)
        {
            callback();
        }
        else if (mDragEventType == DragEvent.Up && verticalNormalizedPosition >= 1)
        {
            callback();          
        }
    }
}
