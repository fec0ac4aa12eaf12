/*
 * Slider row control. The minus and add buttons move the Unity Slider by 0.1, and UpdateValue
 * moves it by a step set through SetDelta. Enable and Disable swap the background, label colors
 * and handle sprite between highlighted (index 1) and normal (index 0).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static QA;

namespace Setting
{
    public class GameDetailSettingSlider : GameDetailSettingComponent
    {
        public Button minusBtn;
        public Button addBtn;
        public Slider slider;
        public Image sliderBg;
        public Text leftText;
        public Text rightText;
        public Image handleImage;

        public List<Sprite> sliderBgSpriteList;
        public List<Color> btnTextColorList;
        public List<Sprite> handleSpriteList;

        private float deltaValue;

        public float Value => this.slider.value;

        private void Start()
        {
            this.minusBtn.onClick.AddListener(() =>
            {
                // Unity's Slider clamps its value to its min and max, so repeated presses stop at
                // the ends.
                this.slider.value -= 0.1f;
            });
            this.addBtn.onClick.AddListener(() =>
            {
                this.slider.value += 0.1f;
            });
        }

        public void SetValue(float value)
        {
            this.slider.value = value;
        }

        public void SetValueChangedCallback(Util.FloatParamFunction callback)
        {
            // Clearing the listeners first keeps only one callback. It fires on every value
            // change, whether that change comes from the buttons, SetValue or UpdateValue.
            this.slider.onValueChanged.RemoveAllListeners();
            this.slider.onValueChanged.AddListener((value) => { callback?.Invoke(value); });
        }

        public void SetDelta(float delta)
        {
            this.deltaValue = delta;
        }

        public void UpdateValue()
        {
            // deltaValue is 0 until SetDelta is called, so before then UpdateValue leaves the
            // value unchanged.
            this.slider.value += deltaValue;
        }
        

        public override void Enable()
        {
            base.Enable();
            this.sliderBg.sprite = sliderBgSpriteList[1];
            this.leftText.color = btnTextColorList[1];
            this.rightText.color = btnTextColorList[1];
            this.handleImage.sprite = handleSpriteList[1];
        }

        public override void Disable()
        {
            base.Disable();
            this.sliderBg.sprite = sliderBgSpriteList[0];
            this.leftText.color = btnTextColorList[0];
            this.rightText.color = btnTextColorList[0];
            this.handleImage.sprite = handleSpriteList[0];
        }
    }
}
