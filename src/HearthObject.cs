/*
 * In sections 200005 and 200006, a click adds the feedback's task when it is nonzero and moves the
 * hearth to the backpack as item 1200048, skipping the base handling. Elsewhere the base handling
 * runs.
 */
using UnityEngine;

/*
    3场景中，壁炉模型
*/
public class HearthObject : ClickableObject
{
    public override void PointerClickDetailOperation()
    {
        // 还在熊孩子那
        if (GameController.manager.envInfo.curSection == 200005 || GameController.manager.envInfo.curSection == 200006)
        {
            if (QA.articleMan.GetCurFeedback(id).taskId != 0)
            {
                QA.taskMan.AddTaskId(QA.articleMan.GetCurFeedback(id).taskId);
            }
            Util.MoveToBackpack(transform, 1200048, true);
            return;
        }
        // 拿到书后
        base.PointerClickDetailOperation();
    }


}
