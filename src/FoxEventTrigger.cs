/*
 * When the player enters the trigger, freezes player movement, shows the fox at reduced scale at
 * the FoxPosition object, waits for dialog 500809, then hides the fox, restores its scale,
 * unfreezes movement and deactivates this trigger so it cannot fire again.
 */
using UnityEngine;

public class FoxEventTrigger : MonoBehaviour
{
    public Vector3 foxTrans;

    private void Awake()
    {
        foxTrans = transform.position;
    }

    async private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == PlayerControl.instance.gameObject)
        {
            GameController.manager.disablePlayerMove = true;
            Fox.instance.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            // GameObject.Find returns null when no active object is named FoxPosition, so the
            // scene needs one.
            await Fox.instance.AsyncShow(GameObject.Find("FoxPosition").transform.position);
            await QA.dialogUI.AsyncShowDialog(500809);
            
            Fox.instance.Hide(() => 
            {
                // Scale and movement are restored only inside the Hide callback, after the fox is
                // gone.
                Fox.instance.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                GameController.manager.disablePlayerMove = false;


                GameObjectExtension.SetActiveFast(gameObject, false);
            });
        }
    }
}
