/*
 * Shows a row of Unity toggles as one setting whose value is the index of the first toggle that is
 * on, or -1 when none is. SetValueChangedCallback wires every toggle so that switching one on
 * reports it and repaints the row through Enable. Enable gives the chosen toggle entry 1 of the
 * colour and sprite lists and every other toggle entry 0, while Disable paints all of them with
 * entry 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace Setting
{
    public class GameDetailSettingToggle : GameDetailSettingComponent
    {
        public List<Toggle> toggleList;
        public List<Color> textColorList;
        public List<Sprite> selectBgSpriteList;

        /// <summary>
        /// Scans in list order, so with toggles 0 and 2 both on it returns 0.
        /// </summary>
        public int Value
        {
            get
            {
                for (int i = 0; i < toggleList.Count; i ++)
                {
                    if (toggleList[i].isOn)
                        return i;
                }
                return -1;
            }
        }

        public void ActiveToggle(int index)
        {
            if (index > toggleList.Count - 1)
                return;

            toggleList[index].isOn = true;
        }

        public void SetValueChangedCallback(Util.BoolParamFunction callback)
        {
            // Listeners are cleared first, so calling this again replaces the previous callback
            // instead of stacking it. The closure ignores a value of false, so only the toggle
            // being switched on triggers the callback.
            for (int i = 0; i < toggleList.Count; i ++)
            {
                toggleList[i].onValueChanged.RemoveAllListeners();
                toggleList[i].onValueChanged.AddListener((value) => 
                {
                    if (value)
                    {
                        callback?.Invoke(value);
                        Enable();
                    }
                });
            }
        }

        public override void Enable()
        {
            base.Enable();

            int newValue = Value;

            for (int i = 0; i < toggleList.Count; i ++)
            {
                // When Value is -1 no index matches, so every toggle gets entry 0.
                toggleList[i].GetComponentInChildren<Text>().color = textColorList[i == newValue ? 1 : 0];
                toggleList[i].targetGraphic.GetComponent<Image>().sprite = selectBgSpriteList[i == newValue ? 1 : 0];
            }
        }

        public override void Disable()
        {
            base.Disable();

            for (int i = 0; i < toggleList.Count; i ++)
            {
                toggleList[i].GetComponentInChildren<Text>().color = textColorList[0];
                toggleList[i].targetGraphic.GetComponent<Image>().sprite = selectBgSpriteList[0];
            }
        }
    }
}
