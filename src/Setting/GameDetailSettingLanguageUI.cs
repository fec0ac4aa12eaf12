/*
 * Language settings page with one switch row over the keys in languageKeyList. Enabling it shows
 * the stored language. A change is applied only through ConfirmChange, on Confirm or Back, which
 * asks the player through an alert. Accepting saves the new key and publishes
 * ChangeLanguageMessage; declining moves the switch back to the stored language.
 */
using System.Collections.Generic;

namespace Setting
{
    public class GameDetailSettingLanguageUI : GameDetailSettingBaseUI
    {
        public GameDetailSettingSwitchSetting languageSetting;
        public GameDetailSettingItem languageParentItem;
        private List<string> languageKeyList = new List<string>()
        {
            "cn",
            "en",
            "tw",
        };


        private void OnEnable()
        {
            // The stored languageName needs to be one of the three keys, because otherwise IndexOf
            // gives -1 and that is passed to UpdateIndex.
            this.languageSetting.UpdateIndex(this.languageKeyList.IndexOf(GameController.manager.settingInfo.languageName));
        }

        private void Start()
        {
            this.languageParentItem.SetContent(() => this.languageSetting.SelectPrev(), () => this.languageSetting.SelectNext());
        }

        public override void Back(Util.NoneParamFunction callback = null)
        {
            base.Back(callback);
            ConfirmChange(callback);
        }

        public override void Confirm()
        {
            base.Confirm();
            ConfirmChange();
        }

        private void ConfirmChange(Util.NoneParamFunction callback = null)
        {
            // The alert appears only when the switch differs from the stored language; otherwise
            // ConfirmChange does nothing.
            if (this.languageSetting.curIndex != this.languageKeyList.IndexOf(GameController.manager.settingInfo.languageName))
            {
                QA.infoAlert.Show(I18NManager.instance.GetText("100002_common_461"), () =>
                {
                    QA.settingMan.SaveLanguageSetting(this.languageKeyList[this.languageSetting.curIndex]);
                    QA.msgHub.Publish(new ChangeLanguageMessage());
                    callback?.Invoke();
                }, () =>
                {
                    UnityEngine.Debug.LogError(this.languageKeyList.IndexOf(GameController.manager.settingInfo.languageName));
                    this.languageSetting.UpdateIndex(this.languageKeyList.IndexOf(GameController.manager.settingInfo.languageName));
                    callback?.Invoke();
                });
            }
        }

        public override void Reset()
        {
            base.Reset();
            // Reset goes to index 0, "cn", then saves and announces it directly without the
            // confirmation alert.
            this.languageSetting.UpdateIndex(0);
            QA.settingMan.SaveLanguageSetting(this.languageKeyList[this.languageSetting.curIndex]);
                QA.msgHub.Publish(new ChangeLanguageMessage());
        }
    }
}
