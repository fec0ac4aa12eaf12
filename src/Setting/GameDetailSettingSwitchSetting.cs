/*
 * Left/right switch control over a list of string entries. curIndex is clamped at both ends, not
 * wrapped. UpdateIndex shows the localized text for the entry, or the raw entry when the lookup
 * reports an error key, and calls the change callback only when the index differs from the last
 * one seen. Update enables each arrow only while a step in its direction is possible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static QA;

namespace Setting
{
    public class GameDetailSettingSwitchSetting : GameDetailSettingComponent
    {
        public Button leftBtn;
        public Button rightBtn;
        public Text curValueText;
        public int curIndex;
        public List<string> itemList;
        public List<Sprite> arrowSpriteList;
        public List<Color> textColorList;
        /// <summary>
        /// Starts at -1 so that the first UpdateIndex always counts as a change. It is updated even
        /// when no callback is set, so a load made before SetValueChangeCallback will not fire the
        /// later callback for that same index.
        /// </summary>
        private int lastIndex = -1;
        private Util.NoneParamFunction callback;

        private void Start()
        {
            leftBtn.onClick.AddListener(() => { SelectPrev(); });
            rightBtn.onClick.AddListener(() => { SelectNext(); });
        }

        public void SelectPrev()
        {
            this.curIndex--;
            this.curIndex = Mathf.Max(0, curIndex);
            UpdateIndex(curIndex);
        }

        public void SelectNext()
        {
            this.curIndex++;
            this.curIndex = Mathf.Min(itemList.Count - 1, curIndex);
            UpdateIndex(curIndex);
        }

        public string GetShowText()
        {
            return this.curValueText.text;
        }

        public void UpdateIndex(int index)
        {
            this.curIndex = index;
            var text = I18NManager.instance.GetText(this.itemList[curIndex]);
            // When the returned text contains "Error Key", the entry itself is shown, so lists of
            // plain values such as "1920x1080" display as they are.
            if (text.IndexOf("Error Key") >= 0)
            {
                this.curValueText.text = this.itemList[curIndex];
            }
            else
            {
                this.curValueText.text = text;
            }

            if (curIndex != lastIndex)
            {
                callback?.Invoke();
                lastIndex = curIndex;
            }
        }

        private void Update()
        {
            leftBtn.SetInteractable((curIndex > 0));
            rightBtn.SetInteractable((curIndex < itemList.Count - 1));
        }

        public void SetDataList(List<string> dataList)
        {
            // The entries are copied into the existing itemList, so later changes to the caller's
            // list do not affect this control.
            this.itemList.Clear();
            for (var i = 0; i < dataList.Count; i++)
            {
                this.itemList.Add(dataList[i]);
            }
        }

        public void SetValueChangeCallback(Util.NoneParamFunction cb)
        {
            this.callback = cb;
        }

        public override void Enable()
        {
            base.Enable();
            leftBtn.image.sprite = this.arrowSpriteList[1];
            rightBtn.image.sprite = this.arrowSpriteList[1];
            this.curValueText.color = this.textColorList[1];
        }

        public override void Disable()
        {
            base.Disable();
            leftBtn.image.sprite = this.arrowSpriteList[0];
            rightBtn.image.sprite = this.arrowSpriteList[0];
            this.curValueText.color = this.textColorList[0];
        }
    }
}
