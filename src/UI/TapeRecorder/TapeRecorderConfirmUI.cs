/*
 * Each time this object is enabled, it shows a two-option selection. The first option hides this
 * object and runs the callback set by SetContent. The second adds tool 1200007, hides this object
 * and allows exiting again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UI.TapeRecorder
{
    public class TapeRecorderConfirmUI : MonoBehaviour
    {
        private Util.NoneParamFunction callback = null;

        private void OnEnable()
        {
            SelectionConfirmUI selectionConfirmUI = GameController.manager.selectionConfirmUI;
            List<SelectionOptionInfo> options = new List<SelectionOptionInfo>();
            options.Add(new SelectionOptionInfo(I18NManager.instance.GetText("100002_common_360"), () =>
            {
                gameObject.SetActive(false);
                // The callback is read when the option is chosen, so SetContent can be called
                // after activation, as TapeRecorder does.
                callback?.Invoke();
            }));
            options.Add(new SelectionOptionInfo(I18NManager.instance.GetText("100002_dialog_344"), () =>
            {
                DataUtil.AddTool(1200007);
                gameObject.SetActiveFast(false);
                QA.interfaceUIMan.SetExitState(true);
            }));
            selectionConfirmUI.Show(options);
        }

        public void SetContent(Util.NoneParamFunction callback)
        {
            this.callback = callback;
        }
    }
}
