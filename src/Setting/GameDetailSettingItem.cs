/*
 * A settings row that highlights itself while it is its parent page's selectedItem. Pointer enter
 * selects it and pointer exit clears the selection. Update polls the parent every frame to swap
 * the sprite and title color and to enable or disable childComponent. The page supplies prev, next
 * and optional reset callbacks through SetContent; SelectPrev, SelectNext and Reset only forward
 * to them and do nothing when they are unset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static QA;

namespace Setting
{
    public class GameDetailSettingItem : BasePointer
    {
        public Text titleText;
        public Image backgroundImage;
        public List<Sprite> backgroundSpList;
        public List<Color> titleColorList;

        public bool showConfirmWithExit;
        public string confirmText;
        public GameDetailSettingBaseUI parentUI;

        /// <summary>
        /// 是否需要持续监听组件响应
        /// </summary>
        public bool handleRunAlways;
        public GameDetailSettingComponent childComponent;

        private bool selected = false;
        private Util.NoneParamFunction prevCallback;
        private Util.NoneParamFunction nextCallback;
        private Util.NoneParamFunction resetCallback;

        /// <summary>
        /// Each activation starts with the child control in its normal look.
        /// </summary>
        private void OnEnable()
        {
            this.childComponent.Disable();
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            this.parentUI.selectedItem = this;
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            // Leaving the row clears the page's selection to null, so no row is highlighted until
            // another one is entered.
            this.parentUI.selectedItem = null;
        }

        public void SetContent(Util.NoneParamFunction prevCb, Util.NoneParamFunction nextCb, Util.NoneParamFunction resetCb = null)
        {
            this.prevCallback = prevCb;
            this.nextCallback = nextCb;
            this.resetCallback = resetCb;
        }

        public void SelectNext()
        {
            this.nextCallback?.Invoke();
        }

        public void SelectPrev()
        {
            this.prevCallback?.Invoke();
        }

        public void Reset()
        {
            resetCallback?.Invoke();
        }

        private void Update()
        {
            // Index 1 of the sprite and color lists is the highlighted look and index 0 the normal
            // one. The selected flag limits the change to the frame when the selection changes.
            if (this.parentUI.selectedItem == this && !selected)
            {
                selected = true;
                this.backgroundImage.sprite = backgroundSpList[1];
                this.titleText.color = titleColorList[1];
                this.childComponent.Enable();
            }
            else if (this.parentUI.selectedItem != this && selected)
            {
                selected = false;
                this.backgroundImage.sprite = backgroundSpList[0];
                this.titleText.color = titleColorList[0];
                this.childComponent.Disable();
            }
        }
    }
}
