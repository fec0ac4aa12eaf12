/*
 * In section 200011, runs the base click handling, then waits 0.5 s and until no interface page is
 * open. It then fires event G3 if task 10603 is absent and 300379 exists. Other sections run only
 * the base handling.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;

/*
2帧场景，10天，振方老师诡异32，
    9部分 控制柜点击
*/
public class ZCYCabinetObject : ClickableObject
{
    public override async void PointerClickDetailOperation()
    {
        if (GameController.manager.envInfo.curSection == 200011)
        {
            // 执行基类物体反馈、任务执行
            base.PointerClickDetailOperation();
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            await UniTask.WaitUntil(() => QA.interfaceUIMan.activePageStack.Count <= 0);
            // 直到回到 系统画面后执行弹框
            if (GameController.manager.envInfo.curSection == 200011 && !QA.taskMan.HasTaskId(10603) && QA.taskMan.HasTaskId(300379))
            {
                GameController.manager.eventTriggerController.HandleEventWithId("G3");
            }
        }
        else
        {
            base.PointerClickDetailOperation();
        }
    }
}
