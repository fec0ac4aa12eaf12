/*
 * Maps two task-completion ids to story events, and for 300503 first hides the
 * ChapterThreeElectricBrake page before triggering L4_1; the subscription is released in
 * OnDestroy.
 */
using UnityEngine;
using TinyMessenger; //解耦
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// 主线任务管理
/// </summary>
public class FinishTask200016Event : MonoBehaviour
{
	private TinyMessageSubscriptionToken token;

	void Start()
	{
		//订阅任务完成事件
		token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
		{
			switch (m.id)
			{
				case 300459://L7
					QA.eventTriggerCtrl.HandleEventWithId("L7");
					break;
				case 300503://停车制动操作页面完成，隐藏页面，播放L4_1对话
					QA.interfaceUIMan.HidePage("ChapterThreeElectricBrake", null, false);
					QA.eventTriggerCtrl.HandleEventWithId("L4_1");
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
