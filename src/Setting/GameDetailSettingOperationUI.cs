/*
 * Operation-mode settings page. A switch row picks the mode, and each change shows only the tip
 * object at the chosen index and saves the mode. Reset returns to mode 0.
 */
using System.Collections.Generic;
using UnityEngine;
using static QA;

namespace Setting
{
    public class GameDetailSettingOperationUI : GameDetailSettingBaseUI
    {
        public List<GameObject> operationTipsGoList;
        public GameDetailSettingSwitchSetting operationSetting;
        public GameDetailSettingItem operationParentItem;
        
        /// <summary>
        /// OnEnable runs before Start on first activation, when the change callback is not yet set.
        /// firstIn skips that load so that Start's UpdateIndex, made after the callback is set,
        /// shows the matching tip and saves.
        /// </summary>
        private bool firstIn = true;

        private void OnEnable()
        {
            if (!firstIn)
                this.operationSetting.UpdateIndex(GameController.manager.settingInfo.operationMode);
        }

        private void Start()
        {
            this.operationSetting.SetValueChangeCallback(() =>
            {
                var curIndex = this.operationSetting.curIndex;
                for (var i = 0; i < this.operationTipsGoList.Count; i++)
                {
                    this.operationTipsGoList[i].SetActiveFast(i == curIndex);
                }
                //将这些值传回存储器
               QA.settingMan.SaveHandleSetting(curIndex);
                
            });
            
            this.operationSetting.UpdateIndex(GameController.manager.settingInfo.operationMode);
            this.operationParentItem.SetContent(() => this.operationSetting.SelectPrev(),
                () => this.operationSetting.SelectNext());
            firstIn = false;
        }

        public override void Reset()
        {
            base.Reset();
            // The explicit save covers a reset when the index was already 0, because the callback
            // does not fire in that case.
            operationSetting.UpdateIndex(0);
                QA.settingMan.SaveHandleSetting(operationSetting.curIndex);
        }
    }
}
