/*
 * Fires event F11 once, when the EventStealWatchZCY stealAnimation comes within 2 units of this
 * object on the x axis only, so height difference is ignored.
 */
using UnityEngine;

namespace GamePlay.StealWatch
{
    public class EventStealWatchPotato : MonoBehaviour
    {
        bool isOnGround;
        void Update()
        {
            if (!isOnGround && EventStealWatchZCY.instance != null)
            {
                if (Mathf.Abs(EventStealWatchZCY.instance.stealAnimation.transform.position.x - transform.position.x) < 2f)
                {
                    QA.eventTriggerCtrl.HandleEventWithId("F11");
                    isOnGround = true;
                }
            }
        }
    }
}
