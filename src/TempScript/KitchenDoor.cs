/*
 * Blocks the door's normal click behaviour and shows dialog 500189 while task 300292 is present
 * and task 300289 is not.
 */
using UnityEngine;

namespace TempScript
{
    public class KitchenDoor : ClickableObject
    {
        public override void PointerClickDetailOperation()
        {
            if (QA.taskMan.HasTaskId(300292) && !QA.taskMan.HasTaskId(300289))
            {
                QA.dialogUI.ShowDialog(500189);
                return;
            }

            base.PointerClickDetailOperation();
        }
    }
}
