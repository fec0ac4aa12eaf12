/*
 * Asks the event trigger controller to play eventId when the player's object enters this collider.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour
{
	public string eventId;

	public void OnTriggerEnter(Collider other)
	{
		if (PlayerControl.instance.gameObject == other.gameObject)
		{
            GameController.manager.eventTriggerController.HandleEventWithId(eventId);
		}
	}
}
