/*
 * Hides the loading screen when the player's own object enters this trigger; other colliders are
 * ignored.
 */
using UnityEngine;

public class HideLoadingScene : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        if (PlayerControl.instance.gameObject == other.gameObject)
        {
            GameController.manager.sceneLoadingUI.AsyncHide();
        }
    }
}
