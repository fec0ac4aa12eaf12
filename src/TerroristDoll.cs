/*
 * On closing, records task 300360 and fires event trigger "I2".
 */
using UnityEngine;

public class TerroristDoll : BaseInterfaceUI
{
    protected override void OnDisable()
    {
        base.OnDisable();
        QA.taskMan.AddTaskId(300360);
        QA.eventTriggerCtrl.HandleEventWithId("I2");
    }
}
