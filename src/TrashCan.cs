/*
 * Before task 300303 exists, a click moves the object into the backpack as item 1200055. When the
 * move finishes, the callback shows the feedback's extra texts, if any, and adds its task if it is
 * nonzero. After that task exists, clicks do nothing.
 */
using UnityEngine;

/*
    2、3场景中，丢像素垃圾的垃圾桶
*/
public class TrashCan : ClickableObject
{
    public override void PointerClickDetailOperation()
    {
        // 任务300303未完成时
        if (!QA.taskMan.HasTaskId(300303))
        {
            // 将物体移动到背包中      1200055 是像素垃圾id
            Util.MoveToBackpack(transform, 1200055, true, () =>
            {
                // The null check comes before Count, so feedback without extra texts shows no tip.
                if (QA.articleMan.GetCurFeedback(id).extraTextIds != null &&
                    QA.articleMan.GetCurFeedback(id).extraTextIds.Count > 0)
                {
                    QA.dialogUI.ShowTip(QA.articleMan.GetCurFeedback(id).extraTextIds);
                }

                if (QA.articleMan.GetCurFeedback(id).taskId != 0)
                {
                    QA.taskMan.AddTaskId(QA.articleMan.GetCurFeedback(id).taskId);
                }
            });
        }
    }
}
