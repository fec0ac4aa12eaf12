/*
 * Handles a tool being released on the toilet. After 0.68 seconds it plays a flush sound, and only
 * in sections 200005 or 200006 it counts a dump in the bitter-gourd message info, adds a task and
 * moves the story on. Two or more counted dumps unlock an achievement.
 */
using UnityEngine;

public class ClosestoolUI : ClickableUI
{
    //马桶子类型
    private BitterGourdMidMsgInfo bitterGourdInfo;

    private void OnEnable()
    {
        // Read again on every enable, so the delayed callback updates the entry stored under
        // "bitterGourd".
        bitterGourdInfo = DataUtil.GetMidMsgInfo<BitterGourdMidMsgInfo>("bitterGourd");
    }

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);

        Util.DelayExecuteWithSecond(0.68f, () =>
        {
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Flush the toilet", false);

            if (GameController.manager.envInfo.curSection == 200005)
            {
                bitterGourdInfo.dumpCount++;
                QA.taskMan.AddTaskId(300250);
                QA.interfaceUIMan.HideAllPage();
                QA.eventTriggerCtrl.HandleEventWithId("E15");
            }
            if (GameController.manager.envInfo.curSection == 200006)
            {
                bitterGourdInfo.dumpCount++;
                QA.taskMan.AddTaskId(300251);
                QA.dialogUI.ShowDialog(500168);
            }
            if (bitterGourdInfo.dumpCount >= 2)
            {
                GameController.manager.steamAchi.UnlockAchievements("Stubborn As A Mule");
            }
        });
    }
}
