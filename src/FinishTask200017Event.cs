using System.Timers;
using UnityEngine;
using TinyMessenger; //解耦
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// 主线任务管理
/// </summary>
public class FinishTask200017Event : MonoBehaviour
{
	private TinyMessageSubscriptionToken token;

	void Start()
	{
		//订阅任务完成事件
		token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
		{
			// Toggles the wall pieces by name, so the scene must contain Wall with Damaged and
			// Normal children.
			if (m.id == 300436)//M14
			{
				GameObject.Find("Wall").transform.Find("Damaged").gameObject.SetActiveFast(false);
				GameObject.Find("Wall").transform.Find("Normal").gameObject.SetActiveFast(true);
			}
		});
		// M11 和 M10 为了保证加载包袱可以顺利进行 延迟0.2秒 
		Invoke("Validate", 0.2f);
	}

	void OnDestroy()
	{
		if (token != null)
		{
			QA.msgHub.Unsubscribe<FinishTaskMessage>(token);
			token = null;
		}
	}
	
	/// <summary>
	/// Runs once, 0.2 seconds after Start; the subscription is released in OnDestroy.
	/// </summary>
	private void Validate()
	{
		// Detect whether current scene is in ,then trigger story.
		string sceneName = SceneManager.GetActiveScene().name;
		ValidateHasBag(sceneName);
	}

	private void ValidateHasBag(string sceneName)
	{
		// The bag skin and the run lock apply only in scene 305 while task 11202 is held.
		if (sceneName == "305" && QA.taskMan.HasTaskId(11202))
		{
			PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.Bag);
			PlayerControl.instance.enableRun = false;
		}
	}
}
