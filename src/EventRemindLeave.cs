/*
 * Any collider entering this trigger shows dialog 500590, and afterwards the player is moved to
 * EventZcyLeavePos, cached in Start.
 */
using UnityEngine;

public class EventRemindLeave : MonoBehaviour
{
    private Vector3 leavePos;
    private void Start()
    {
        leavePos = GameObject.Find("EventZcyLeavePos").transform.position;
    }
    private void OnTriggerEnter(Collider other)
    {
        QA.dialogUI.ShowDialog(500590,()=>{
            PlayerControl.instance.MoveToPos(leavePos);
        });
    }
}
