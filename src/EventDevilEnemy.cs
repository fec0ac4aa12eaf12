/*
 * Drives a ghost that stays hidden while EventDevilLightning's static flags report a lit flash,
 * fades in with glowing eyes as the flash darkens, and can patrol between two markers on a
 * NavMeshAgent. Each frame, Update reads those flags in UpdateEye and turns the sprite toward its
 * movement in UpdateScale. SetContent runs five frames after Start to pick the animation and start
 * Patrol. Touching the player pauses the lightning, plays a camera effect, rolls tasks back, moves
 * the player to a birth point and restarts the lightning.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class EventDevilEnemy : MonoBehaviour
{
    public SkeletonAnimation spineAnimation;
    public MeshRenderer meshRenderer;

    public bool canPatrol;//是否巡逻
    public float patrolRestTime = 2;//巡逻时在两端的休息时间
    
    public NavMeshAgent navMeshAgent;
    public string fromRoomStr;
    public string toSceneName;
    
    public int taskId=-1;//碰到时需要移除的任务ID
    public int dialogId=-1;//碰到时弹出的剧情ID
    /// <summary>
    /// Name of the GameObject the player is sent to on touch; empty means the BirthPlace object's
    /// birthPlaceGo.
    /// </summary>
    public string birthPlaceStr = "";

    public SpriteRenderer spriteRenderer;
    /// <summary>
    /// Set while a touch is being handled, because OnTriggerStay fires every physics step; it is
    /// cleared only when the camera effect finishes.
    /// </summary>
    private bool gameEnd = false;

    public GameObject patrolStartPosGo;
    public GameObject patrolEndPosGo;

    private Vector3 lastPos;
    /// <summary>
    /// Gates UpdateScale; only SetContent sets it, and only for a patrolling ghost.
    /// </summary>
    private bool startUpdateDirection;

    private Vector3 spriteOriginPos;

    //两个眼睛
    public List<Light> eyeLightList;
    /// <summary>
    /// Two anchors per eye: index 0 is used while the animation has a negative X scale, index 1
    /// otherwise.
    /// </summary>
    public List<GameObject> eye1PosList;
    public List<GameObject> eye2PosList;

    /// <summary>
    /// True from the start of the eye flash until the lightning state ends, so the flash and
    /// fade-in play once per darkening.
    /// </summary>
    private bool inShowEyeState = false;

    private CommonMidMsgInfo<bool> isTouchGhostInfo = new CommonMidMsgInfo<bool>();
    
    private void Start()
    {
        //鬼放在Player层，不被射线检测到
        gameObject.layer = LayerMask.NameToLayer("Player");
        Util.DelayExecuteWithFrame(5, SetContent);
    }

    private void SetContent()
    {
        //不闪电，隐身
        for (int i = 0; i < meshRenderer.materials.Length; i++)
        {
            // Zero-duration tweens apply full opacity and white at once, undoing any fade left on
            // the materials.
            meshRenderer.materials[i].DOFade(1, 0);
            meshRenderer.materials[i].DOColor(new Color(1,1,1,1), 0);
        }
        
        //在墨水鬼中，鬼在巡逻时有奔跑动画，非巡逻时有站立动画
        if (canPatrol)
        {
            spineAnimation.AnimationName = "walk-gui";
            
            //巡逻逻辑
            StopCoroutine("Patrol");
            // Started by name so that the StopCoroutine call above, which also takes the name, can
            // stop an earlier run.
            StartCoroutine("Patrol");
            
            //初始化位置，需要使用NavMeshAgent设置speed的值才能生效
            transform.position = patrolStartPosGo.transform.position;
            // Seeding lastPos after the jump keeps UpdateScale from treating the move to the start
            // marker as walking.
            lastPos = transform.position;

            startUpdateDirection = true;
        }
        else
        {
            spineAnimation.AnimationName = "idle-gui";
        }
    }

    private void StartFloat()
    {
        spriteOriginPos = spineAnimation.transform.localPosition;
        float randomY=Random.Range(1f, 2f);
        var upTween = DOTween.To(() => spineAnimation.transform.localPosition,
            x => spineAnimation.transform.localPosition = x, spriteOriginPos - new Vector3(0, 0, 0), 2 + randomY);
        var downTween = DOTween.To(() => spineAnimation.transform.localPosition,
            x => spineAnimation.transform.localPosition = x, spriteOriginPos, 2 + randomY);
        var seq = DOTween.Sequence();
        seq.Append(upTween);
        seq.Append(downTween);
        seq.SetLoops(-1);
        seq.PlayForward();
    }

    private void Update()
    {
        UpdateEye();
        UpdateScale();
    }

    /// <summary>
    /// Lit and darkening plays the eye flash and fade-in once; lit and not darkening hides the eyes
    /// and body; not lit shows the body and rearms the flash. The eye lights then follow the
    /// anchors for the current facing.
    /// </summary>
    private void UpdateEye()
    {
        if (EventDevilLightning.isInLightningState)
        {
            if (EventDevilLightning.enteringDrak)
            {
                if (!inShowEyeState)
                {
                    inShowEyeState = true;
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/moxyanhong");
                    for (int i = 0; i < eyeLightList.Count; i++)
                    {
                        eyeLightList[i].gameObject.SetActiveFast(true);
                        eyeLightList[i].intensity = 0;
                        int index = i;
                        // Each eye rises to 100 in 0.3 s, then falls to 0 over 1.2 s; index is
                        // copied so that each closure keeps its own eye and not the loop
                        // variable's final value.
                        eyeLightList[i].DOIntensity(100, 0.3f).OnComplete(() =>
                        {
                            eyeLightList[index].DOIntensity(0, 1.2f);
                        });
                    }

                    meshRenderer.enabled = this.enabled;
                    for (int i = 0; i < meshRenderer.materials.Length; i++)
                    {
                        // Opacity drops to 0 first so the 1.5 s linear fade below always starts
                        // from invisible, matching the lightning's 1.5 s fade to dark.
                        meshRenderer.materials[i].DOFade(0, 0);
                    }

                    for (int i = 0; i < meshRenderer.materials.Length; i++)
                    {
                        meshRenderer.materials[i].DOFade(1, 1.5f).SetEase(Ease.Linear);
                    }
                }
            }
            else
            {
                for (int i = 0; i < eyeLightList.Count; i++)
                {
                    eyeLightList[i].gameObject.SetActiveFast(false);
                }

                meshRenderer.enabled = false;
            }
        }
        else
        {
            for (int i = 0; i < eyeLightList.Count; i++)
            {
                eyeLightList[i].gameObject.SetActiveFast(false);
            }

            meshRenderer.enabled = true;
            inShowEyeState = false;
        }

        for (int i = 0; i < eyeLightList.Count; i++)
        {
            if (i == 0)
            {
                eyeLightList[i].transform.position = spineAnimation.transform.localScale.x < 0 ? eye1PosList[0].transform.position : eye1PosList[1].transform.position;
            }
            else
            {
                eyeLightList[i].transform.position = spineAnimation.transform.localScale.x < 0 ? eye2PosList[0].transform.position : eye2PosList[1].transform.position;
            }
        }
    }

    /// <summary>
    /// Flips the X scale once the ghost has moved more than 0.1 units since the last flip. Moving
    /// from x = 5 to x = 4.8 gives isLeft = 1, so the scale becomes +|x|; moving right gives -|x|.
    /// </summary>
    private void UpdateScale()
    {
        if (!startUpdateDirection)
        {
            return;
        }
        //修改朝向
        if (Vector3.Distance(transform.position, lastPos) > 0.1f)
        {
            float isLeft = transform.position.x < lastPos.x ? 1 : -1;
            //修改朝向，不改变原有的值，仅修改X
            spineAnimation.transform.localScale=new Vector3(Mathf.Abs(spineAnimation.transform.localScale.x)*isLeft,spineAnimation.transform.localScale.y,spineAnimation.transform.localScale.z);

            lastPos = transform.position;
        }
    }

    /// <summary>
    /// Alternates between the end and start markers. The arrival callback of Util.MoveToPos waits
    /// patrolRestTime, flips the direction and sets enterNextLoop, and WaitUntil holds the loop
    /// until then, so only one leg runs at a time.
    /// </summary>
    private IEnumerator Patrol()
    {
        bool toEndPos = true;
        bool enterNextLoop = false;
        Vector3 nextTargetPos = toEndPos ? patrolEndPosGo.transform.position : patrolStartPosGo.transform.position; ;
        while (true)
        {
            enterNextLoop = false;
            nextTargetPos = toEndPos ? patrolEndPosGo.transform.position : patrolStartPosGo.transform.position;
            Util.MoveToPos(navMeshAgent, nextTargetPos, () =>
            {
                //到边上休息几秒钟
                Util.DelayExecuteWithSecond(patrolRestTime, () =>
                {
                    toEndPos = !toEndPos;
                    enterNextLoop = true;
                });
            });
            
            yield return new WaitUntil((() => enterNextLoop));
        }
    }

    /// <summary>
    /// A touch is ignored during a lit flash, while a scene is loading, or while an earlier touch
    /// is still being handled.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (EventDevilLightning.isInLightningState || GameController.manager.sceneLoadingUI.isInLoading || gameEnd)
        {
            return;
        }

        if (other.CompareTag("PrimaryPlayer"))
        {
            gameEnd = true;
            // Hide stops the lightning and clears isInLightningState, so UpdateEye shows the ghost
            // normally during the effect.
            FindObjectOfType<EventDevilLightning>().Hide();
            isTouchGhostInfo.key = true;
            GameController.manager.disablePlayerMove = true;
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/backdate");
            GameController.manager.cameraEffect.PlayCameraEffect(RalnoVik.CameraEffectType.BACKDATE, RalnoVik.CameraType.BOTH, () =>
            {
                //跳转时的任务，剧情等
                if (taskId != -1)
                {
                    QA.taskMan.RemoveTaskFromId(taskId,true);
                }
                if (dialogId != -1)
                {
                    QA.dialogUI.ShowDialog(dialogId);
                }
                
                //恢复出生点
                PlayerControl.instance.navMeshAgent.enabled = false;
                if (birthPlaceStr.Length == 0)
                {
                    PlayerControl.instance.transform.position = GameObject.Find("BirthPlace").GetComponent<BirthPlace>().birthPlaceGo.transform.position;
                }
                else
                {
                    PlayerControl.instance.transform.position = GameObject.Find(birthPlaceStr).transform.position;
                }
                GameObject eventDevilCameraPos=GameObject.Find("EventDevilCameraPos");
                if (eventDevilCameraPos != null)
                {
                    GameObject.Find("Main Camera").transform.position = eventDevilCameraPos.transform.position;
                }
                Util.DelayExecuteWithFrame(2, () =>
                {
                    PlayerControl.instance.navMeshAgent.enabled = true;
                    PlayerControl.instance.navMeshAgent.isStopped = true;
                });
                // Movement, lightning and touch handling resume together once the effect
                // completes.
                GameController.manager.disablePlayerMove = false;
                FindObjectOfType<EventDevilLightning>().Show();
                gameEnd = false;
            });
        }
    }

    private void OnEnable()
    {
        isTouchGhostInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("hideGhost");
    }
}
