/*
 * Loads event definitions from JSON text assets and decides whether an event may play: every
 * prerequisite task id must be recorded and the finish task id must not be. A permitted event is
 * passed to Util.DelayExecute together with a condition that checks the UI is idle. The delayed
 * body hands the same id to each per-event detail controller in a fixed order. FinishEvent records
 * the finish task and clears isInEvent. Init must run before any lookup, because eventDict is only
 * filled there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class EventInfo
{
    public string id;

    /// <summary>
    /// Task ids that must all be recorded before the event counts as available; an empty list means
    /// no prerequisite.
    /// </summary>
    public List<int> preTaskIdList = new List<int>();
    /// <summary>
    /// The event stops qualifying once this task id is recorded; FinishEvent is what adds it.
    /// </summary>
    public int finishTaskId;
}

public class EventTriggerController
{
    /// <summary>
    /// Keyed by event id and filled only by Init.
    /// </summary>
    public Dictionary<string, EventInfo> eventDict = new Dictionary<string, EventInfo>();

    /// <summary>
    /// Set when the delayed body in HandleEvent runs and cleared by FinishEvent.
    /// </summary>
    public bool isInEvent;
    public bool initFinish;

    public EventTriggerDetailController_100001_200003 eventTriggerDetailController_100001_200003 = new EventTriggerDetailController_100001_200003();
    public EventTriggerDetailController_100002_200001 eventTriggerDetailController_100002_200001 = new EventTriggerDetailController_100002_200001();
    public EventTriggerDetailController_100002_200002 eventTriggerDetailController_100002_200002 = new EventTriggerDetailController_100002_200002();
    public EventTriggerDetailController_100002_200004 eventTriggerDetailController_100002_200004 = new EventTriggerDetailController_100002_200004();
    public EventTriggerDetailController_100002_200005 eventTriggerDetailController_100002_200005 = new EventTriggerDetailController_100002_200005();
    public EventTriggerDetailController_100002_200006 eventTriggerDetailController_100002_200006 = new EventTriggerDetailController_100002_200006();
    public EventTriggerDetailController_100003_200011 eventTriggerDetailController_100003_200011 = new EventTriggerDetailController_100003_200011();
    public EventTriggerDetailController_100003_200012 eventTriggerDetailController_100003_200012 = new EventTriggerDetailController_100003_200012();
    public EventTriggerDetailController_100003_200013 eventTriggerDetailController_100003_200013 = new EventTriggerDetailController_100003_200013();
    public EventTriggerDetailController_100004_200014 eventTriggerDetailController_100004_200014 = new EventTriggerDetailController_100004_200014();
    public EventTriggerDetailController_100004_200015 eventTriggerDetailController_100004_200015 = new EventTriggerDetailController_100004_200015();
    public EventTriggerDetailController_100004_200016 eventTriggerDetailController_100004_200016 = new EventTriggerDetailController_100004_200016();
    public EventTriggerDetailController_100004_200017 eventTriggerDetailController_100004_200017 = new EventTriggerDetailController_100004_200017();
    public EventTriggerDetailController_100004_200018 eventTriggerDetailController_100004_200018 = new EventTriggerDetailController_100004_200018();
    public EventTriggerDetailController_100005_200019 eventTriggerDetailController_100005_200019 = new EventTriggerDetailController_100005_200019();

    public void Init()
    {
        // Each text asset under Event/Data is parsed as a JSON array of objects with id,
        // preTaskIds and finishTaskId.
        var jsonFiles = Resources.LoadAll<TextAsset>(@"Event/Data");
        foreach (var jsonFile in jsonFiles)
        {
            var json_arr = JsonMapper.ToObject(jsonFile.text);

            for (int i = 0; i < json_arr.Count; i++)
            {
                EventInfo info = new EventInfo();
                info.id = (String)json_arr[i]["id"];

                JsonData jd = json_arr[i]["preTaskIds"];
                for(int j = 0; j < jd.Count; j++)
                {
                    info.preTaskIdList.Add((int)jd[j]);
                }

                info.finishTaskId = (int)json_arr[i]["finishTaskId"];
                // Assignment through the indexer means a repeated id, within a file or across
                // files, replaces the earlier entry; the last one loaded wins.
                eventDict[info.id] = info;
            }
        }

        initFinish = true;
    }

    /// <summary>
	/// 播放事件
	/// </summary>
	/// <param name="eventId">事件id</param>
	public void HandleEventWithId(string eventId)
	{
		if (IsInEventWithId(eventId))
		{
            HandleEvent(eventId);
		}
	}

    public bool IsInEventWithId(string eventId)
    {
        bool isInPreTaskIdsRange = true;
        // The id must already be in eventDict, or the indexer throws KeyNotFoundException.
        for (int i = 0; i < eventDict[eventId].preTaskIdList.Count; i++)
        {
            if (!QA.taskMan.HasTaskId(eventDict[eventId].preTaskIdList[i]))
            {
                isInPreTaskIdsRange = false;
                break;
            }
        }

        // Example: preTaskIds [1, 2] and finishTaskId 3; with tasks 1 and 2 recorded and 3 not,
        // this returns true; once 3 is recorded it returns false.
        if (isInPreTaskIdsRange && !QA.taskMan.HasTaskId(eventDict[eventId].finishTaskId))
        {
            return true;
        }
        return false;
    }

    void HandleEvent(string eventId)
    {
        // The second lambda is the condition handed to Util.DelayExecute; it is true only when no
        // page is showing and the active page stack is empty.
        Util.DelayExecute(() =>
        {
            isInEvent = true;

            QA.msgHub.Publish(new CurEventMessage(eventId));

            // Each detail controller receives the same id in this fixed order; whether it acts on
            // that id is decided inside its own HandleEvent.
            eventTriggerDetailController_100001_200003.HandleEvent(eventId);
            eventTriggerDetailController_100002_200001.HandleEvent(eventId);
            eventTriggerDetailController_100002_200002.HandleEvent(eventId);
            eventTriggerDetailController_100002_200004.HandleEvent(eventId);
            eventTriggerDetailController_100002_200005.HandleEvent(eventId);
            eventTriggerDetailController_100002_200006.HandleEvent(eventId);
            eventTriggerDetailController_100003_200011.HandleEvent(eventId);
            eventTriggerDetailController_100003_200012.HandleEvent(eventId);
            eventTriggerDetailController_100003_200013.HandleEvent(eventId);
            eventTriggerDetailController_100004_200014.HandleEvent(eventId);
            eventTriggerDetailController_100004_200015.HandleEvent(eventId);
            eventTriggerDetailController_100004_200016.HandleEvent(eventId);
            eventTriggerDetailController_100004_200017.HandleEvent(eventId);
            eventTriggerDetailController_100004_200018.HandleEvent(eventId);
            eventTriggerDetailController_100005_200019.HandleEvent(eventId);
        },
        ()=> {
            return !QA.interfaceUIMan.isShowingPage && QA.interfaceUIMan.activePageStack.Count == 0;
        });
    }

    public void FinishEvent(string eventId)
    {
        // Looks up the finish id through the global GameController.manager controller rather than
        // through this instance's eventDict.
        QA.taskMan.AddTaskId(GameController.manager.eventTriggerController.eventDict[eventId].finishTaskId);

        isInEvent = false;
    }
}
