/*
 * Subscribes to task-completion messages in Start and unsubscribes in OnDestroy; the handler's
 * switch has no cases, so every id is ignored.
 */
using UnityEngine;
using TinyMessenger; //解耦
using System;

/// <summary>
/// 主线任务管理
/// </summary>
public class FinishTask200014Event : MonoBehaviour
{
	private TinyMessageSubscriptionToken token;

	void Start()
	{
		//订阅任务完成事件
		token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
		{
			switch (m.id)
			{
			}
		});
	}

	void OnDestroy()
	{
		//取消订阅
		QA.msgHub.Unsubscribe(token);
	}
}
