/*
 * Until task 300359 exists, every trigger entry shows dialog 500637 and then moves the player to
 * EventZcyMovePos. Once the task exists, the next entry disables this object.
 */
using UnityEngine;

public class EventRemindOpenLight : MonoBehaviour
{
    private Vector3 leavePos;
    private void Start()
    {
        leavePos = GameObject.Find("EventZcyMovePos").transform.position;
    }
    private void OnTriggerEnter(Collider other)
    {
        if(QA.taskMan.HasTaskId(300359))
        {
            gameObject.SetActiveFast(false);
        }else{
            QA.dialogUI.ShowDialog(500637,()=>{
                PlayerControl.instance.MoveToPos(leavePos);
            });
        }
    }
}
