/*
 * Each time this object is enabled, it shows a two-option selection through the shared
 * SelectionConfirmUI. The first option activates homeworkGo and blocks exiting on the cached
 * keystroke layer. In console mode it also shows the virtual mouse. The second option hides the
 * "ChapterOneHomework" page and allows exiting again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UI.Homework
{
    public class HomeworkConfirmUI : MonoBehaviour
    {
        public GameObject homeworkGo;
        
        private KeystrokeLayer layer;

        private void Start()
        {
            // The layer lookup is deferred. The second delegate tests whether FindBaseUILayer
            // finds a layer, and the first stores it in layer.
            Util.DelayExecuteByMono(this, () =>
            {
                layer = KeystrokeManager.FindBaseUILayer(transform);
            }, () =>
            {
                return KeystrokeManager.FindBaseUILayer(transform) != null;
            });
        }

        private void OnEnable()
        {
            SelectionConfirmUI selectionConfirmUI = GameController.manager.selectionConfirmUI;
            List<SelectionOptionInfo> options = new List<SelectionOptionInfo>();
            options.Add(new SelectionOptionInfo(I18NManager.instance.GetText("100002_dialog_398"), () =>
            {
                homeworkGo.SetActiveFast(true);
                QA.interfaceUIMan.SetExitState(false, layer);
                if (GameController.manager.operatingMode == OperatingMode.Console)
                    QA.virtualMouseUI.SetFadeState(1, 0);
            }));
            options.Add(new SelectionOptionInfo(I18NManager.instance.GetText("100002_dialog_344"), () =>
            {
                QA.interfaceUIMan.HidePage("ChapterOneHomework");
                QA.interfaceUIMan.SetExitState(true);
            }));
            selectionConfirmUI.Show(options);
        }

        private void OnDisable()
        {
            // Hides the virtual mouse whenever this object is disabled, whichever option led
            // there.
            QA.virtualMouseUI.SetFadeState(0, 0);
        }
    }
}
