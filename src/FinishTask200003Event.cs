/*
 * While the component is enabled, it maps three finished-task ids to event-trigger ids. It fires
 * A14 when PrologueDinnerTableUI is hidden and task 300274 is held. Subscribing in OnEnable and
 * unsubscribing in OnDisable leaves one pair of subscriptions active for each enabled period.
 */
using UnityEngine;
using TinyMessenger;

public class FinishTask200003Event : MonoBehaviour
{
    TinyMessageSubscriptionToken token1;
    TinyMessageSubscriptionToken token2;

    void OnEnable()
    {
        token1 = QA.msgHub.Subscribe<FinishTaskMessage>((m) =>
        {
            switch (m.id)
            {
                case 300118:
                    QA.eventTriggerCtrl.HandleEventWithId("A1");
                    break;
                case 300125:
                    QA.eventTriggerCtrl.HandleEventWithId("A3");
                    break;
                case 300124:
                    QA.eventTriggerCtrl.HandleEventWithId("A6_1");
                    break;
                default:
                    break;
            }
        });
        token2 = QA.msgHub.Subscribe<HideInterfaceMessage>((m) =>
        {
            // A14 needs both the matching interface id and task 300274. Either one alone does
            // nothing.
            if (m.id == "PrologueDinnerTableUI")
            {
                if (QA.taskMan.HasTaskId(300274))
                {
                    QA.eventTriggerCtrl.HandleEventWithId("A14");
                }
            }
        });
    }

    /// <summary>
    /// Unsubscribes in OnDisable; OnEnable subscribes again when the object is re-enabled.
    /// </summary>
    private void OnDisable()
    {
        QA.msgHub.Unsubscribe(token2);
        QA.msgHub.Unsubscribe(token1);
    }
}
