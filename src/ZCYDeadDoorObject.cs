/*
 * In section 200013, before task 300363 exists, a click shows the game end UI instead of the
 * normal handling.
 */
using UnityEngine;

/*
2帧场景，10天，振方老师诡异32，
    11 部分 亡灵诅咒木门
*/
public class ZCYDeadDoorObject : ClickableObject
{
    public override void PointerClickDetailOperation()
    {
        var isXZ101 = false;
        // 在该场景且任务300363未完成时判断为真
        if (GameController.manager.envInfo.curSection == 200013 && !QA.taskMan.HasTaskId(300363))
        {
            isXZ101 = true;
        }
        if (isXZ101)
        {
            GameController.manager.gameEndUI.Show(null);
            return;
        }

        base.PointerClickDetailOperation();
    }
}
