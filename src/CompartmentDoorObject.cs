/*
 * A click raises event I9 only while task 10808 is held and task 300363 is not.
 */
using UnityEngine;


public class CompartmentDoorObject : ClickableObject
{
    public override void PointerClickDetailOperation()
    {
        if (QA.taskMan.HasTaskId(10808) && !QA.taskMan.HasTaskId(300363))
        {
            GameController.manager.eventTriggerController.HandleEventWithId("I9");
        }
    }
}
