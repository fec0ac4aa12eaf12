/*
 * A notice that, one second after a click, shows a tip only if the detail page is still open.
 */
using UnityEngine;

/// <summary>
/// 张道森的校内通知
/// </summary>
public class ZDSNotification : ClickableUI
{
    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        Util.DelayExecuteWithSecond(1f, delegate
        {
            // Checked after the delay, so closing the page within that second suppresses the tip.
            if (GameController.manager.detailPageUI.gameObject.activeInHierarchy)
            {
                QA.dialogUI.ShowTip("100004_common_188");
            }
        });
    }
}
