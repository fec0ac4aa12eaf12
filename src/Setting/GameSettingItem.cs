/*
 * A pointer-driven pause-menu entry whose highlight follows the static GameSettingUI.selectedItem.
 * Hovering sets or clears that selection only in Standalone mode, a click runs the callback given
 * to SetContent, and Update swaps the background sprite and select icon when the selection moves
 * onto or off this item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static Util;

namespace Setting
{
    public class GameSettingItem : BasePointer
    {
        public Image backgroundImage;
        public List<Sprite> backgroundSpList;
        public Image selectIcon;
        /// <summary>
        /// Holds the last drawn state so Update changes the sprite and icon only on a transition,
        /// not every frame; backgroundSpList needs entry 0 for normal and entry 1 for selected.
        /// </summary>
        private bool isSelected;

        private NoneParamFunction clickCallback;

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);

            if (GameController.manager.operatingMode == OperatingMode.Standalone)
                GameSettingUI.selectedItem = this;
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);

            if (GameController.manager.operatingMode == OperatingMode.Standalone)
                GameSettingUI.selectedItem = null;
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);

            Click();
        }

        public void SetContent(NoneParamFunction clickCb = null)
        {
            clickCallback = clickCb;
        }

        public void Click()
        {
            clickCallback?.Invoke();
        }

        private void Update()
        {
            if (GameSettingUI.selectedItem == this && !isSelected)
            {
                isSelected = true;
                backgroundImage.sprite = backgroundSpList[1];
                selectIcon.gameObject.SetActiveFast(true);
            }
            else if (GameSettingUI.selectedItem != this && isSelected)
            {
                isSelected = false;
                backgroundImage.sprite = backgroundSpList[0];
                selectIcon.gameObject.SetActiveFast(false);
            }
        }
    }

}
