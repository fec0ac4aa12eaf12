/*
 * Reacts to task-completion messages by firing story events by task id, and to tool-refresh
 * messages by merging five listed tools into tool 1200105 once the player holds all of them. The
 * ballTipFinish field links two task ids: the tip shown for 300547 sets it when closed, and the
 * delayed action for 300549 is handed a condition that reads it.
 */
using UnityEngine;
using TinyMessenger; //解耦
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 主线任务管理
/// </summary>
public class FinishTask200015Event : MonoBehaviour
{
	private TinyMessageSubscriptionToken token;
	private TinyMessageSubscriptionToken token2;

	private bool ballTipFinish;

	void Start()
	{
		//订阅任务完成事件
		token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
		{
			switch (m.id)
			{
				//雷达模型
				case 300462:
					QA.eventTriggerCtrl.HandleEventWithId("K17");
					break;
				case 300463:
					QA.eventTriggerCtrl.HandleEventWithId("K19");
					break;
				case 300549:
					Util.DelayExecuteByMono(this, () =>
					{
						QA.eventTriggerCtrl.HandleEventWithId("K21");
						QA.interfaceUIMan.HideAllPage(null);
					}, () => { return ballTipFinish; });
					break;
				case 300547:
					QA.dialogUI.ShowTip("100004_common_213", ()=> { ballTipFinish = true; });
					break;
			}
		});

		//订阅材料工具刷新事件
		token2 = QA.msgHub.Subscribe<RefreshToolMessage>(m =>
		{
			//判定材料工具是否刷新到了保护盔甲
			var numList = new List<int>()
			{
				1200080,
				1200081,
				1200083,
				1200089,
				1200097,
			};

			// All five ids must be in the player's tool list; if any one is missing nothing
			// changes, and the partial set stays until a later refresh completes it.
			if (numList.All(t => GameController.manager.userInfo.toolIdList.Any(b => b == t)))
			{
				for (var i = 0; i < numList.Count; i++)
				{
					//待处理工具归入保护盔甲
					GameController.manager.envInfo.HandleUsed(
						QA.toolMan.toolInfoDict[1200105].articleBaseId, 
						QA.toolMan.toolInfoDict[numList[i]].articleBaseId, true);
					
					//移除归类的工具数据
					DataUtil.RemoveTool(numList[i]);
				}
				
				//存入保护盔甲
				DataUtil.AddTool(1200105);
			}
		});
	}

	void OnDestroy()
	{
		//取消订阅
		QA.msgHub.Unsubscribe(token);
		QA.msgHub.Unsubscribe(token2);
	}
}
