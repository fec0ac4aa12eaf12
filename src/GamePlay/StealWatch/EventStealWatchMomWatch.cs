/*
 * Fires event F13 on the first frame the EventStealWatchZCY stealAnimation is within 3.5 units of
 * this object's parent on the x axis; isInRange then stops all further checks.
 */
using UnityEngine;

namespace GamePlay.StealWatch
{
    public class EventStealWatchMomWatch : MonoBehaviour
    {
        bool isInRange;

        void Update()
        {
            
            if (!isInRange)
            {
                if (EventStealWatchZCY.instance != null)
                {
                    if (Mathf.Abs(EventStealWatchZCY.instance.stealAnimation.transform.position.x - transform.parent.position.x) < 3.5f)
                    {
                        QA.eventTriggerCtrl.HandleEventWithId("F13");
                        isInRange = true;
                    }
                }
            }
        }
    }
}
