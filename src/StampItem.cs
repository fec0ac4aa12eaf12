/*
 * One draggable stamp in the tray. usedPos holds the slot index it occupies, or -1 while it is in
 * the tray, and Hide only dims it to 30% alpha, so its place stays visible.
 */
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StampItem : BasePointer
{
    public Image stampImage;

    public int usedPos = -1;

    private OnDragItem onDragItem;

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
    }

    public void Hide()
    {
        stampImage.color = Util.GetColorFromString("#FFFFFF", 0.3f);
    }

    public void Show()
    {
        stampImage.color = Util.GetColorFromString("#FFFFFF", 1);
    }

    public void FadeShow()
    {
        stampImage.DOFade(1, 0.5f);
    }

    /// <summary>
    /// Looks up OnDragItem on first use, caches it, and toggles its enabled flag to lock or unlock
    /// dragging.
    /// </summary>
    public void SetDragState(bool enableDrag)
    {
        if (onDragItem == null)
        {
            onDragItem = GetComponent<OnDragItem>();
        }
        onDragItem.enabled = enableDrag;
    }
}
