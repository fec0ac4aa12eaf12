/*
 * Links three volume sliders (music, effects, dub) to the shared settings, the sound manager and
 * the saved settings. Start loads each slider from GameController.manager.settingInfo, then
 * registers change callbacks that write the new value back, refresh the sound manager and save all
 * three current values together. Each parent item gets delegates that set its slider's step to
 * -0.01, +0.01 or 0, and Update applies the step only to the slider whose parent item is selected.
 */
using UnityEngine;

namespace Setting
{
    public class GameDetailSettingVoiceUI : GameDetailSettingBaseUI
    {
        public GameDetailSettingSlider musicSlider;
        public GameDetailSettingSlider effectSlider;
        public GameDetailSettingSlider dubSlider;
        public GameDetailSettingItem musicParentItem;
        public GameDetailSettingItem effectParentItem;
        public GameDetailSettingItem dubParentItem;

        private void Start() 
        {
            musicSlider.SetValue(GameController.manager.settingInfo.musicVolume);
            effectSlider.SetValue(GameController.manager.settingInfo.effectVolume);
            dubSlider.SetValue(GameController.manager.settingInfo.dubVolume);

            musicSlider.SetValueChangedCallback(delegate (float value)
            {
                GameController.manager.settingInfo.musicVolume = value;
                SoundManager.instance.UpdateMusicVolume(value);
                // All three slider values go into every save, so each save holds the current value
                // of all three and not only the one that changed.
                QA.settingMan.SaveVoiceSetting(musicSlider.Value, effectSlider.Value, dubSlider.Value);;
            });

            effectSlider.SetValueChangedCallback(delegate (float value)
            {
                GameController.manager.settingInfo.effectVolume = value;
                SoundManager.instance.UpdateEffectVolume();
                QA.settingMan.SaveVoiceSetting(musicSlider.Value, effectSlider.Value, dubSlider.Value);
            });

            dubSlider.SetValueChangedCallback(delegate (float value)
            {
                GameController.manager.settingInfo.dubVolume = value;
                SoundManager.instance.UpdateDubVolume();
                QA.settingMan.SaveVoiceSetting(musicSlider.Value, effectSlider.Value, dubSlider.Value);
            });

            musicParentItem.SetContent(delegate 
            {
                musicSlider.SetDelta(-0.01f);
            }, delegate 
            {
                musicSlider.SetDelta(0.01f);
            }, delegate 
            {
                musicSlider.SetDelta(0);
            });

            effectParentItem.SetContent(delegate 
            {
                effectSlider.SetDelta(-0.01f);
            }, delegate
            {
                effectSlider.SetDelta(0.01f);
            }, delegate
            {
                effectSlider.SetDelta(0);
            });

            dubParentItem.SetContent(delegate 
            {
                dubSlider.SetDelta(-0.01f);
            }, delegate 
            {
                dubSlider.SetDelta(0.01f);
            }, delegate 
            {
                dubSlider.SetDelta(0);
            });
        }

        private void Update()
        {
            // Only one slider updates per frame: the one whose parent item matches selectedItem.
            // With no item selected, none updates.
            if (selectedItem == musicParentItem)
                musicSlider.UpdateValue();
            else if (selectedItem == effectParentItem)
                effectSlider.UpdateValue();
            else if (selectedItem == dubParentItem)
                dubSlider.UpdateValue();
        }

        /// <summary>
        /// After the base reset, sets each slider to 1 and writes the three values through the same
        /// save call the change callbacks use.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            musicSlider.SetValue(1);
            effectSlider.SetValue(1);
            dubSlider.SetValue(1);
            QA.settingMan.SaveVoiceSetting(musicSlider.Value, effectSlider.Value, dubSlider.Value);
        }
    }
}
