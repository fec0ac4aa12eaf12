/*
 * Holds up to two batteries for the remote control. Dropping a battery tool adds one, and the
 * insertion that fills the box shows a tip whose callback turns the TV on. A click removes the
 * most recently added battery back to the backpack. batteryCount in the shared "remoteControl"
 * record decides how many battery objects show, while batteryList keeps tool ids in insertion
 * order and is rebuilt on enable from the room object's used article list, so both must stay the
 * same length.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RemoteControlBatteryBox : ClickableUI
{
    public List<GameObject> batteryGoList = new List<GameObject>();
    /// <summary>
    /// Tool ids of inserted batteries, oldest first; removal always takes the last entry.
    /// </summary>
    public List<int> batteryList = new List<int>();
    /// <summary>
    /// Read by RemoteControl to block flipping while a removed battery is moving to the backpack.
    /// </summary>
    public bool canRevert = true;
    public RemoteControlMidMsgInfo remoteControlMidMsg;

    private void OnEnable()
    {
        remoteControlMidMsg = DataUtil.GetMidMsgInfo<RemoteControlMidMsgInfo>("remoteControl");
        Debug.LogError(remoteControlMidMsg.batteryCount);
        SetBatteryStatus();
        batteryList.Clear();
        if(GameController.manager.envInfo.roomObjectInfoDict.ContainsKey(id))
        {
            // Each used article base id is mapped back to its tool id, so removal can return the
            // same tool to the backpack.
            foreach (int articleBaseId in GameController.manager.envInfo.roomObjectInfoDict[id].usedInfoList)
            {
                ToolInfo toolInfo = QA.toolMan.FindToolByArticleBaseId(articleBaseId);
                batteryList.Add(toolInfo.id);
            }
        }
    }

    public void SetBatteryStatus()
    {
        for(int i  = 0; i < batteryGoList.Count; i++)
        {
            // The first batteryCount objects are active; for example, a count of 1 with two
            // objects shows only index 0.
            batteryGoList[i].SetActiveFast(i < remoteControlMidMsg.batteryCount);
        }
    }

    public override bool SpecialJudge(ToolInfo toolInfo)
    {
        // True exactly when both slots are full.
        return remoteControlMidMsg.batteryCount == 2;
    }

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        if (remoteControlMidMsg.batteryCount >= 2)
        {
            return;
        }
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Clicksound6");
        batteryList.Add(toolInfo.id);
        remoteControlMidMsg.batteryCount++;
        // Records the article as used on this object, which is what OnEnable later reads back into
        // batteryList.
        GameController.manager.envInfo.HandleUsed(id, QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId, true);
        SetBatteryStatus();
        // Only the insertion that reaches two runs the TV steps, and they wait for the tip's
        // callback.
        if (remoteControlMidMsg.batteryCount == 2)
        {
            QA.dialogUI.ShowTip("100002_common_513", () =>
            {
                GameObject.Find("EventTVScreenSnow").transform.GetChild(0).gameObject.SetActiveFast(true);
                GameController.manager.envInfo.RegisterModelState("EventTVScreenSnow", true);
                DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("watchTV").key = true;
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Key tone");
                QA.taskMan.AddTaskId(GetOpenTVTaskId());
                QA.interfaceUIMan.HideAllPage();
            });
        }
    }

    private int GetOpenTVTaskId()
    {
        if (GameController.manager.envInfo.curChapter != 100002)
        {
            return 0;
        }
        switch (GameController.manager.envInfo.curSection)
        {
            case 200001:
                return 300588;
            case 200002:
                return 300589;
            case 200004:
                return 300590;
            case 200005:
                return 300591;
            case 200006:
                return 300592;
            default:
                return 0;
        }
    }

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        if(remoteControlMidMsg.batteryCount <= 0)
        {
            return;
        }
        Debug.LogError("remoteControlMidMsg.batteryCount : " +remoteControlMidMsg.batteryCount);
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Take out the battery");
        canRevert = false;
        remoteControlMidMsg.batteryCount--;
        // Example: batteryList [a, b] with count 2 becomes [a] with count 1, and b's article is
        // marked unused.
        int index = batteryList.Count - 1;
        int backpackToolId = batteryList[index];
        int articleBaseId = QA.toolMan.toolInfoDict[backpackToolId].articleBaseId;
        GameController.manager.envInfo.HandleUsed(id, articleBaseId, false);
        batteryList.RemoveAt(index);
        // The only state changed inside the callback is redisplay, tint reset, re-allowing flips
        // and withdrawing the open-TV task; count and list are already updated.
        Util.MoveToBackpack(batteryGoList[index].transform, backpackToolId, false, () =>
        {
            canRevert = true;
            SetBatteryStatus();
            for (int i = 0; i < batteryGoList.Count; i++)
            {
                batteryGoList[i].GetComponent<Image>().color = Color.white;
            }
            QA.taskMan.RemoveTask(GetOpenTVTaskId());
        });
    }
}
