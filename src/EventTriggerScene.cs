/*
 * When the player's collider enters this trigger, turns the Tab, Escape and two controller inputs
 * back on for the game UI's keystroke layer, then loads the scene or event named by eventId behind
 * the loading screen.
 */
using UnityEngine;
using InControl;

public class EventTriggerScene : MonoBehaviour
{
    public string eventId;

    public async void OnTriggerEnter(Collider other)
    {
        if (PlayerControl.instance.gameObject == other.gameObject)
        {
            if (null != GameUI.instance.layer)
            {
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, true);
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, true);
                GameUI.instance.layer.SetHandleEnableState(InputControlType.Action3, true);
                GameUI.instance.layer.SetHandleEnableState(InputControlType.Options, true);
            }
            // The loading screen is awaited before LoadScene, so the switch runs under it; the
            // hide is then awaited with a time of 0.
            await GameController.manager.sceneLoadingUI.AsyncShow();
            QA.sceneLoadMan.LoadScene("", eventId, -1, false);
            await GameController.manager.sceneLoadingUI.AsyncHide(time: 0);
        }
    }
}
