/*
 * Graphics settings page. On each enable it builds the resolution choices from the device's
 * display modes that also appear in resList, then loads the stored quality level, vsync,
 * resolution and screen mode into their controls. Start hooks each control's change callback to a
 * single save call that writes all four values together, and links each row item's prev and next
 * to its control. Because OnEnable runs before Start on first activation, that first load happens
 * before any save callback exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Setting
{
    public class GameDetailSettingGraphicsUI : GameDetailSettingBaseUI
    {
        public GameDetailSettingSwitchSetting graphicsSetting;
        public GameDetailSettingToggle vsyncToggle;
        public GameDetailSettingSwitchSetting resolutionSetting;
        public GameDetailSettingSwitchSetting fullScreenSwitch;

        public GameDetailSettingItem graphicsParentItem;
        public GameDetailSettingItem vsyncParentItem;
        public GameDetailSettingItem resolutionParentItem;
        public GameDetailSettingItem screenModeParentItem;


        /// <summary>
        /// Resolutions the page may offer; a device mode is shown only if its "WxH" string matches
        /// an entry here.
        /// </summary>
        private List<string> resList = new List<string>()
        {
            "720x576",
            "1152x864",
            "1280x720",
            "1280x1024",
            "1366x768",
            "1400x900",
            "1680x1050",
            "1600x900",
            "1600x1200",
            "1920x1080",
            "1920x1200",
            "2560x1440",
            "2560x1600",
            "3440x1440",
            "3840x2160",
        };

        //设备支持的分辨率
        private List<string> resSupportList = new List<string>();
        /// <summary>
        /// Index in resSupportList used by Reset; it remains -1 only when no device mode matches
        /// resList.
        /// </summary>
        private int defaultResIndex = -1;

        private void OnEnable()
        {
            defaultResIndex = -1;
            this.resSupportList.Clear();
            var resolutions = Screen.resolutions;
            for (var i = 0; i < resolutions.Length; i++)
            {
                var resCode = resolutions[i].width + "x" + resolutions[i].height;
                // Screen.resolutions can list the same size more than once, for example at
                // different refresh rates, so duplicates are skipped.
                if (resList.Contains(resCode) && !resSupportList.Contains(resCode))
                {
                    resSupportList.Add(resCode);
                    if (resCode == "1920x1080")
                    {
                        defaultResIndex = resSupportList.Count - 1;
                    }
                }
            }

            // Without a 1920x1080 mode, the default falls back to the last supported entry: if the
            // device offers only 1280x720 and 1366x768, defaultResIndex becomes 1.
            if (defaultResIndex == -1)
            {
                defaultResIndex = resSupportList.Count - 1;
            }

            var graphicsInfo = GameController.manager.settingInfo;

            this.graphicsSetting.UpdateIndex(graphicsInfo.graphicsLevel);
            // Index 0 means on for both vsyncToggle and fullScreenSwitch, matching the Value == 0
            // and curIndex == 0 checks in the save calls.
            this.vsyncToggle.ActiveToggle(graphicsInfo.vsyncState ? 0 : 1);
            // The data list must be set before UpdateIndex, which reads itemList at the given
            // index. A stored resolution that is not in the list falls back to index 0.
            this.resolutionSetting.SetDataList(this.resSupportList);
            var resCurIndex = this.resSupportList.IndexOf(graphicsInfo.resolution);
            this.resolutionSetting.UpdateIndex(resCurIndex == -1 ? 0 : (int)resCurIndex);
            this.fullScreenSwitch.UpdateIndex(graphicsInfo.fullScreen ? 0 : 1);
        }

        private void Start()
        {
            graphicsSetting.SetValueChangeCallback(() =>
            {
                QA.settingMan.SaveQualitySetting(graphicsSetting.curIndex, vsyncToggle.Value == 0,
                    resolutionSetting.GetShowText(), fullScreenSwitch.curIndex == 0);
            });
            vsyncToggle.SetValueChangedCallback((value) =>
            {
                // The toggle reports only the one turning on, so the choice is read from Value.
                QA.settingMan.SaveQualitySetting(graphicsSetting.curIndex, vsyncToggle.Value == 0,
                    resolutionSetting.GetShowText(), fullScreenSwitch.curIndex == 0);
            });
            resolutionSetting.SetValueChangeCallback(() =>
            {
                QA.settingMan.SaveQualitySetting(graphicsSetting.curIndex, vsyncToggle.Value == 0,
                    resolutionSetting.GetShowText(), fullScreenSwitch.curIndex == 0);
            });
            fullScreenSwitch.SetValueChangeCallback(() =>
            {
                QA.settingMan.SaveQualitySetting(graphicsSetting.curIndex, vsyncToggle.Value == 0,
                    resolutionSetting.GetShowText(), fullScreenSwitch.curIndex == 0);
            });

            graphicsParentItem.SetContent(() => graphicsSetting.SelectPrev(), () => graphicsSetting.SelectNext());
            // The vsync row maps prev to on (0) and next to off (1) instead of stepping through a
            // list.
            vsyncParentItem.SetContent(() => vsyncToggle.ActiveToggle(0), () => vsyncToggle.ActiveToggle(1));
            resolutionParentItem.SetContent(() => resolutionSetting.SelectPrev(), () => resolutionSetting.SelectNext());
            screenModeParentItem.SetContent(() => fullScreenSwitch.SelectPrev(),
                () => fullScreenSwitch.SelectNext());
        }

        public override void Reset()
        {
            base.Reset();
            // Reset restores quality level 3, vsync on and the default resolution, but keeps the
            // stored screen mode.
            this.graphicsSetting.UpdateIndex(3);
            this.vsyncToggle.ActiveToggle(0);
            this.resolutionSetting.UpdateIndex(this.defaultResIndex);
            this.fullScreenSwitch.UpdateIndex(GameController.manager.settingInfo.fullScreen ? 0 : 1);

            // This explicit save covers the case where no index changed, because the change
            // callbacks fire only when an index differs from the last one.
            QA.settingMan.SaveQualitySetting(graphicsSetting.curIndex, vsyncToggle.Value == 0,
                resolutionSetting.GetShowText(), fullScreenSwitch.curIndex == 0);
        }
    }
}
