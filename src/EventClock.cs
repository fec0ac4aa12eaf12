/*
 * Maps the current section to an event id in Start, and on click runs the standard clickable
 * handling, records the article's feedback task and fires that event.
 */
using UnityEngine;

public class EventClock : ClickableObject
{
    private string taskName;

    private void Start()
    {
        switch (GameController.manager.envInfo.curSection)
        {
            case 200001:
                taskName = "B1";
                break;
            case 200002:
            // These sections, like any section not listed, leave taskName null.
            case 200003:
                break;
            case 200004:
                taskName = "D1";
                break;
            case 200005:
                taskName = "E1";
                break;
            case 200006:
                taskName = "F1";
                break;
        }
    }

    public override void PointerClickDetailOperation()
    {
        Util.ClickableOperation(BaseInfo);
        if (QA.articleMan.GetCurFeedback(id).taskId != 0)
        {
            QA.taskMan.AddTaskId(QA.articleMan.GetCurFeedback(id).taskId);
        }

        GameController.manager.eventTriggerController.HandleEventWithId(taskName);
    }
}
