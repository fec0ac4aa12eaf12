/*
 * On start, subscribes to finished-task messages to start event I1, and to tool refresh messages
 * that merge four tools into tool 1200107. It then hides certain objects in scene 202 when task
 * 300363 is already recorded. Both subscriptions are released on destroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishTask200013Event : MonoBehaviour
{
	TinyMessenger.TinyMessageSubscriptionToken token, token2;

	void Start()
	{
		token = QA.msgHub.Subscribe<FinishTaskMessage>((m) =>
		{
			switch(m.id)
			{
				case 300387:
					QA.eventTriggerCtrl.HandleEventWithId("I1");
					break;
			}
		});

		token2 = QA.msgHub.Subscribe<RefreshToolMessage>((m) =>
		{
			List<int> ls = new List<int>();
			ls.Add(1200061);
			ls.Add(1200063);
			ls.Add(1200078);
			ls.Add(1200072);
			var toolIdList = ls;

			// The merge runs only when the user holds all four ids. Each one is recorded as used
			// against 1200107's article and then removed, and 1200107 is added once after the
			// loop.
			if(toolIdList.All(t => GameController.manager.userInfo.toolIdList.Any(tool => tool == t)))
			{
				for(int i = 0; i < toolIdList.Count; i++)
				{
					GameController.manager.envInfo.HandleUsed(QA.toolMan.toolInfoDict[1200107].articleBaseId, QA.toolMan.toolInfoDict[toolIdList[i]].articleBaseId, true);
					DataUtil.RemoveTool(toolIdList[i]);
				}
				DataUtil.AddTool(1200107);
			}
		});

		ValidGame();
	}

	private void ValidGame()
	{
		// Needs both the scene name and the recorded task; otherwise nothing changes.
		if(SceneManager.GetActiveScene().name == "202" && QA.taskMan.HasTaskId(300363))
		{
			GameObject.Find("ShaoNG_cwj_tieTu7_zhuoYi-1").SetActiveFast(false);
			GameObject.Find("barrierCollider1").SetActiveFast(false);

			GameObject.Find("ShaoNG_cwj_tieTu7_zhuoYi-2").SetActiveFast(false);
			GameObject.Find("barrierCollider2").SetActiveFast(false);

			GameObject.Find("ShaoNG_cwj_tieTu7_zhuoYi-3").SetActiveFast(false);
		}
	}

	void OnDestroy()
	{
		QA.msgHub.Unsubscribe(token);
		QA.msgHub.Unsubscribe(token2);
	}
}
