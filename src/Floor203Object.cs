/*
 * Between tasks 10606 and 106061, a click shows dialog 500325 instead of the normal click
 * handling.
 */
using UnityEngine;

/*
2帧场景，10天，振方老师诡异32，
    10部分：地板物体
*/
public class Floor203Object : ClickableObject
{
    public override void PointerClickDetailOperation()
    {
        if (QA.taskMan.HasTaskId(10606) && !QA.taskMan.HasTaskId(106061))
        {
            // 弹出对话
            QA.dialogUI.ShowDialog(500325);
            return;
        }
        base.PointerClickDetailOperation();
    }
}
