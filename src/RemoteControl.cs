/*
 * Shows a remote control that flips between its front and its back, where the battery box is, on
 * each click. The side shown comes from whether a per-section task id is held, so Init redraws
 * after every toggle. Flipping is refused while the battery box has canRevert false, and on
 * disable the task is removed so the control reopens on its front.
 */
using InControl;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RemoteControl : ClickableUI
{
    public Image batteryBoxImage;
    public Image remoteControlImage;
    public Sprite remoteControlBackSprite;
    public Sprite remoteControlSprite;
    public Image batteryImage1;
    public Image batteryImage2;
    public RemoteControlBatteryBox remoteControlBatteryBox;
    public GameObject remoteControlInnerObj;

    private RemoteControlMidMsgInfo remoteControlMidMsgInfo;

    private void OnEnable()
    {
        // Record under the "remoteControl" key, also read by RemoteControlBatteryBox; setting
        // showTutorial means the teaching page appears only the first time in chapter 100002.
        remoteControlMidMsgInfo = DataUtil.GetMidMsgInfo<RemoteControlMidMsgInfo>("remoteControl");

        if (GameController.manager.envInfo.curChapter == 100002 && !remoteControlMidMsgInfo.showTutorial)
        {
            remoteControlMidMsgInfo.showTutorial = true;
            QA.normalUIMan.ShowPage(NormalUIType.TeachingUI, new Dictionary<string, string>() { { "type", "RemoteControl" } });
        }

        Init();
    }


    private void Init()
    {
        // Holding the revert task means back side: battery box visible and inner object hidden.
        if (QA.taskMan.HasTaskId(GetRevertTaskId()))
        {
            remoteControlImage.sprite = remoteControlBackSprite;
            batteryBoxImage.gameObject.SetActiveFast(true);
            remoteControlInnerObj.SetActiveFast(false);
        }
        else
        {
            remoteControlImage.sprite = remoteControlSprite;
            batteryBoxImage.gameObject.SetActiveFast(false);
            batteryImage1.gameObject.SetActiveFast(false);
            batteryImage2.gameObject.SetActiveFast(false);
            remoteControlInnerObj.SetActiveFast(true);
        }
    }

    public override void PointerClickDetailOperation()
    {
        if(!remoteControlBatteryBox.canRevert)
        {
            return;
        }
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/tv on01");
        int id = GetRevertTaskId();
        // Toggles the task, which is what decides the side Init draws.
        if (QA.taskMan.HasTaskId(id))
        {
            QA.taskMan.RemoveTask(id);
        }
        else
        {
            QA.taskMan.AddTaskId(id);
        }
        Init();
    }

    private int GetRevertTaskId()
    {
        // Outside chapter 100002, and for sections not listed below, the id is 0.
        if(GameController.manager.envInfo.curChapter != 100002)
        {
            return 0;
        }
        switch (GameController.manager.envInfo.curSection)
        {
            case 200001:
                return 300581;
            case 200002:
                return 300582;
            case 200004:
                return 300583;
            case 200005:
                return 300584;
            case 200006:
                return 300585;
            default:
                return 0;
        }
    }

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
    }
    private void OnDisable()
    {
        // Drops the back-side state so the next OnEnable starts on the front.
        QA.taskMan.RemoveTask(GetRevertTaskId());
    }
}

public class RemoteControlMidMsgInfo : ToObjectInfo
{
    public int batteryCount;
    public bool showTutorial;
    
    /// <summary>
    /// Fills both fields from a JSON object that has batteryCount and showTutorial keys.
    /// </summary>
    public override void ParseData(string str)
    {
        JsonData jsonData = JsonMapper.ToObject(str);
        batteryCount = (int)jsonData["batteryCount"];
        showTutorial = (bool)jsonData["showTutorial"];
    }
}
