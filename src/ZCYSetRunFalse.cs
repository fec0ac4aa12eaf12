/*
 * When the player enters this trigger, music fades to zero over two seconds, running is disabled
 * and the loading screen is hidden.
 */
using UnityEngine;

public class ZCYSetRunFalse : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (PlayerControl.instance.gameObject == other.gameObject)
        {
            SoundManager.instance.ChangeMusicVolume(0, 2f);
            PlayerControl.instance.enableRun = false;
            GameController.manager.sceneLoadingUI.Hide();
        }
    }
}
