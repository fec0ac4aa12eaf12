/*
 * Drives an NPC through an ordered list of NpcEventData steps, one at a time. StartStory stores
 * the callbacks and starts step zero. Play waits the step's startDelayTime, then sets up its
 * sound, camera target, speed and dialogue and marks it as playing. FixedUpdate steers the
 * NavMeshAgent toward a moving step's target, and once isPlaying is cleared and dialogFinished is
 * set, it reports the step and either starts the next one or ends the story. Spine footstep events
 * play a random footstep sound while playFootStep is on.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class NpcDay05Controller : MonoBehaviour
{
    public Transform cameraTarget;

    public bool playFootStep = true;

    /// <summary>
    /// Invoked with the index of each step as it completes; allFinishedCallback is invoked once
    /// after the last step.
    /// </summary>
    private UnityAction<int> stepFinishCallback;
    private UnityAction allFinishedCallback;

    public SkeletonAnimation spineAnimation;
    public NavMeshAgent navMeshAgent;
    public CapsuleCollider selfCollider;

    public List<NpcEventData> npcEvents;

    private bool isMove = false;
    /// <summary>
    /// Position of curNpcEventData in npcEvents; FixedUpdate advances it.
    /// </summary>
    private int index = 0;
    private NpcEventData curNpcEventData;
    /// <summary>
    /// Together with dialogFinished, gates the step-completion check in FixedUpdate; both must be
    /// settled before the next step starts.
    /// </summary>
    private bool isPlaying = false;
    private bool dialogFinished = false;

    private float speed = 10;
    private string animationName = "idle";


    Camera mainCamera;
    CameraControl cameraControl;
    void Start()
    {
        if (mainCamera == null)
            mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        if (cameraControl == null)
            cameraControl = mainCamera.GetComponent<CameraControl>();
    }

    public void StartStory(UnityAction<int> stepCallback, UnityAction finishCallback)
    {
        selfCollider.enabled = true;
        this.navMeshAgent.enabled = true;
        this.spineAnimation.gameObject.SetActiveFast(true);
        spineAnimation.loop = true;
        stepFinishCallback = stepCallback;
        allFinishedCallback = finishCallback;
        index = 0;
        // True only when npcEvents is empty, since index was just set to 0; the story then never
        // starts.
        if (index > npcEvents.Count - 1)
        {
            Debug.LogError("StartStory下标错误");
            return;
        }
        curNpcEventData = npcEvents[index];
        Play();
    }

    void Play()
    {
        if (curNpcEventData == null)
        {
            return;
        }
        // Everything below runs after startDelayTime, so the step's setup, movement and dialogue
        // all begin together.
        Util.DelayExecuteWithSecond(curNpcEventData.startDelayTime, () =>
        {
            navMeshAgent.enabled = true;

            dialogFinished = false;

            if (curNpcEventData.soundName != "")
            {
                Util.DelayExecuteWithSecond(curNpcEventData.delayPlaySound, () =>
                {
                    SoundManager.instance.PlayEffect(curNpcEventData.soundName);
                });
            }

            if (curNpcEventData.cameraFollow)
            {
                // Hands the camera to this NPC for steps with cameraFollow set, otherwise back to
                // the player.
                cameraControl.ChangeTarget(gameObject, cameraTarget.gameObject, navMeshAgent);
            }
            else
            {
                cameraControl.ChangeTarget(PlayerControl.instance.gameObject, PlayerControl.instance.cameraTarget.gameObject, PlayerControl.instance.navMeshAgent);
            }

            this.speed = curNpcEventData.speed;
            if (curNpcEventData.eventType == NpcEventType.IDLE)
            {
                navMeshAgent.isStopped = true;
                isMove = false;
            }
            else
            {
                navMeshAgent.isStopped = false;
                isMove = true;
            }
            spineAnimation.name = curNpcEventData.animationName;
            spineAnimation.loop = true;
            isPlaying = true;
            // Captured per step so the dialogue callback knows whether it, rather than
            // FixedUpdate's arrival check, must clear isPlaying.
            bool waitStep = !isMove;

            if (curNpcEventData.dialogId != 0)
            {
                QA.dialogUI.ShowDialog(curNpcEventData.dialogId, () =>
                {
                    Util.DelayExecuteWithSecond(curNpcEventData.endDelayTime, () =>
                    {
                        // For moving steps isPlaying is cleared on arrival, so the dialogue only
                        // marks itself finished here.
                        if (waitStep)
                        {
                            isPlaying = false;
                        }
                        dialogFinished = true;
                    });
                });
            }
            else
            {
                dialogFinished = true;
                if (waitStep)
                {
                    Util.DelayExecuteWithSecond(curNpcEventData.endDelayTime, () =>
                    {
                        isPlaying = false;
                    });
                }
            }
        });
    }

    void HandleAnimationEventFinish(TrackEntry trackentry, Spine.Event e)
    {
        if (!playFootStep)
        {
            return;
        }
        if (e.Data.Name == "rsound")
        {
            // The int overload of Random.Range excludes the maximum, so this picks one of five
            // clips, suffixes 1 to 5.
            string name = "Music/6 FootStep/0 Prologue/ZDSHome0/ZDSHome" + Random.Range(1, 6);
            SoundManager.instance.PlayEffect(name);
        }
        else if (e.Data.Name == "lsound")
        {
            string name = "Music/6 FootStep/0 Prologue/ZDSHome0/ZDSHome" + Random.Range(1, 6);
            SoundManager.instance.PlayEffect(name);
        }
    }

    void FixedUpdate()
    {
        if (curNpcEventData == null)
        {
            return;
        }
        if (isMove)
        {
            this.speed = curNpcEventData.speed;
            Transform target = curNpcEventData.target;
            float way;
            // Faces the NPC toward the target, and way places the destination one unit on the
            // NPC's side of it. Example: NPC at x=10 and target at x=4 gives scale 1, way 1 and
            // destination x=5.
            if (target.transform.position.x < this.transform.position.x)
            {
                transform.DOScaleX(1f, 0);
                way = 1;
            }
            else
            {
                transform.DOScaleX(-1f, 0);
                way = -1;
            }

            // Only the x axis counts here. In the example above, arrival triggers once the NPC
            // reaches x≤6, before it gets to the destination.
            if (Vector2.Distance(new Vector2(target.position.x, 0), new Vector2(transform.position.x, 0)) <= 2f)
            {
                isMove = false;
                Util.DelayExecuteWithSecondsRealtime(curNpcEventData.endDelayTime, () =>
                {
                    isPlaying = false;
                });
                SetAnimationName(curNpcEventData.finishedAnimationName);
            }
            else
            {
                SetAnimationName(curNpcEventData.animationName);
                navMeshAgent.isStopped = false;
                navMeshAgent.speed = this.speed;
                // The z coordinate follows the player instead of the target when
                // isPlayerControllerZ is set.
                navMeshAgent.destination = new Vector3(target.position.x + way, target.position.y, curNpcEventData.isPlayerControllerZ ? PlayerControl.instance.transform.position.z : target.position.z);
            }
        }

        // A step ends only when both the move or wait has cleared isPlaying and the dialogue is
        // done; for Wait steps, isPlaying is cleared in Play rather than here.
        if (!isPlaying && dialogFinished)
        {
            // Reports the finished step's index before it is advanced.
            stepFinishCallback?.Invoke(index);
            if (index < npcEvents.Count - 1)
            {
                index++;
                curNpcEventData = npcEvents[index];
                // Cleared before Play so this check cannot fire again while the next step's
                // startDelayTime runs, since isPlaying is still false then.
                dialogFinished = false;
                Play();
            }
            else
            {
                allFinishedCallback?.Invoke();
                // Nulling the step makes FixedUpdate return at once until StartStory runs again.
                curNpcEventData = null;
                this.navMeshAgent.enabled = false;
            }
        }
    }


    public void SetAnimationName(string animationName)
    {
        // FixedUpdate calls this every tick, so the Spine animation is reassigned only when the
        // name actually changes.
        if (this.animationName == animationName)
        {
            return;
        }
        this.animationName = animationName;
        this.spineAnimation.AnimationName = this.animationName;
    }

    void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so the footstep handler lives exactly as
        // long as this component.
        this.spineAnimation.AnimationState.Event += HandleAnimationEventFinish;
    }

    void OnDestroy()
    {
        this.spineAnimation.AnimationState.Event -= HandleAnimationEventFinish;
        // Gives the player's camera target back its base value when this NPC is destroyed.
        PlayerControl.instance.cameraTarget = PlayerControl.instance.baseCameraTarget;
    }
}
