/*
 * Moves a Spine character that chases a target Transform. After CanMove, FixedUpdate eases its
 * position toward the NavMeshAgent's nextPosition, points the agent at the target whenever the
 * target moves, flips its x scale by movement direction, and idles once the target is still and
 * the destination reached. With canKill set it speeds up within 50 units, and within 10 units,
 * outside scene loading, KillZcy plays an attack, tweens onto the target, then hides itself and
 * calls the catch callback.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;
using static Util;

public class WangyaoController200013 : MonoBehaviour
{
    public SkeletonAnimation spineAnimation;

    public NavMeshAgent navMeshAgent;

    public CapsuleCollider selfCollider;

    public Transform cameraTransform;

    public Vector3 offset;

    public Transform targetTransform;

    private bool canKill;
    private bool isKill;
    private bool positionInit;
    private Vector3 lastPos;
    private Vector3 lastTargetPos;

    private Util.NoneParamFunction catchCallback;

    void Start()
    {
        // The agent stays off until CanMove or FixedUpdate turns it on.
        navMeshAgent.enabled = false;
        
        // Two frames later the agent stops moving, rotating and tilting the transform, so it only
        // supplies nextPosition for FixedUpdate to follow.
        Util.DelayExecuteWithFrame(2, () =>
        {
            navMeshAgent.updatePosition = false;
            navMeshAgent.updateRotation = false;
            navMeshAgent.updateUpAxis = false;
        });
        navMeshAgent.speed = 8;
        spineAnimation.timeScale = 1f;
    }

    public void SetCatchCallback(NoneParamFunction callback)
    {
        catchCallback = callback;
    }

    /// <summary>
    /// Setting positionInit starts FixedUpdate's chase logic; ChangeDirection(true) gives a
    /// positive x scale.
    /// </summary>
    public void CanMove(Transform target, bool canKill, float speed = 8, float animationScale = 1)
    {
        this.canKill = canKill;
        navMeshAgent.speed = speed;
        spineAnimation.timeScale = animationScale;
        ChangeDirection(true);
        this.targetTransform = target;
        navMeshAgent.enabled = true;
        positionInit = true;
    }
    
    /// <summary>
    /// Places and activates the character in a looping idle without starting the chase; a scale
    /// above 0 faces positive x.
    /// </summary>
    public void Show(Vector3 position, Transform target, float scale = 1)
    {
        this.targetTransform = target;
        spineAnimation.AnimationName = "idle";
        spineAnimation.loop = true;
        transform.position = position;
        ChangeDirection(scale > 0);
        gameObject.SetActiveFast(true);
    }

    public void ChangeDirection(Transform targetTransform)
    {
        // A target exactly level in x counts as being on the left, giving a negative x scale.
        bool direction = targetTransform.position.x > transform.position.x;
        ChangeDirection(direction);
    }
    
    private void ChangeDirection(bool direction)
    {
        if (direction)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y,
                transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y,
                transform.localScale.z);
        }
    }

    /// <summary>
    /// The last animation set through SetAnimationName; Show and KillZcy's attack bypass it.
    /// </summary>
    private string animationName = "idle";

    private void Stop()
    {
        SetAnimationName("idle");
        // Disabling the agent drops its path; FixedUpdate enables it again once the target moves.
        navMeshAgent.enabled = false;
        ChangeDirection(targetTransform.transform.position.x > transform.position.x);
        lastPos = transform.position;
    }

    private void FixedUpdate()
    {
        if (!positionInit)
        {
            return;
        }

        if (navMeshAgent.enabled)
        {
            // With fixedDeltaTime 0.02 each step covers 8% of the remaining gap to nextPosition.
            transform.position = Vector3.Lerp(transform.position, navMeshAgent.nextPosition, Time.fixedDeltaTime * 4);
        }

        // Direction flips only after 0.15 units of travel since lastPos, which filters out small
        // jitter.
        if (Vector3.Distance(transform.position, lastPos) > 0.15f)
        {
            ChangeDirection(lastPos.x < transform.position.x);
            lastPos = transform.position;
        }

        // During scene loading chase speeds are quartered, e.g. 16 becomes 4.
        float timeScale = GameController.manager.sceneLoadingUI.isInLoading ? 0.25f : 1f;
        if (canKill && Vector3.Distance(transform.position, targetTransform.position) <= 50)
        {
            navMeshAgent.speed = 16 * timeScale;
            spineAnimation.timeScale = 1;
        }

        if (isKill)
        {
            // Once a kill has started, 25 overrides the 16 set above.
            navMeshAgent.speed = 25 * timeScale;
        }

        // The catch check is skipped while a scene is loading.
        if (canKill && !GameController.manager.sceneLoadingUI.isInLoading && Vector3.Distance(transform.position, targetTransform.position) <= 10)
        {
            KillZcy(targetTransform);
        }

        // The target counts as still if it moved less than 0.1 since the last recorded position;
        // the character then stops once its destination is within 0.4 and skips re-pathing.
        if (Vector3.Distance(targetTransform.transform.position, lastTargetPos) < 0.1f)
        {
            if (Vector3.Distance(navMeshAgent.destination, transform.position) < 0.4f)
            {
                Stop();
            }

            return;
        }

        // Re-paths only when more than 1 unit away; lastTargetPos is updated whenever the target
        // has moved.
        if (Vector3.Distance(transform.position, targetTransform.position) > 1)
        {
            SetAnimationName("walk");
            if (!navMeshAgent.enabled)
            {
                navMeshAgent.enabled = true;
            }

            navMeshAgent.destination = targetTransform.position;
        }

        lastTargetPos = targetTransform.position;
    }

    public void SetAnimationName(string animationName)
    {
        // Skips repeated requests so a looping animation is not restarted every FixedUpdate.
        if (this.animationName == animationName)
        {
            return;
        }

        this.animationName = animationName;
        spineAnimation.SetAnimation(animationName, true);
    }
    
    public void KillZcy(Transform targetTransform)
    {
        // Runs only once; isKill is not cleared anywhere in this class.
        if (isKill)
        {
            return;
        }

        isKill = true;

        this.targetTransform = targetTransform;
        var direction = targetTransform.position.x > transform.position.x;
        ChangeDirection(direction);
        float tweenTime = 0.6f;
        spineAnimation.SetAnimation("attack", false);
        
        Util.DelayExecuteWithSecondsRealtime(0.1f, () =>
        {
            // The tween starts 0.1 s after the attack and ends 1 unit short of the target in z
            // over 0.6 s, keeping the character's own y.
            transform.DOMove(new Vector3(targetTransform.position.x, transform.position.y, targetTransform.position.z - 1), tweenTime).SetEase(Ease.Linear);
        });
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/The voice of terror caught");
        GameController.manager.disablePlayerMove = true;
        // At 0.5 s, before the tween would finish at 0.7 s, player movement is allowed again, this
        // object is hidden and catchCallback is called.
        Util.DelayExecuteWithSecondsRealtime(0.5f, () =>
        {
            GameController.manager.disablePlayerMove = false;
            gameObject.SetActiveFast(false);
            catchCallback?.Invoke();
        });
    }
}
