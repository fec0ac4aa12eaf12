/*
 * Holds the shared drag state that OnDragItem components read and write: the floating drag image,
 * the dragging and lock flags, the item being dragged, and the target it is over. In Console mode,
 * Update passes the current item a drag event every frame. ConfigDrag hands callbacks to a
 * GameObject's OnDragItem.
 */
using UI.CompositionBook;
using UI.Globe;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragManager : MonoBehaviour
{
    //拖拽的图片
    public Image dragImage;

    //拖拽状态
    public bool isDragging = false;
    //是否禁止拖拽
    public bool lockDrag = false;

    public OnDragItem curDragItem;
    public DragType dragType;
    public ClickableUI interactClickableUI;
    public CompositionBaseItem curCompositionItem;
    public ElectricSwitchInfo enterElectricSwitchInfo;
    public StampInteraction stampInteraction;

    public GlobeEmptySlot globeEmptySlot;

    public FloorMapCircle floorMapCircle;

    //事件触发数据
    private PointerEventData eventData;

    void Start()
    {
        // A new PointerEventData has button Left, so OnDragItem's left-button check accepts the
        // events Update sends.
        eventData = new PointerEventData(EventSystem.current);
    }

    void Update()
    {
        //移动端不写PC端的拖拽逻辑
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            // Only Console mode drives dragging from here, and only while a drag is active with a
            // current item.
            if (isDragging && curDragItem != null)
            {
                curDragItem.OnDrag(eventData);
            }
        }
    }

    public void ConfigDrag(GameObject go,
        Util.OnDragItemParamFunction beginDragCallback,
        Util.OnDragItemParamFunction onDragCallback,
        Util.OnDragItemParamFunction endDragCallback,
        Util.OnDragItemParamFunction cancelDragCallback = null)
    {
        // Nothing happens if the GameObject has no OnDragItem.
        OnDragItem onDragItem = go.GetComponent<OnDragItem>();
        if (onDragItem != null)
        {
            onDragItem.Config(beginDragCallback, onDragCallback, endDragCallback, cancelDragCallback);
        }
    }


    /// <summary>
    /// 更新拖拽的图片的大小
    /// </summary>
    /// <param name="scale"></param>
    public void UpdateDragImageScale(Vector2 scale)
    {
        //移动端不写PC端的拖拽逻辑
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            // Scale is applied only in Console mode; otherwise the call does nothing.
            this.dragImage.transform.localScale = scale;
        }
    }
}
