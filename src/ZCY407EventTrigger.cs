/*
 * While the player is inside this trigger, the player uses the Mourn skin, walk and run speeds are
 * scaled to 0.625, running is disabled, and the Spine animation plays at double speed. Leaving the
 * trigger undoes the speed, run and timescale changes but not the skin.
 */
using UnityEngine;

public class ZCY407EventTrigger : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        if (PlayerControl.instance.gameObject == other.gameObject)
        {
            Debug.LogError("\u8fdb\u5165");
            PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.Mourn);
            GameController.manager.baseSetting.playerWalkSpeedH *= 0.625f;
            GameController.manager.baseSetting.playerRunSpeedH *= 0.625f;
            PlayerControl.instance.enableRun = false;
            PlayerControl.instance.playerAnimControl.playerModel.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 2f;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (PlayerControl.instance.gameObject == other.gameObject)
        {
            Debug.LogError("\u79bb\u5f00");
            // 1.6 is the inverse of 0.625, so one enter followed by one exit returns each speed to
            // its prior value, for example 9.25 to 5.78125 and back to 9.25.
            GameController.manager.baseSetting.playerRunSpeedH *= 1.6f;
            GameController.manager.baseSetting.playerWalkSpeedH *= 1.6f;
            PlayerControl.instance.enableRun = true;
            PlayerControl.instance.playerAnimControl.playerModel.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 1f;
        }
    }
    private void OnDisable()
    {
        // Fixed values are written here instead of undoing the scaling, so any other speed change
        // is overwritten.
        GameController.manager.baseSetting.playerRunSpeedH = 11f;
        GameController.manager.baseSetting.playerWalkSpeedH = 9.25f;
        PlayerControl.instance.enableRun = true;
        PlayerControl.instance.playerAnimControl.playerModel.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 1f;
    }
}
