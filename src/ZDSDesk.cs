/*
 * A desk that, when the PlayerPowerLine tool is used on it, shows a dialog and adds that same tool
 * id through DataUtil.
 */
using UnityEngine;

/// <summary>
/// 张道森课桌
/// </summary>
public class ZDSDesk : ClickableUI
{
    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        if (toolInfo.id == (int)ToolType.PlayerPowerLine)
        {
            QA.dialogUI.ShowDialog((int)DialogContentID.DeskDialog);
            DataUtil.AddTool((int)ToolType.PlayerPowerLine);
        }
    }
}
