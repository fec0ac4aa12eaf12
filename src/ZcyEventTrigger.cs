/*
 * When the player enters and a UI layer exists, the Tab and Escape keys and the Action4 handle
 * input are disabled, and handle control type 308 is enabled; nothing here restores them.
 */
using InControl;
using UnityEngine;

public class ZcyEventTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == PlayerControl.instance.gameObject && GameUI.instance.layer != null)
        {
            GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
            GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
            
            GameUI.instance.layer.SetHandleEnableState(InputControlType.Action4, false);
            GameUI.instance.layer.SetHandleEnableState((InputControlType)308, true);
        }
    }
}
