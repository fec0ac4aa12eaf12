/*
 * A draggable puzzle piece whose blockImage alpha marks its state, 0.3 when placed and 1 when
 * free, and whose background lights up only in console mode while pointed at. Globe reads and
 * writes usedPos and turns dragging on and off through SetDragState.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UI.Globe
{
    /// <summary>
    ///   物体/道具 是两个独立的概念. 前者是为用户直接互动的东西, 而后者只有被使用式才可以显示出来
    /// </summary>
    public class GlobeBlockItem : BasePointer
    {
        public Image blockImage;
        
        /// 背景图片
        public Image backGroundImage;

        /// <summary>
        /// 当前被使用的位置
        /// </summary>
        public int usedPos = -1;

        private OnDragItem onDragItem;

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            // Update clears the highlight every frame outside console mode, and OnDisable clears
            // it whenever the item is disabled.
            if (GameController.manager.operatingMode == OperatingMode.Console)
            {
                backGroundImage.color = Util.GetColorFromString("#FFFFFF", 1f);
            }
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            if (GameController.manager.operatingMode == OperatingMode.Console)
            {
                backGroundImage.color = Util.GetColorFromString("#FFFFFF", 0f);
            }
        }

        private void Update()
        {
            if (GameController.manager.operatingMode != OperatingMode.Console)
            {
                backGroundImage.color = Util.GetColorFromString("#FFFFFF", 0f);
            }
        }

        private void OnDisable()
        {
            backGroundImage.color = Util.GetColorFromString("#FFFFFF", 0f);
        }

        /// <summary>
        /// The piece is dimmed, not hidden, so its place in the tray stays visible.
        /// </summary>
        public void Hide()
        {
            blockImage.color = Util.GetColorFromString("#FFFFFF", 0.3f);
        }
        
        public void Show() {
            blockImage.color = Util.GetColorFromString("#FFFFFF", 1f);
        }

        public void FadeShow()
        {
            // Tweens alpha back to 1 over 0.5 s instead of snapping like Show.
            blockImage.DOFade(1f, 0.5f);
        }

        public void SetDragState(bool enableDrag)
        {
            // The OnDragItem component is found on first use and cached; dragging is turned on or
            // off by enabling that component.
            if (onDragItem == null)
            {
                onDragItem = GetComponent<OnDragItem>();
            }

            onDragItem.enabled = enableDrag;
        }
    }
}
