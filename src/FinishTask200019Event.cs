/*
 * Subscribes to task-completion messages with an empty handler, so no message has any effect, and
 * unsubscribes in OnDestroy.
 */
using UnityEngine;
using TinyMessenger; //解耦
using System;

/// <summary>
/// 主线任务管理
/// </summary>
public class FinishTask200019Event : MonoBehaviour
{
	private TinyMessageSubscriptionToken token;

	void Start()
	{
		//订阅任务完成事件
		token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
		{
		});
	}

	void OnDestroy()
	{
		//取消订阅
		QA.msgHub.Unsubscribe(token);
	}
}
