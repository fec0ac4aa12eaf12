/*
 * When a tool is released on the cake, the cake hides itself and starts the table UI's
 * candle-lighting sequence.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 蛋糕组件
/// </summary>
public class Cake : ClickableUI
{
    public PrologueDinnerTableUI tableUI;

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        gameObject.SetActiveFast(false);
        tableUI.LightCandles();
    }
}
