/*
 * Runs a one-off scene with the mother NPC, or hides the object if task 10503 is already held.
 * Otherwise, after two seconds she tweens in a straight line to talkPos, waits one second and
 * opens dialog 500116. Half a second after the dialog closes, FixedUpdate steers the NavMeshAgent
 * toward a point 4 units short of movePos. On arrival she idles, and half a second later event F3
 * is finished, the story UI is hidden and the object is destroyed.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;

public class MomDay05Controller : MonoBehaviour
{
    public SkeletonAnimation spineAnimation;
    public NavMeshAgent navMeshAgent;
    public Transform talkPos;
    public Transform movePos;
    private float speed = 11;
    private bool isMove = false;
    
    private string animationName = "idle";

    void Start()
    {
        if (QA.taskMan.HasTaskId(10503))
        {
            GameObjectExtension.SetActiveFast(gameObject, false);
        }
        else
        {
            GameObjectExtension.SetActiveFast(spineAnimation.gameObject, true);
            navMeshAgent.speed = speed;
            spineAnimation.AnimationName = "idle";
            spineAnimation.loop = true;
            Util.DelayExecuteWithSecond(2f, () =>
            {
                // A zero-duration DOScaleX sets the x scale to 1 at once.
                transform.DOScaleX(1, 0f);
                spineAnimation.AnimationName = "walk";
                transform.DOMove(talkPos.position, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    spineAnimation.AnimationName = "idle";
                    navMeshAgent.enabled = true;
                    Util.DelayExecuteWithSecond(1, () =>
                    {
                        GameController.manager.dialogUI.ShowDialog(500116, FinishedDialog);
                    });
                });
            });
        }
    }

    private void FinishedDialog()
    {
        //等一会儿再走吧
        Util.DelayExecuteWithSecond(0.5f, () =>
        {
            navMeshAgent.isStopped = false;
            isMove = true;
        });
    }

    private void FixedUpdate()
    {
        if (isMove)
        {
            var target = movePos;
            var value = 0f;
            // Sets her facing by the side the target is on and stops her 4 units short on her
            // side: a target at x 10 and her at x 30 give a destination of x 14.
            if (target.position.x < transform.position.x)
            {
                transform.DOScaleX(1, 0f);
                value = 4f;
            }
            else
            {
                transform.DOScaleX(-1, 0f);
                value = -4f;
            }

            // Arrival uses the signed gap of target x minus her x: a target at 20 and her at 17
            // give 3, which ends the walk.
            if (target.position.x - transform.position.x <= 4f)
            {
                isMove = false;
                SetAnimationName("idle");
                Util.DelayExecuteWithSecond(0.5f, () =>
                {
                    QA.eventTriggerCtrl.FinishEvent("F3");
                    GameController.manager.storyUI.Hide();
                    Destroy(gameObject);
                });
                return;
            }
            SetAnimationName("walk");
            navMeshAgent.isStopped = false;
            navMeshAgent.destination = new Vector3(target.position.x + value, target.position.y,target.position.z);
        }
    }

    public void SetAnimationName(string animationName)
    {
        if (this.animationName == animationName)
            return;
        this.animationName = animationName;
        // Assigning AnimationName happens only on a change, so a repeated name does not restart
        // the animation.
        spineAnimation.AnimationName = this.animationName;
    }
}
