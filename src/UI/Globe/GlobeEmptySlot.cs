/*
 * A drop target for the code puzzle. Pointer enter registers this slot in
 * QA.dragMan.globeEmptySlot so a drag ending over it can place an item there, and pointer exit
 * clears that. Show draws the sprite for a given item index, and Hide and FadeHide clear it; Globe
 * treats a null sprite as an empty slot. A click while not dragging runs the callback from
 * SetContent, which Globe uses to send the item back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UI.Globe
{
    public class GlobeEmptySlot : BasePointer
    {
        /// <summary>
        /// Compared with the items' usedPos values, and used as a digit of the code.
        /// </summary>
        public int index;
        
        /// 空格背景图片
        public Image interactionImage;

        public Image backgroundImage;

        /// <summary>
        /// Show indexes this by item index, so its order must match Globe's blockItemList.
        /// </summary>
        public System.Collections.Generic.List<Sprite> blockItemSpriteList;

        private Util.NoneParamFunction callback;

        /// <summary>
        /// Globe turns this off once the code is solved, so clicks stop returning items.
        /// </summary>
        private bool canClick = true;

        private TipUI tipUI;
        private void Start()
        {
            tipUI = Util.FindTipUI(transform);
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            // The last slot entered is where a dropped item lands.
            QA.dragMan.globeEmptySlot = this;
            if (GameController.manager.operatingMode == OperatingMode.Console)
            {
                backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1f);
            }
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            QA.dragMan.globeEmptySlot = null;
            if (GameController.manager.operatingMode == OperatingMode.Console)
            {
                backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0f);
            }
        }
        
        // 把目前存在的物体放回去
        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            // A click during a drag ends that drag, so Globe's end-drag handler places the item
            // while this slot is still registered.
            if (QA.dragMan.isDragging)
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/Removeblock");
                QA.dragMan.curDragItem.OnEndDrag(eventData);
            }
            else
            {
                if (canClick)
                {
                    callback?.Invoke();
                }
            }
        }

        private void Update()
        {
            // The background is forced transparent every frame outside console mode or while the
            // found tip UI is active.
            if (GameController.manager.operatingMode != OperatingMode.Console)
            {
                backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0f);
            }

            if (tipUI != null && tipUI.gameObject.activeInHierarchy)
            {
                backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0f);
            }
        }

        private void OnDisable()
        {
            // A disabled slot's background is left at full alpha; Update clears it again after
            // re-enabling outside console mode.
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1f);
        }

        public void Show(int index)
        {
            interactionImage.sprite = blockItemSpriteList[index];
            interactionImage.color = Util.GetColorFromString("#FFFFFF", 1f);
        }

        public void Hide()
        {
            interactionImage.sprite = null;
            interactionImage.color = Util.GetColorFromString("#FFFFFF", 0f);
        }

        public void FadeHide()
        {
            // The sprite is cleared only when the 0.5 s fade ends, so the slot refuses drops until
            // then.
            interactionImage.DOFade(0f, 0.5f).OnComplete(() =>
            {
                interactionImage.sprite = null;
            });
        }

        public void SetContent(Util.NoneParamFunction callback = null)
        {
            this.callback = callback;
        }

        public void SetClickState(bool canClick)
        {
            this.canClick = canClick;
        }
    }
}
