/*
 * Forwards five task-completion ids, each to its own story event id, through the event trigger
 * controller; other ids are ignored, and the subscription made in Start ends in OnDestroy.
 */
using UnityEngine;
using TinyMessenger; //解耦
using System;

/// <summary>
/// 主线任务管理
/// </summary>
public class FinishTask200018Event : MonoBehaviour
{
	private TinyMessageSubscriptionToken token;

	void Start()
	{
		//订阅任务完成事件
		token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
		{
			switch (m.id)
			{
				case 300424:
					QA.eventTriggerCtrl.HandleEventWithId("N1");
					break;
				case 300456:
					QA.eventTriggerCtrl.HandleEventWithId("N3");
					break;
				case 300465:
					QA.eventTriggerCtrl.HandleEventWithId("N1_1");
					break;
				case 300467:
					QA.eventTriggerCtrl.HandleEventWithId("N1_2");
					break;
				case 300649:
					QA.eventTriggerCtrl.HandleEventWithId("N6");
					break;
			}
		});
	}

	void OnDestroy()
	{
		//取消订阅
		QA.msgHub.Unsubscribe(token);
	}
}
