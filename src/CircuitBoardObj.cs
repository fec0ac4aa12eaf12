/*
 * In section 200012 a click shows one of two tips, picked by whether id is 800269, and runs the
 * base click handling only from the tip's callback; in other sections the base handling runs at
 * once.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

//操作监控系统 点击前面的控制台
public class CircuitBoardObj : ClickableObject
{
    /// <summary>
    /// 线路板1隐藏
    /// </summary>
    public GameObject circuitBoardObj;

    public override void PointerClickDetailOperation()
    {
        if (GameController.manager.envInfo.curSection == 200012)
        {
            if (id == 800269)
            {
                QA.dialogUI.ShowTip("100004_common_230",()=>
                {
                    base.PointerClickDetailOperation();
                });
            }
            else
            {
                QA.dialogUI.ShowTip("100004_common_231",()=>
                {
                    base.PointerClickDetailOperation();
                });
            }

            // Runs without waiting for the tip, so the board is hidden and its state registered
            // while the tip still shows.
            circuitBoardObj.SetActiveFast(false);
            GameController.manager.envInfo.RegisterModelState(circuitBoardObj.transform.name, false);
        }
        else
        {
            base.PointerClickDetailOperation();
        }
    }
}
