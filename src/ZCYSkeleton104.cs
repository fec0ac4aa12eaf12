/*
 * Plays a Spine character's reactions to ShowGhostMessage. On times 1 it hides the player, moves
 * this object to the player's position, shows it and loops ZCYrecedeNO2. On times 3 it waits 6
 * seconds, plays ZCYrecedeNO1, destroys itself and shows the player with x reduced by 2. A second
 * delay of 7 seconds then finishes event F4, adds task 300208 and opens dialog 500127. Hide
 * messages and other times values do nothing.
 */
using Spine;
using Spine.Unity;
using TinyMessenger;
using UnityEngine;

public class ZCYSkeleton104 : MonoBehaviour
{
    /// <summary>
    /// Guards the one-time lookup of SkeletonAnimation and the hooking of the Complete handler, so
    /// the handler is attached only once.
    /// </summary>
    private bool firstIn = true;
    private SkeletonAnimation runtimeSkeletonAnimation;

    private TinyMessageSubscriptionToken token;

    private void Start()
    {
        token = QA.msgHub.Subscribe((ShowGhostMessage m) =>
        {
            if (!m.isShow)
            {
                return;
            }

            if (m.isShow)
            {
                if (m.times == 1)
                {
                    PlayerControl.instance.Hide();
                    transform.position = PlayerControl.instance.transform.position;
                    gameObject.SetActiveFast(true);
                    PlayFearAnimation("ZCYrecedeNO2");
                }
                else if (m.times == 3)
                {
                    Util.DelayExecuteWithSecond(6f, () =>
                    {
                        PlayFearAnimation("ZCYrecedeNO1");
                        Destroy(gameObject);
                        PlayerControl.instance.Show(new Vector3(transform.position.x - 2f, transform.position.y, transform.position.z), -1f);
                    });

                    Util.DelayExecuteWithSecond(7f, () =>
                    {
                        QA.eventTriggerCtrl.FinishEvent("F4");
                        QA.taskMan.AddTaskId(300208);
                        QA.dialogUI.ShowDialog(500127);
                    });
                }
            }
        });
    }

    public void PlayFearAnimation(string name)
    {
        if (firstIn)
        {
            runtimeSkeletonAnimation = GetComponent<SkeletonAnimation>();
            runtimeSkeletonAnimation.AnimationState.Complete += HandleAnimationStateFinish;
            firstIn = false;
        }

        // Only ZCYrecedeNO2 loops; any other name plays once.
        runtimeSkeletonAnimation.SetAnimation(name, name == "ZCYrecedeNO2");
    }

    public void HandleAnimationStateFinish(TrackEntry trackEntry)
    {
        // When ZCYrecedeNO1 completes, the looping ZCYrecedeNO2 takes over.
        if (trackEntry.Animation.Name == "ZCYrecedeNO1")
        {
            runtimeSkeletonAnimation.SetAnimation("ZCYrecedeNO2", true);
        }
    }

    void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    }
}
