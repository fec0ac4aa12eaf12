/*
 * On click, moves the player between bookstore floors: hides them, waits 0.2 real-time seconds,
 * then shows them facing 1. They appear at the first-floor marker when this object's id is 800488,
 * and at the second-floor marker for any other id. Marker positions are found by name on first
 * read and cached.
 */
using UnityEngine;

public class SwitchingBookStoreFloor : ClickableObject
{
    public Vector3 SecondFloorPos
    {
        get
        {
            // Vector3.zero means not yet looked up, so a marker placed exactly at the origin is
            // searched for on every read.
            if (secondFloorPos == Vector3.zero)
            {
                secondFloorPos = GameObject.Find("SecondFloorPos").transform.position;
            }

            return secondFloorPos;
        }
    }

    public Vector3 FirstFloorPos
    {
        get
        {
            if (firstFloorPos == Vector3.zero)
            {
                firstFloorPos = GameObject.Find("FirstFloorPos").transform.position;
            }

            return firstFloorPos;
        }
    }

    private Vector3 secondFloorPos = Vector3.zero;
    private Vector3 firstFloorPos = Vector3.zero;

    public override async void PointerClickDetailOperation()
    {
        await PlayerControl.instance.AsyncHide();

        Util.DelayExecuteWithSecondsRealtime(0.2f, () =>
        {
            if (id == 800488)
            {
                PlayerControl.instance.Show(FirstFloorPos, 1);
            }
            else
            {
                PlayerControl.instance.Show(SecondFloorPos, 1);
            }
        });
    }
}
