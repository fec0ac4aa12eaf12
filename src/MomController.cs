/*
 * Drives a single follower NPC that walks after a target Transform over the NavMesh. Show either
 * places her at a point or spawns her beside the target. FixedUpdate then steers a NavMeshAgent
 * toward a point 8 units beside the target, stops her once she is within 8 units, and flips the
 * skeleton to face her direction of travel. The agent only plans paths, since its position updates
 * are switched off, and the transform is eased toward the agent's nextPosition on each tick. Spine
 * footstep events play random step sounds, and certain finished tasks hide her.
 */
using TinyMessenger;
using System;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;

public class MomController : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake; a second instance destroys its own GameObject.
    /// </summary>
    public static MomController instance = null;

    public SkeletonAnimation spineAnimation;
    public NavMeshAgent navMeshAgent;
    public NavMeshObstacle navMeshObstacle;
    public CapsuleCollider selfCollider;
    public Vector3 offset = new Vector3(10f, 0f, 0f);
    
    /// <summary>
    /// Subscription for FinishTaskMessage made in Awake and released in OnDestroy.
    /// </summary>
    private TinyMessageSubscriptionToken token;
    //突然改变位置需要关闭组件，否则会导致警告
    private bool positionInit = false;
    
    private void Start()
    {
        //NavMeshAgent突然改变位置会有警告，延迟几帧再开启避免警告
        navMeshAgent.enabled = false;
        // Two frames later the agent comes back with position, rotation and up-axis updates off,
        // so it only plans paths while FixedUpdate moves the transform; positionInit then lets
        // FixedUpdate run.
        Util.DelayExecuteWithFrame(2, () =>
        {
            navMeshAgent.enabled = true;
            navMeshAgent.updatePosition = false;
            navMeshAgent.updateRotation = false;
            navMeshAgent.updateUpAxis = false;
            positionInit = true;
        });
        
        //动画表现回调
        spineAnimation.AnimationState.Event += HandleAnimationEventFinish;
        
        // The two tweens run back to back, moving the obstacle's center to z -0.8 and then to z
        // 0.8 over two seconds each, and SetLoops(-1) repeats the pair without end.
        var seq = DOTween.To(() => navMeshObstacle.center, x => navMeshObstacle.center = x, new Vector3(0, 0, -0.8f), 2);
        var seq1 = DOTween.To(() => navMeshObstacle.center, x => navMeshObstacle.center = x, new Vector3(0, 0, 0.8f), 2);
        var s = DOTween.Sequence();
        s.Append(seq);
        s.Append(seq1);
        s.SetLoops(-1);
    }

    private void HandleAnimationEventFinish(TrackEntry trackentry, Spine.Event e)
    {
        // No footsteps are played while any UI page is on the active page stack.
        if (QA.interfaceUIMan.activePageStack.Count > 0)
            return;
        
        if (e.Data.Name == "rsound")
        {
            // The integer overload of Random.Range excludes its upper bound, so the suffix is one
            // of 1 to 5.
            var soundName = "Music/6 FootStep/1 ChapterOne/ZCHfootstepshome1/ZCHfootstepshome" +
                            UnityEngine.Random.Range(1, 6);
            SoundManager.instance.PlayEffect(soundName, false, 1f);
        }
        else if (e.Data.Name == "lsound")
        {
            var soundName = "Music/6 FootStep/1 ChapterOne/ZCHfootstepshome1/ZCHfootstepshome" +
                            UnityEngine.Random.Range(1, 6);
            SoundManager.instance.PlayEffect(soundName, false, 1f);
        }
    }
    /// <summary>
    /// 在要跳转的目标点显示
    /// </summary>
    /// <param name="position"></param>
    public void Show(Vector3 position, Transform target, float scale = 1f)
    {
        // Teleports her to the given point and sets her facing from the sign of scale;
        // positionInit and the agent's enabled state are left as they are.
        targetTransform = target;
        navMeshAgent.isStopped = false;
        spineAnimation.AnimationName = "idle";
        spineAnimation.loop = true;
        transform.position = position;
        ChangeDirection(scale > 0);
        GameObjectExtension.SetActiveFast(gameObject, true);
    }
    
    public void Show(Transform target)
    {
        // Sections 200001, 200002 and 200004 set the agent speed to 5; any other section keeps the
        // speed the agent already has.
        switch (GameController.manager.envInfo.curSection)
        {
            case 200001:
                navMeshAgent.speed = 5f;
                break;
            case 200002:
                navMeshAgent.speed = 5f;
                break;
            case 200004:
                navMeshAgent.speed = 5f;
                break;
        }
        targetTransform = target;
        navMeshAgent.isStopped = false;
        spineAnimation.AnimationName = "idle";
        spineAnimation.loop = true;
        // The body stays hidden for two frames, then RandomMomPosition places her and the body is
        // shown again.
        GameObjectExtension.SetActiveFast(spineAnimation.gameObject, false);
        GameObjectExtension.SetActiveFast(gameObject, true);
        
        Util.DelayExecuteWithFrame(2, () =>
        {
            transform.position =
                RandomMomPosition(target, 1f, 2f);
            GameObjectExtension.SetActiveFast(spineAnimation.gameObject, true);
        });
    }
    
    private Vector3 RandomMomPosition(Transform target, float rangeMin, float rangeMax)
    {
        // Picks a random distance between rangeMin and rangeMax and probes that far from the
        // target along the sign of the target's x scale. A NavMesh hit within 1 unit of the probe
        // is accepted if it lies more than 1 unit from the target. For example, a target x scale
        // of -2 and a distance of 1.5 put the probe 1.5 units toward smaller x. After 100 failed
        // tries the target's own position is returned.
        var dis = UnityEngine.Random.Range(rangeMin, rangeMax);
        var scaleX = target.transform.localScale.x > 0 ? 1 : -1;
        for (int i = 0; i < 100; i++)
        {
            if (NavMesh.SamplePosition(target.transform.position + new Vector3(scaleX,0,0) * dis, out var hit, 1f, NavMesh.AllAreas) &&
                Vector3.Distance(hit.position, target.transform.position) > 1f)
            {
                return hit.position;
            }

            dis = UnityEngine.Random.Range(rangeMin, rangeMax);
        }
        return target.transform.position;
    }

    /// <summary>
    /// 改变方向
    /// </summary>
    /// <param name="direction">true-右，false-左</param>
    private void ChangeDirection(bool direction)
    {
        // Besides setting the sign of localScale.x, this gives the two slots the ZCH-xiaobi-Q2 and
        // ZCH-xiaobi-H2 attachments when true, and the ZCH-xiaobi-Q1 and ZCH-xiaobi-H1 attachments
        // when false, all taken from the default skin.
        if (direction)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x),transform.localScale.y,transform.localScale.z);
            var skin = spineAnimation.skeleton.Data.FindSkin("default");
            var attachment =
                skin.GetAttachment(spineAnimation.skeleton.FindSlot("ZCH-xiaobi-Q1").Data.Index, "ZCH-xiaobi-Q2");
            spineAnimation.skeleton.FindSlot("ZCH-xiaobi-Q1").Attachment = attachment;
            var attachment2 =
                skin.GetAttachment(spineAnimation.skeleton.FindSlot("ZCH-xiaobi-H1").Data.Index, "ZCH-xiaobi-H2");
            spineAnimation.skeleton.FindSlot("ZCH-xiaobi-H1").Attachment = attachment2;
        }
        else
        {
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x),transform.localScale.y,transform.localScale.z);
            var skin = spineAnimation.skeleton.Data.FindSkin("default");
            var attachment =
                skin.GetAttachment(spineAnimation.skeleton.FindSlot("ZCH-xiaobi-Q1").Data.Index, "ZCH-xiaobi-Q1");
            spineAnimation.skeleton.FindSlot("ZCH-xiaobi-Q1").Attachment = attachment;
            var attachment2 =
                skin.GetAttachment(spineAnimation.skeleton.FindSlot("ZCH-xiaobi-H1").Data.Index, "ZCH-xiaobi-H1");
            spineAnimation.skeleton.FindSlot("ZCH-xiaobi-H1").Attachment = attachment2;
        }
    }

    /// <summary>
    /// Last name passed to SetAnimationName, so the Spine call is skipped when the name has not
    /// changed.
    /// </summary>
    private string animationName = "idle";

    public Transform targetTransform;
    /// <summary>
    /// Target position from the previous tick; movement under 0.1 units counts as a stationary
    /// target.
    /// </summary>
    private Vector3 lastTargetPos;
    /// <summary>
    /// Position at which facing was last set; facing is checked again only after she moves more
    /// than 0.15 units.
    /// </summary>
    private Vector3 lastPos;
    
    public void SetAnimationName(string animationName)
    {
        if (this.animationName == animationName)
            return;
        this.animationName = animationName;
        spineAnimation.SetAnimation(animationName, true);
    }

    #region 跟随逻辑
    
    void Stop()
    {
        SetAnimationName("idle");
        // Disabling the agent lets FixedUpdate turn the obstacle on while the player moves.
        navMeshAgent.enabled = false;
        // Uses the same convention as FixedUpdate, where true means heading toward smaller x, so
        // she turns toward the target.
        ChangeDirection(targetTransform.transform.position.x < transform.transform.position.x);
        lastPos = transform.position;
    }

    void FixedUpdate()
    {
        if (!positionInit)
        {
            return;
        }
        
        //navAgent设置位置
        if (navMeshAgent.enabled)
        {
            // Moves a fraction of fixedDeltaTime times 4 of the gap on each tick, about 8 percent
            // at the default 0.02 s step.
            transform.position = Vector3.Lerp(transform.position, navMeshAgent.nextPosition, Time.fixedDeltaTime * 4f);
        }
        
        //navObstacle控制开启
        navMeshObstacle.enabled = !navMeshAgent.enabled && PlayerControl.instance.IsMoving;
        
        //左右转向
        if (Vector3.Distance(transform.transform.position, lastPos) > 0.15f)
        {
            // Passes true when she has moved toward smaller x since lastPos.
            ChangeDirection(lastPos.x > transform.transform.position.x);
            lastPos = transform.position;
        }

        //离目标点太近停下
        if (Vector3.Distance(transform.transform.position, targetTransform.position) <= 8f)
        {
            // Within 8 units she stops on every tick, returning before lastTargetPos is updated.
            Stop();
            return;
        }

        //目标点不动
        if (Vector3.Distance(targetTransform.transform.position, lastTargetPos) < 0.1f)
        {
            //移到目标点
            if (Vector3.Distance(navMeshAgent.destination, transform.position) < 0.4f)
            {
                // She is treated as arrived when the agent's destination is within 0.4 units while
                // the target stays still.
                Stop();
            }
            return;
        }

        //目标再NavMesh的距离
        float dis = targetTransform.transform.position.x < transform.transform.position.x ? 8f : -8f;
        //如果离目标还有点距离，前进
        if (Vector3.Distance(transform.transform.position, targetTransform.position) > 8f)
        {
            SetAnimationName("walk");
            if (!navMeshAgent.enabled)
            {
                navMeshObstacle.enabled = false;
                navMeshAgent.enabled = true;
            }
            //move
            //找到最近的navmesh
            if (NavMesh.SamplePosition(new Vector3(targetTransform.position.x + dis, targetTransform.position.y, targetTransform.position.z), out var hit, 10f, NavMesh.AllAreas))
            {
                navMeshAgent.destination = hit.position;
            }
            else
            {
                navMeshAgent.destination = targetTransform.position;
            }
        }

        // Stored for the next tick's stationary-target check.
        lastTargetPos = targetTransform.position;
    }
    #endregion

    #region 生命周期

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

        // Hides her when task 300137, 300155 or 300172 is reported finished.
        token = QA.msgHub.Subscribe<FinishTaskMessage>((m) =>
        {
            switch (m.id)
            {
                case 300137:
                case 300155:
                case 300172:
                    GameObjectExtension.SetActiveFast(gameObject, false);
                    break;
            }
        });
    }

    private void OnDestroy()
    {
        // Releases the hub subscription and the Spine event handler added in Start.
        QA.msgHub.Unsubscribe(token);
        //动画表现回调
        spineAnimation.AnimationState.Event -= HandleAnimationEventFinish;
    }

    #endregion
}
