/*
 * Moves DragManager's shared drag image with the pointer and runs caller callbacks at begin, drag,
 * end and cancel. Config must run first, or every drag event is ignored. Begin sets
 * QA.dragMan.isDragging and records the image position. End or cancel hides the image, puts it
 * back there and clears the flag, so only one item drags at a time.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnDragItem : BaseDrag
{
    //起始拖拽的位置，用于拖拽结束时还原
    private Vector2 originPos;

    private Util.OnDragItemParamFunction beginDragCallback;
    private Util.OnDragItemParamFunction onDragCallback;
    private Util.OnDragItemParamFunction endDragCallback;
    private Util.OnDragItemParamFunction cancelDragCallback;

    //hasConfiged 是否已经配置了配置了拖拽信息
    private bool hasConfiged = false;

    /// <summary>
    /// 配置
    /// </summary>
    public void Config(Util.OnDragItemParamFunction beginDragCallback,
        Util.OnDragItemParamFunction onDragCallback,
        Util.OnDragItemParamFunction endDragCallback,
        Util.OnDragItemParamFunction cancelDragCallback)
    {
        hasConfiged = true;
        // Begin, end and cancel callbacks are wrapped so curDragItem and dragType update after the
        // caller's callback. The per-frame callback is stored as given.
        this.beginDragCallback = (item) =>
        {
            beginDragCallback?.Invoke(item);
            QA.dragMan.curDragItem = this;
        };
        this.onDragCallback = onDragCallback;

        this.endDragCallback = (item) =>
        {
            endDragCallback?.Invoke(item);
            QA.dragMan.curDragItem = null;
            QA.dragMan.dragType = DragType.NONE;
        };

        this.cancelDragCallback = (item) =>
        {
            cancelDragCallback?.Invoke(item);
            QA.dragMan.curDragItem = null;
            QA.dragMan.dragType = DragType.NONE;
        };
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
            return;

        // A new drag cannot start while another is in progress or dragging is locked.
        if (!hasConfiged)
            return;

        else if (QA.dragMan.isDragging || QA.dragMan.lockDrag)
        {
            return;
        }
        //从小图标向大图标开始拖动
        QA.dragMan.isDragging = true;

        // This is the shared image's position, not the item's, and end and cancel restore it.
        this.originPos = QA.dragMan.dragImage.transform.localPosition;
        beginDragCallback?.Invoke(this);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
            return;

        if (!hasConfiged)
            return;

        else if (!QA.dragMan.isDragging || QA.dragMan.lockDrag)
        {
            return;
        }

        // The image is placed at Util.GetUIPos for the UI canvas before the callback runs.
        QA.dragMan.dragImage.transform.localPosition = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        onDragCallback?.Invoke(this);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
            return;

        if (!hasConfiged)
            return;
        // While lockDrag is set, end returns early, leaving isDragging set and the image shown.
        if (!QA.dragMan.isDragging || QA.dragMan.lockDrag)
        {
            return;
        }

        // The end callback runs before the image is hidden, and its wrapper clears curDragItem and
        // dragType.
        endDragCallback?.Invoke(this);

        QA.dragMan.dragImage.gameObject.SetActiveFast(false);
        QA.dragMan.dragImage.transform.localPosition = this.originPos;
        QA.dragMan.isDragging = false;
    }

    public void ShowDragImage(string path)
    {
        QA.dragMan.dragImage.sprite = QA.resourceMan.GetResource<Sprite>(path);
        QA.dragMan.dragImage.transform.localPosition = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        QA.dragMan.dragImage.gameObject.SetActiveFast(true);
        // SetNativeSize sizes the image to the new sprite's pixel dimensions.
        QA.dragMan.dragImage.SetNativeSize();
    }

    public void ShowDragImage(Sprite sprite)
    {
        QA.dragMan.dragImage.sprite = sprite;
        QA.dragMan.dragImage.transform.localPosition = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        QA.dragMan.dragImage.gameObject.SetActiveFast(true);
        QA.dragMan.dragImage.SetNativeSize();
    }

    /// <summary>
    /// 取消拖拽事件
    /// </summary>
    public void CancelDrag()
    {
        if (!QA.dragMan.isDragging || QA.dragMan.lockDrag)
        {
            return;
        }

        cancelDragCallback?.Invoke(this);

        QA.dragMan.dragImage.gameObject.SetActiveFast(false);
        QA.dragMan.dragImage.transform.localPosition = this.originPos;
        // Cancel also clears interactClickableUI, which end does not.
        QA.dragMan.interactClickableUI = null;
        QA.dragMan.curDragItem = null;
        QA.dragMan.isDragging = false;
    }
}
