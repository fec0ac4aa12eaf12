/*
 * After the base tool handling, hides the wash page and fires event D18.
 */
using DG.Tweening;
using UnityEngine;

public class WashingSinkUI : ClickableUI
{
    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        QA.interfaceUIMan.HidePage("ChapterOneWashVegetable");
        QA.eventTriggerCtrl.HandleEventWithId("D18");
    }
}
