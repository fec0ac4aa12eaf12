/*
 * Records task 300547 on click, but only while the dialog UI is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class YLBagBallUI : ClickableUI
{
    public override void PointerClickDetailOperation()
    {
        if (!QA.dialogUI.gameObject.activeInHierarchy)
        {
            QA.taskMan.AddTaskId(300547);
        }
    }
}
