/*
 * Makes a draggable node for the tape-tangle puzzle. Pointer down and up toggle the dragging state
 * and sprite, but only while the owning TapeTangle allows clicks. Releasing a node asks the puzzle
 * to re-check for crossings. In Standalone mode Update moves a dragged node to the pointer's UI
 * position, and SetPosition keeps it inside the puzzle's range rect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TapeTangleNode : BasePointer
{
    public TapeTangle tapeTangle;
    public Sprite draggingSprite;
    public Sprite normalSprite;
    public Text text;
    Image nodeImage;
    RectTransform rectTrans;
    Vector3 lastPos;
    public bool isDragging = false;
    // Start is called before the first frame update
    void Start()
    {
        rectTrans = GetComponent<RectTransform>();
        nodeImage = GetComponent<Image>();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (!tapeTangle.canClick)
        {
            return;
        }
        isDragging = true;
        nodeImage.sprite = draggingSprite;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (!tapeTangle.canClick)
        {
            return;
        }
        // CheckCross runs only after isDragging is cleared, so the check sees the node's final
        // resting position.
        nodeImage.sprite = normalSprite;
        isDragging = false;
        tapeTangle.CheckCross();
    }


    public void SetPosition( Vector3 pos)
    {
        // The previous local position is saved before every move.
        lastPos = transform.localPosition;
        transform.localPosition = pos;
        // The anchored position is clamped to 0..width and 0..height of rangeRectTrans. The clamp
        // assumes the anchor sits at the range rect's lower-left corner.
        if (rectTrans.anchoredPosition.x < 0)
        {
            rectTrans.anchoredPosition = new Vector3(0, rectTrans.anchoredPosition.y);
        }
        if (rectTrans.anchoredPosition.y < 0)
        {
            rectTrans.anchoredPosition = new Vector3(rectTrans.anchoredPosition.x,0);
        }
        if (rectTrans.anchoredPosition.x > tapeTangle.rangeRectTrans.rect.width)
        {
            rectTrans.anchoredPosition = new Vector3(tapeTangle.rangeRectTrans.rect.width, rectTrans.anchoredPosition.y);
        }
        if (rectTrans.anchoredPosition.y > tapeTangle.rangeRectTrans.rect.height)
        {
            rectTrans.anchoredPosition = new Vector3(rectTrans.anchoredPosition.x, tapeTangle.rangeRectTrans.rect.height);
        }
    }

    void Update()
    {
        // The label is visible only in Console mode and hidden in every other mode.
        text.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
        if (GameController.manager.operatingMode == OperatingMode.Standalone)
        {
            if (isDragging)
            {
                SetPosition(Util.GetUIPos(GameController.manager.uiCanvas.gameObject));
            }
        }
    }
}
