/*
 * Runs a chase in which this Spine character moves along +x after the target on each physics step.
 * FixedUpdate picks a lunge attack, a jump attack, or a speed for the next step. The Attack and
 * JumpAttack coroutines set isAttacking so FixedUpdate stops choosing while they run. EndGame
 * tears the chase down and registers a retry with the game-end UI. The trigger callbacks keep
 * touchPlayer, which JumpAttack reads mid-jump. isZCYOpeningDoor and isZCYFallDown are read here
 * but not set in this class.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class EventA8ChaseZDS : MonoBehaviour
{
    public GameObject target;
    /// <summary>
    /// Only the first instance that wakes is stored, and later ones leave it unchanged.
    /// </summary>
    public static EventA8ChaseZDS instance;
    public SkeletonAnimation runtimeSkeletonAnimation;
    public float nearSpeed;
    public float farSpeed;
    /// <summary>
    /// The ranges and distances below are in world x units.
    /// </summary>
    public float jumpRange = 30f;
    public float jumpHeight = 2.3f;
    public float jumpDistance = 15f;
    public float killRange = 12f;
    public float zcyOpenDoorSpeed;
    /// <summary>
    /// Speed switches to farSpeed at a distance of changeSpeedDistance+2 or more, and back to
    /// nearSpeed at changeSpeedDistance−2 or less. In between the current speed is kept. With a
    /// value of 10: far at 12 or more, near at 8 or less, and at 9 the speed stays unchanged.
    /// </summary>
    public float changeSpeedDistance;
    public bool isZCYOpeningDoor = false;
    public bool isZCYFallDown = false;  //掉落时会有一段追赶距离的扩大
    public bool isGameEnd = false;
    private float speed;
    private bool touchPlayer = false;
    private bool isAttacking = false;
    private Tweener tweener;
    void Awake()
    {
        if(instance==null)
        {
            instance = this;
        }
    }
    private void Start() 
    {
        // Starting at nearSpeed matches the animation timeScale of speed/nearSpeed = 1.
        speed = nearSpeed;
        runtimeSkeletonAnimation.AnimationState.Event += HandleAnimationEventFinish;
    }

    void FixedUpdate()
    {
        // When the target is cleared or the game has ended, nothing runs, including the position
        // step at the bottom.
        if(target==null||isGameEnd)
        {
            return;
        }
        if(isAttacking==false)
        {
            // A jump attack needs the target within jumpRange and more than killRange ahead in +x,
            // and either an inactive player or ZCY fallen. With the defaults 30 and 12, a target
            // 20 ahead qualifies and one 10 ahead does not.
            if(Mathf.Abs(this.transform.position.x-target.transform.position.x)<jumpRange&&target.transform.position.x-this.transform.position.x>killRange&&(PlayerControl.instance.gameObject.activeSelf==false||isZCYFallDown==true))
            {
                StartCoroutine(JumpAttack());
            }else if(Mathf.Abs(this.transform.position.x-target.transform.position.x)<killRange&&PlayerControl.instance.gameObject.activeSelf==true)
            {
                Debug.LogError("击杀");
                StartCoroutine(Attack());
            }else{
                // Speed priority: door opening first, then fallen at 80% of nearSpeed, then the
                // distance band.
                if(isZCYOpeningDoor)
                {
                    speed = zcyOpenDoorSpeed;
                }else if(isZCYFallDown==true)
                {
                    speed = nearSpeed*0.8f;
                }
                else if(Mathf.Abs(this.transform.position.x-target.transform.position.x)>=changeSpeedDistance+2f)
                {
                    speed = farSpeed;
                }else if(Mathf.Abs(this.transform.position.x-target.transform.position.x)<=changeSpeedDistance-2f)
                {
                    speed = nearSpeed;
                }
                // Animation playback follows speed relative to nearSpeed, so nearSpeed must be
                // nonzero. For example, farSpeed at twice nearSpeed plays at 2×.
                runtimeSkeletonAnimation.timeScale = speed/nearSpeed;
            }
        }
        // This step also runs during attacks, but the coroutines set speed to 0, so only their
        // tweens move the character then. Inside FixedUpdate, Time.deltaTime returns the fixed
        // timestep.
        transform.localPosition+=new Vector3(speed*Time.deltaTime,0,0);
    }

    IEnumerator Attack()
    {
        isAttacking = true;//开始杀戮时冲刺段不可打断
        speed = 0;
        runtimeSkeletonAnimation.timeScale = 1;
        // The chase animation is replaced by the one-shot "zhui" clip at normal speed.
        runtimeSkeletonAnimation.GetComponent<SkeletonAnimation>().SetAnimation("zhui",false);
        float attackWaitTime = 0.7f;
        // The lunge covers the distance nearSpeed would travel in 0.7 s, taking 0.7 s. EndGame
        // then sets isGameEnd, so FixedUpdate stops even after isAttacking is cleared.
        tweener = transform.DOLocalMoveX(this.transform.localPosition.x+nearSpeed*attackWaitTime,attackWaitTime);
        yield return tweener.WaitForCompletion();
        isAttacking = false;//杀戮结束
        EndGame();
    }

    IEnumerator JumpAttack()
    {
        isAttacking = true;//开始杀戮时冲刺段不可打断
        speed = 0;
        runtimeSkeletonAnimation.timeScale = 1;
        runtimeSkeletonAnimation.GetComponent<SkeletonAnimation>().SetAnimation("zhui",false);
        float attackWaitTime = 0.5f;
        // The run-up covers the distance nearSpeed travels in 0.5 s, the same way as in Attack.
        tweener = transform.DOLocalMoveX(this.transform.localPosition.x+nearSpeed*attackWaitTime,attackWaitTime);
        yield return tweener.WaitForCompletion();
        float jumpTime = 0.5f;
        // The x tween is not awaited. It runs alongside the y tweens, which together also take 0.5
        // s: rising over 0.3 s eased out, then falling over 0.2 s eased in.
        this.transform.DOLocalMoveX(this.transform.localPosition.x + jumpDistance, jumpTime).SetEase(Ease.Linear);
        tweener = this.transform.DOLocalMoveY(this.transform.localPosition.y + jumpHeight, jumpTime*0.6f).SetEase(Ease.OutQuad);
        yield return tweener.WaitForCompletion();
        tweener = this.transform.DOLocalMoveY(this.transform.localPosition.y - jumpHeight, jumpTime*0.4f).SetEase(Ease.InQuad);
        // Contact is checked once, 0.1 s into the fall. Touching the player before or after that
        // moment does not end the game, and neither does contact while the door is opening.
        yield return new WaitForSeconds(0.1f);
        if(touchPlayer == true&&isZCYOpeningDoor==false)
        {
            EndGame();
            yield break;
        }
        yield return tweener.WaitForCompletion();
        yield return new WaitForSeconds(1f);
        runtimeSkeletonAnimation.GetComponent<SkeletonAnimation>().SetAnimation("idle",true);
        // isAttacking stays true until the player object is active again, so FixedUpdate makes no
        // new choice while waiting. Chasing then resumes with the looping "zhuizhu" clip.
        yield return new WaitUntil(()=>PlayerControl.instance.gameObject.activeSelf);
        isAttacking = false;//杀戮结束
        runtimeSkeletonAnimation.GetComponent<SkeletonAnimation>().SetAnimation("zhuizhu",true);
    }

    private void OnTriggerEnter(Collider other)
    {
        // touchPlayer follows contact with the collider tagged PrimaryPlayer.
        if(other.CompareTag("PrimaryPlayer"))
        {
            touchPlayer = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("PrimaryPlayer"))
        {
            touchPlayer = false;
        }
    }

    private void EndGame()
    {
        isGameEnd = true;
        PlayerControl.instance.gameObject.SetActiveFast(false);
        // Deactivating this object also stops its coroutines and FixedUpdate.
        gameObject.SetActiveFast(false);
        SoundManager.instance.PlayEffect("Music/0 Prologue/gameOver");
        // The retry runs only when the game-end UI invokes this callback. The reset itself runs
        // inside the loading UI's callback, and it ends by loading "005" with "002-Corridor".
        GameController.manager.gameEndUI.SetContent(()=>{
            SoundManager.instance.PlayMusic("Music/5 Background/chaseEnvironment",0.5f);
            GameController.manager.sceneLoadingUI.Show(()=>{     
                GameController.manager.fromGameRetry = true;
                QA.qteMan.retryCount++;
                QA.qteMan.CheckRetryCount(2,1.5f);
                Debug.LogError(QA.qteMan.retryCount);
                QA.taskMan.RemoveTaskFromId(10008,false);
                GameController.manager.disablePlayerMove=false;
                QA.eventTriggerCtrl.isInEvent=false;
                GameController.manager.gameEndUI.Hide();         
                QA.sceneLoadMan.LoadScene("005","002-Corridor");
            });
        });
        QA.normalUIMan.ShowPage(NormalUIType.GameOverUI,new Dictionary<string,string>(){{"type","GameOverUIInitial"}});
        GameController.manager.disablePlayerMove = true;
        // Clearing target also makes any later FixedUpdate return at once.
        this.target = null;
        if(EventOpenDoorZCY.instance!=null)
        {
            Util.FadeOutSkeleton(EventOpenDoorZCY.instance.gameObject,"");
        }
        SoundManager.instance.StopEffect("Music/0 Prologue/breathe");
        SoundManager.instance.StopEffect("Music/0 Prologue/heartbeat");
        SoundManager.instance.StopEffect("Music/0 Prologue/shakeDoor");
        SoundManager.instance.StopEffect("Music/0 Prologue/shakeDoorLarge");
    }
    
    public void HandleAnimationEventFinish(TrackEntry trackEntry, Spine.Event e)
    {
        if(e.Data.Name=="rsound")
        {
            // Chase footsteps use the same five clips as elsewhere, at a 0.5 volume argument.
            SoundManager.instance.PlayEffect("Music/6 FootStep/0 Prologue/ZDSHome0/ZDSHome"+UnityEngine.Random.Range(1,6),false,0.5f);
        }else if(e.Data.Name=="lsound")
        {
            SoundManager.instance.PlayEffect("Music/6 FootStep/0 Prologue/ZDSHome0/ZDSHome"+UnityEngine.Random.Range(1,6),false,0.5f);
        }
    }

    
    private void OnDestroy() {
        // runtimeSkeletonAnimation must still be assigned here, since it is dereferenced to
        // unsubscribe.
        runtimeSkeletonAnimation.AnimationState.Event -= HandleAnimationEventFinish;
    }
}
