/*
 * On click, walks the player to playerPos, shows them there facing -1, and runs the base click
 * handling only after arrival.
 */
using UnityEngine;

public class PuPu310Object : ClickableObject
{
    public Transform playerPos;

    public override void PointerClickDetailOperation()
    {
        PlayerControl.instance.MoveToPos(playerPos.transform.position, false, () =>
        {
            PlayerControl.instance.Show(playerPos.transform.position, -1);

            base.PointerClickDetailOperation();
        });
    }
}
