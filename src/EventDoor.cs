/*
 * Runs the base click handling, then fires event B2 only in section 200001.
 */
using UnityEngine;

public class EventDoor : ClickableObject
{
    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        int sectionId = GameController.manager.envInfo.curSection;
        if (sectionId == 200001)
        {
            GameController.manager.eventTriggerController.HandleEventWithId("B2");
        }
    }
}
