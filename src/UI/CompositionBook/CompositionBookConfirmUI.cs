/*
 * On enable, shows a two-option confirm dialog. The first option activates the composition book
 * object and hides this one; the second hides the book page and turns the interface exit back on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.CompositionBook
{
    public class CompositionBookConfirmUI : MonoBehaviour
    {
        public GameObject compositionBookGo;
        private void OnEnable()
        {
            SelectionConfirmUI selectionConfirmUI = GameController.manager.selectionConfirmUI;
            List<SelectionOptionInfo> optionInfoList = new List<SelectionOptionInfo>()
            {
                new SelectionOptionInfo(I18NManager.instance.GetText("100002_common_361"), delegate{

                    compositionBookGo.SetActiveFast(true);
                    gameObject.SetActive(false);
                }),

                new SelectionOptionInfo(I18NManager.instance.GetText("100002_dialog_344"), delegate{

                    QA.interfaceUIMan.HidePage("ChapterOneCompositionBook");
                    QA.interfaceUIMan.SetExitState(true);
                })
            };

            selectionConfirmUI.Show(optionInfoList);
        }
    }

}
