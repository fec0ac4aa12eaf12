/*
 * A clickable settings button that holds one callback. A click makes it the shared static
 * GameDetailSettingUI.selectedBtn and runs the callback. Each button's Update polls that field to
 * switch its highlight, so at most one button looks selected at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static QA;

namespace Setting
{
    public class GameDetailSettingBtn : BasePointer
    {
        public GameObject selectGo;
        public Text showText;
        public List<Color> colorList;

        private bool selected;
        private Util.NoneParamFunction callback;

        public void SetContent(Util.NoneParamFunction cb)
        {
            this.callback = cb;
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            //更新
            ClickSelf();
        }

        private void Update()
        {
            // The selected flag limits the visual change to the frame when the selection changes.
            // colorList[1] is the highlighted text color and colorList[0] the normal one.
            if (GameDetailSettingUI.selectedBtn == this && !selected)
            {
                selected = true;
                selectGo.SetActiveFast(true);
                showText.color = colorList[1];
            }
            else if (GameDetailSettingUI.selectedBtn != this && selected)
            {
                selected = false;
                selectGo.SetActiveFast(false);
                showText.color = colorList[0];
            }
        }

        public void ClickSelf()
        {
            GameDetailSettingUI.selectedBtn = this;
            this.callback?.Invoke();
        }
    }
}
