/*
 * Maps finished tasks to events H1, H2, H4 and H12. H2 starts inside a loading screen shown 1.5
 * seconds after the task finishes, and H4 waits on a condition that holds only while the dialog UI
 * is inactive.
 */
using System;
using UnityEngine;

public class FinishTask200012Event : MonoBehaviour
{
	TinyMessenger.TinyMessageSubscriptionToken token;

	void Start()
	{
		token = QA.msgHub.Subscribe<FinishTaskMessage>((m) =>
		{
			switch(m.id)
			{
				case 300357:
					QA.eventTriggerCtrl.HandleEventWithId("H1");
					break;

				case 300612:
					Util.DelayExecuteWithSecond(1.5f, () =>
					{
						GameController.manager.sceneLoadingUI.Show(() =>
						{
							// Pages are hidden before H2 is requested, because HandleEvent's
							// condition needs no page showing and an empty page stack.
							QA.interfaceUIMan.HideAllPage(null);
							QA.eventTriggerCtrl.HandleEventWithId("H2");
						}, -1f);
					});
					break;

				case 300491:
					Util.DelayExecute(() =>
					{
						QA.eventTriggerCtrl.HandleEventWithId("H4");
					},
					() => 
					{
						return !QA.dialogUI.gameObject.activeInHierarchy;
					});
					break;

				case 300361:
					QA.eventTriggerCtrl.HandleEventWithId("H12");
					break;
			}
		});
	}

	void OnDestroy()
	{
		QA.msgHub.Unsubscribe(token);
	}
}
