/*
 * In section 200002 the click runs the full base handling; elsewhere only Util.ClickableOperation
 * runs.
 */
using UnityEngine;

public class EventTV : ClickableObject
{
    public override void PointerClickDetailOperation()
    {
        //求隔间事件
        if (GameController.manager.envInfo.curSection == 200002)
        {
            base.PointerClickDetailOperation();
        }
        else
        {
            //粽子事件
            Util.ClickableOperation(BaseInfo);
        }
    }
}
