/*
 * When the player enters the trigger, hides the player and shows the first child of
 * EventDevilZCYFear playing its recede animation; one second later it hides that child and shows
 * the player again at playerPosGo.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class EventDevilGameEnd : MonoBehaviour
{
    public GameObject playerPosGo;

    private void OnTriggerEnter(Collider other)
    {
        if (PlayerControl.instance.gameObject == other.gameObject)
        {
            PlayerControl.instance.Hide(0, null);
            // Needs a scene object named EventDevilZCYFear with at least one child.
            Transform eventDevilZCYFear = GameObject.Find("EventDevilZCYFear").transform.GetChild(0);
            eventDevilZCYFear.gameObject.SetActiveFast(true);
            eventDevilZCYFear.GetComponent<SkeletonAnimation>().SetAnimation("ZCYrecedeNO1");
            Util.DelayExecuteWithSecond(1f, () =>
            {
                eventDevilZCYFear.gameObject.SetActiveFast(false);
                PlayerControl.instance.transform.position = playerPosGo.transform.position;
                PlayerControl.instance.gameObject.SetActiveFast(true);
                PlayerControl.instance.Show(PlayerControl.instance.transform.position);
            });
        }
    }
}
