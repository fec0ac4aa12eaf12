/*
 * Points the player toward this telephone while it is off screen. Unity's visibility callbacks
 * keep isInVisualField up to date, and Update reads it every frame. While the phone is visible
 * both indicators in the event help UI are hidden. Otherwise the indicator on the phone's side of
 * the player is shown.
 */
using Spine;
using UnityEngine;

public class EventA4TelephoneCheck : MonoBehaviour
{
    private bool isInVisualField;
    private void Start()
    {
        MeshRenderer mRenderer = GetComponent<MeshRenderer>();
        mRenderer.enabled = false;
        // The renderer is re-enabled after two frames, which gives Unity a fresh visibility check
        // from that point on.
        Util.DelayExecuteWithFrame(2,()=>{
            mRenderer.enabled = true;
        });
    }
    private void OnBecameVisible()
    {
        isInVisualField = true;
    }
    private void OnBecameInvisible()
    {
        isInVisualField = false;
    }
    private void Update()
    {
        if(isInVisualField)
        {
            GameObjectExtension.SetActiveFast(GameController.manager.eventHelpUI.leftTelephoneGo,false);
            GameObjectExtension.SetActiveFast(GameController.manager.eventHelpUI.rightTelephoneGo,false);
        }
        else{
            // The left indicator shows when the player's x is greater than the phone's, and the
            // right one when it is smaller. At equal x neither shows.
            GameObjectExtension.SetActiveFast(GameController.manager.eventHelpUI.leftTelephoneGo,PlayerControl.instance.transform.position.x>transform.position.x);
            GameObjectExtension.SetActiveFast(GameController.manager.eventHelpUI.rightTelephoneGo,PlayerControl.instance.transform.position.x<transform.position.x);
        }
    }
}
