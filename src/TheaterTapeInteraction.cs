/*
 * Loads the tapes when a tool is used on this clickable. It records the use, disables the scroll
 * view in console mode and plays every tape's install animation. Update shows the handle group
 * once task 300567 exists, and the tip only before that and when the scroll view is not at the
 * top.
 */
using static Util;
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections.Generic;

public class TheaterTapeInteraction : ClickableUI
{
    public GameObject tipUIObj;
    public GameObject handleSelectGroupObj;
    public TheaterScrollView theaterScrollView;
    public List<TheaterTapeItem> theaterTapeItemList;

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);

        var articleBaseId = QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId;


        GameController.manager.envInfo.HandleUsed(id, articleBaseId, true);

        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            theaterScrollView.enabled = false;
        }

        for (int i = 0; i < theaterTapeItemList.Count; i++)
        {
            // Copied each iteration so every callback sees its own index; only the last one adds
            // the task.
            var index = i;
            theaterTapeItemList[i].PlayInstallTapeAnim(() =>
            {
                if (index == theaterTapeItemList.Count - 1)
                {
                    QA.taskMan.AddTaskId(300567);
                }
            });
        }

    }

    private void Update()
    {
        tipUIObj.SetActiveFast(!QA.taskMan.HasTaskId(300567) && !TheaterScrollView.isTop);
        handleSelectGroupObj.SetActiveFast(QA.taskMan.HasTaskId(300567));
    }
}
