/*
 * On click, runs base handling, then hides the player, shows the seated figure under Event6ZCYSit,
 * and moves the main camera linearly to a marker over one second.
 */
using UnityEngine;
using DG.Tweening;

public class TransactionTalkObj : ClickableObject
{
    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();

        // Removes only this component, so the click cannot fire again while the GameObject stays.
        Destroy(this);

        PlayerControl.instance.Hide(0.2f, () =>
        {
            GameObject.Find("Event6ZCYSit").transform.GetChild(0).gameObject.SetActiveFast(true);
            Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

            // CameraControl is disabled so it cannot move the camera during the tween.
            mainCamera.GetComponent<CameraControl>().enabled = false;

            mainCamera.transform.DOMove(GameObject.Find("EventL6CameraMovePos0").transform.position, 1).SetEase(Ease.Linear);
        });
    }
}
