/*
 * When the player enters this trigger, moves them to the object named zcyIdlePos2, waits for
 * arrival, then shows dialog 500532.
 */
using UnityEngine;

public class AirWall309 : MonoBehaviour
{
    private async void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == PlayerControl.instance.gameObject)
        {
            Transform idlePos2 = GameObject.Find("zcyIdlePos2").transform;
            await PlayerControl.instance.AsyncMoveToPos(idlePos2.position, true);

            await QA.dialogUI.AsyncShowDialog(500532);
        }
    }
}
