using UnityEngine;
using DG.Tweening;

/// <summary>
/// Story events of day 4 (section 200005). Each case finishes its event as the other days do; the
/// follow-up steps the callers need (tasks, pages) are done by the callers themselves.
/// </summary>
public class EventTriggerDetailController_100002_200005 : EventTriggerBaseDetailController
{
    public override void HandleEvent(string eventId)
    {
        base.HandleEvent(eventId);

        switch (eventId)
        {
            case "E1":
                // The alarm clock is clicked (EventClock), as on days 3 and 5: the ringing icon
                // and the clock loop stop and the exploration music comes in.
                GameObject ringingClock = GameObject.Find("RingingClock");
                QA.showIconMan.RemoveShowIconItem(ringingClock);
                SoundManager.instance.StopEffect("Music/0 Prologue/clock");
                SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/clock", true);
                SoundManager.instance.PlayMusic("Music/5 Background/Explore background music");
                SoundManager.instance.ChangeMusicVolume(0.25f, 20);
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
            case "E9":
            {
                // ZCY opens her door, as in C16 and D13: the key turns for 3 seconds, then the
                // skeleton holds while the door swings open.
                EventE9ZCYOpenDoor eventE9ZCYOpenDoor = GameObject.Find("EventE9ZCYOpenDoor").transform.GetChild(0).GetComponent<EventE9ZCYOpenDoor>();
                GameObject zcyHomeDoor = GameObject.Find("ZCYHomeDoor");
                eventE9ZCYOpenDoor.gameObject.SetActiveFast(true);
                eventE9ZCYOpenDoor.PlayOpenDoorAnimtion();
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Take the key to open the music teacher's door", true);
                Util.DelayExecuteWithSecond(3, delegate
                {
                    SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 2/Take the key to open the music teacher's door");
                    eventE9ZCYOpenDoor.PauseAnimationState();
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/opeen door020", false, 1, 0);
                    DOTween.To(() => zcyHomeDoor.transform.localRotation, x => zcyHomeDoor.transform.localRotation = x, new Vector3(0, 0, 75), 1)
                        .SetEase(Ease.Linear)
                        .OnComplete(delegate
                        {
                            QA.eventTriggerCtrl.FinishEvent(eventId);
                        });
                });
                break;
            }
            // E5: the telephone page closed after call 300295. E7, E10, E12: tasks 300196,
            // 300222 and 300223 finished. E13: breakfast at the dining table (300191); the table
            // then adds 300250. E15: the bitter gourd was flushed; the toilet added 300250 and
            // closed the pages.
            case "E5":
            case "E7":
            case "E10":
            case "E12":
            case "E13":
            case "E15":
                QA.eventTriggerCtrl.FinishEvent(eventId);
                break;
        }
    }
}
