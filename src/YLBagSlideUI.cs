/*
 * When no dialog is open, a click shows dialog 500743; after it closes, this records task 300439
 * and runs the base click handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class YLBagSlideUI : ClickableUI
{
    public override void PointerClickDetailOperation()
    {
        if (!QA.dialogUI.gameObject.activeInHierarchy)
        {
            QA.dialogUI.ShowDialog(500743, () =>
            {
                QA.taskMan.AddTaskId(300439);
                base.PointerClickDetailOperation();
            });
        }
    }
}
