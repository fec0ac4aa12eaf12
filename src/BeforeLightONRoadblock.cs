/*
 * A trigger roadblock that stays active only in one task window. When touched, it shows one of two
 * dialogs depending on task 300503, turns the player, and walks them five units left.
 */
using UnityEngine;

public class BeforeLightONRoadblock : MonoBehaviour
{
    private void OnEnable()
    {
        // Turns itself off once task 300416 exists or while task 300433 is missing, so it only
        // blocks after 300433 and before 300416.
        if (QA.taskMan.HasTaskId(300416) || !QA.taskMan.HasTaskId(300433))
        {
            gameObject.SetActiveFast(false);
        }
    }

    private async void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == PlayerControl.instance.gameObject)
        {
            if (QA.taskMan.HasTaskId(300503))
            {
                await QA.dialogUI.AsyncShowDialog(500795);
            }
            else
            {
                await QA.dialogUI.AsyncShowDialog(500497);
            }

            await PlayerControl.instance.AsyncShow(PlayerControl.instance.transform.position, -1);
            // The two-argument Vector3 sets z to 0, so a player at (12, 3, 7) walks to (7, 3, 0).
            await PlayerControl.instance.AsyncMoveToPos(new Vector3(PlayerControl.instance.transform.position.x - 5, PlayerControl.instance.transform.position.y));
        }
    }
}
