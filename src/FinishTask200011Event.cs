/*
 * While alive, starts event G10 when task 300348 finishes and G12 when task 300539 finishes; the
 * subscription is released on destroy.
 */
using System;
using UnityEngine;

public class FinishTask200011Event : MonoBehaviour
{
	TinyMessenger.TinyMessageSubscriptionToken token;

	void Start()
	{
		token = QA.msgHub.Subscribe<FinishTaskMessage>((m) =>
		{
			switch(m.id)
			{
				case 300348:
					QA.eventTriggerCtrl.HandleEventWithId("G10");
					break;

				case 300539:
					QA.eventTriggerCtrl.HandleEventWithId("G12");
					break;
			}
		});
	}

	void OnDestroy()
	{
		QA.msgHub.Unsubscribe(token);
	}
}
