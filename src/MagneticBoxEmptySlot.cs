/*
 * Provides an empty stage-2 socket: using one of three tools on it installs a wire with the value
 * 0, 1 or 6, hides the socket, and publishes its index and value so that MagneticBox fills
 * currentArr. The tool id is saved in the shared "magneticBox" info, and Init replays it when the
 * panel reopens.
 */
using System.Collections.Generic;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 电磁箱UI空槽
/// </summary>
public class MagneticBoxEmptySlot : ClickableUI
{
    public Image wireImage;
    public List<Sprite> wireSpriteList;

    public int index;
    private int value;
    private MagneticBoxMidMsgInfo magneticBoxMidMsgInfo;
    public void Init()
    {
        // This is a direct lookup with a cast, so the "magneticBox" entry must already exist in
        // midMsgInfoDict.
        magneticBoxMidMsgInfo = (MagneticBoxMidMsgInfo)GameController.manager.midMsgInfoDict["magneticBox"];
        if (GameController.manager.envInfo.curSection == 200012)
        {
            gameObject.SetActiveFast(true);
        }
        // A saved socket republishes its value and hides itself. A socket with nothing saved stays
        // active and waits for a tool.
        if (magneticBoxMidMsgInfo.magneticBoxInfoDict.ContainsKey(id))
        {
            int toolid = magneticBoxMidMsgInfo.magneticBoxInfoDict[id];
            switch(toolid) {
                case 1200064:
                    value = 0;
                    wireImage.sprite = wireSpriteList[0];
                    wireImage.gameObject.SetActiveFast(true);
                    break;
                case 1200067:
                    value = 1;
                    wireImage.sprite = wireSpriteList[1];
                    wireImage.gameObject.SetActiveFast(true);
                    break;
                case 1200068:
                    value = 6;
                    wireImage.sprite = wireSpriteList[2];
                    wireImage.gameObject.SetActiveFast(true);
                    break;
            }
            QA.msgHub.Publish(new MagneticBoxEmptySlotMessage(index, value));
            gameObject.SetActiveFast(false);
        }
    }
    //对物体使用道具
    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        // Uses the same mapping from tool id to value and sprite as Init.
        base.ToolUpOperation(toolInfo);
        switch(toolInfo.id) {
            case 1200064:
                value = 0;
                wireImage.sprite = wireSpriteList[0];
                wireImage.gameObject.SetActiveFast(true);
                break;
            case 1200067:
                value = 1;
                wireImage.sprite = wireSpriteList[1];
                wireImage.gameObject.SetActiveFast(true);
                break;
            case 1200068:
                value = 6;
                wireImage.sprite = wireSpriteList[2];
                wireImage.gameObject.SetActiveFast(true);
                break;
        }
        // 7b 迷宫状态更新
        if(index == 1) {
            QA.taskMan.AddTaskId(300571);
        } else if(index == 2) {
            QA.taskMan.AddTaskId(300573);
        } else if(index == 7) {
            QA.taskMan.AddTaskId(300576);
        }
        if(QA.taskMan.HasTaskId(300571) && QA.taskMan.HasTaskId(300573) && QA.taskMan.HasTaskId(300576)) {
            QA.taskMan.AddTaskId(300577);
        }
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Install console buttons");

        // toolInfoDict must contain the tool id, otherwise the indexer throws.
        int articleId = QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId;
        GameController.manager.envInfo.HandleUsed(id, articleId, true);
        // The tool id is saved under the socket id so Init can replay it. installCount rises
        // before the publish, so the MagneticBox handler already reads the new count.
        magneticBoxMidMsgInfo.magneticBoxInfoDict[id] = toolInfo.id;
        magneticBoxMidMsgInfo.installCount ++;
        gameObject.SetActiveFast(false);
        QA.msgHub.Publish(new MagneticBoxEmptySlotMessage(index, value));
    }
}
