/*
 * Moves a character along a NavMeshAgent toward one fixed destination while move input is held,
 * and lets the speed die away when the input is released. Each frame, Update reads console or
 * mouse and keyboard input and then runs deceleration, the footstep check and the animation swap,
 * in that order. All of these share navMeshAgent.speed: StartMove raises it, DescreaseSpeed and
 * Reset lower it, and ShowFootStep and CheckAnimation read it. When the speed reaches
 * showIconSpeed, the footstep icon is shown, gameEnd is set, and
 * EventStealWatchZCH.instance.ShowGameFail runs half a second later.
 */
namespace GamePlay.StealWatch
{
    using UnityEngine;
    using UnityEngine.AI;
    using Spine.Unity;
    using InControl;

    public class EventStealWatchZCY : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to run Awake; later instances do not overwrite it.
        /// </summary>
        public static EventStealWatchZCY instance;

        public NavMeshAgent navMeshAgent;
        [Tooltip("大猫脚步声图标")]
        public GameObject footStepObj;
        public bool gameEnd;

        [Header("喝牛奶和土豆相关")]
        public bool contactMilk;
        public bool contactPotato;
        public bool stopUpdate;

        [Header("动画")]
        public SkeletonAnimation stealAnimation;

        public SkeletonAnimation backAnimation;

        private GameObject milkObj;

        /// <summary>
        /// Fixed target read in Start and assigned again on every StartMove call.
        /// </summary>
        private Vector3 desPos;

        /// <summary>
        /// Acceleration per second. With the defaults, 4.5 seconds of held input take the speed
        /// from 0 to showIconSpeed.
        /// </summary>
        public float speedAddValue = 1f;

        public float maxMoveSpeed = 6f;

        public float showIconSpeed = 4.5f;

        /// <summary>
        /// Speeds below this stop at once when input ends; speeds at or above it coast down.
        /// </summary>
        public float inertiaSpeed = 3f;

        /// <summary>
        /// The steal animation plays at speed / baseAnimSpeed, so a speed of 3 plays it at 2x.
        /// </summary>
        public float baseAnimSpeed = 1.5f;

        //减速的值
        private float speedMinusValue = 1f;

        private bool showSpeedUpIcon;

        /// <summary>
        /// Stays false while the click is held, so CheckClickObject runs only on the first frame of
        /// a click.
        /// </summary>
        private bool firstClick = true;
        /// <summary>
        /// True while input is driving movement; StartDecreaseSpeed acts only while it is set,
        /// which is the first frame after release.
        /// </summary>
        private bool inputToMove;
        private bool startDecreaseSpeed;
        /// <summary>
        /// Set when a mouse click hits the milk object; the rest of that hold is then ignored.
        /// </summary>
        private bool clickObject;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        private void Start()
        {
            // Both scene objects must exist by these names, or Start fails here.
            milkObj = GameObject.Find("EventStealWatchMilk").transform.GetChild(0).gameObject;
            desPos = GameObject.Find("EventStealWatchZCYDes").transform.position;
            navMeshAgent.destination = desPos;

            stealAnimation.SetAnimation("qiaomo", true);
            QA.showIconMan.RemoveShowIconItem(footStepObj);
            // Leaves the agent stopped with zero speed until the first move input.
            Reset();
        }

        private void Update()
        {
            //感染大猫暂时不处理输入
            if (gameEnd || QA.dialogUI.gameObject.activeInHierarchy || QA.dragMan.isDragging || stopUpdate)
            {
                // Reset runs on every blocked frame, so speed stays at zero and the agent stays
                // stopped while a dialog is open, a drag is active or the game has ended.
                Reset();
                return;
            }

            if (!QA.eventTriggerCtrl.isInEvent)
            {
                //主机
                if (GameController.manager.operatingMode == OperatingMode.Console)
                {
                    //需要点击后移动
                    if (QA.keystrokeMan.IsHandleClick(InputControlType.Action1))
                    {
                        //如果是拿起牛奶，就不走动了
                        if (clickObject) return;
                        if (firstClick)
                        {
                            firstClick = false;
                            // On console, Action1 only triggers the milk object and never starts
                            // movement; only the left stick or D-pad moves.
                            CheckClickObject(true);
                        }
                    }

                    else if (HasMoveInput(true))
                    {
                        StartMove();
                    }
                        //鼠标没有按下，减速移动
                    else
                    {
                        // This must run before inputToMove is cleared, because it acts only while
                        // inputToMove is still true.
                        StartDecreaseSpeed();
                        inputToMove = false;
                        firstClick = true;
                        clickObject = false;
                    }
                }
                    //鼠标和键盘操作
                else if (GameController.manager.operatingMode != OperatingMode.Console)
                {
                    //需要点击后移动
                    if (Input.GetMouseButton(0))
                    {
                        //如果是拿起牛奶，就不走动了
                        if (clickObject) return;
                        if (firstClick)
                        {
                            firstClick = false;
                            CheckClickObject(false);
                        }
                        else
                        {
                            // Holding the mouse button past its first frame moves the character,
                            // unless that click hit the milk.
                            StartMove();
                        }
                    }
                    else if (HasMoveInput(false))
                    {
                        StartMove();
                    }
                        //鼠标没有按下，减速移动
                    else
                    {
                        StartDecreaseSpeed();
                        inputToMove = false;
                        firstClick = true;
                        clickObject = false;
                    }
                }
            }
            else
            {
                //看大猫转身的时候会触发情史线，然后会开对话，就不重置速度了
                inputToMove = false;
                // Speed is not reset here, so any deceleration already in progress continues
                // below.
                firstClick = true;
                clickObject = false;
            }

            DescreaseSpeed();
            ShowFootStep();
            CheckAnimation();
        }

        private void CheckAnimation()
        {
            if (EventStealWatchZCH.instance != null)
            {
                if (EventStealWatchZCH.instance.isWatching)
                {
                    // The back skeleton is shown only while the watcher looks and the character is
                    // standing still; any speed keeps the steal skeleton active.
                    if (Mathf.Approximately(navMeshAgent.speed, 0))
                    {
                        ChangeAnimation(false);
                        //动画挪回来，防止动画之间的位移导致动画播放异常        
                        backAnimation.transform.localPosition = stealAnimation.transform.localPosition;
                    }
                    else
                    {
                        ChangeAnimation(true);
                    }
                }
                else
                {
                    ChangeAnimation(true);
                }
            }
        }

        private void ChangeAnimation(bool isCat)
        {
            stealAnimation.gameObject.SetActiveFast(isCat);
            backAnimation.gameObject.SetActiveFast(!isCat);
            // The IsEffectPlaying checks keep the looping effect from being restarted or stopped
            // again on every frame.
            if (!isCat && !SoundManager.instance.IsEffectPlaying("Music/1 ChapterOne/Section 5/wankuai"))
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/wankuai", true);
            }
            else if (isCat && SoundManager.instance.IsEffectPlaying("Music/1 ChapterOne/Section 5/wankuai"))
            {
                SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 5/wankuai");
            }
        }

        private void ShowFootStep()
        {
            // showSpeedUpIcon makes this fire only once; after that, gameEnd makes Update reset
            // and return on every frame.
            if (navMeshAgent.speed >= showIconSpeed && !showSpeedUpIcon)
            {
                // Random.Range with int arguments excludes the upper bound, so this picks one of
                // clips 1 to 4.
                SoundManager.instance.PlayEffect("Music/zcyFootstep/zcyFootstep" + Random.Range(1, 5));
                QA.showIconMan.AddIconItem("Ringing", footStepObj, true);
                showSpeedUpIcon = true;

                //大猫结束游戏
                gameEnd = true;
                SetNavMeshState(true);

                Util.DelayExecuteWithSecond(0.5f, () =>
                    {
                        EventStealWatchZCH.instance.ShowGameFail();
                    }
                );
            }
        }

        private void StartMove()
        {
            inputToMove = true;
            startDecreaseSpeed = false;

            SetNavMeshState(false);

            navMeshAgent.destination = desPos;
            // Speed grows by speedAddValue per second and is clamped to the range 0 to
            // maxMoveSpeed.
            navMeshAgent.speed = Mathf.Clamp(navMeshAgent.speed + speedAddValue * Time.deltaTime, 0f, maxMoveSpeed);

            stealAnimation.timeScale = navMeshAgent.speed / baseAnimSpeed;
        }

        private void StartDecreaseSpeed()
        {
            if (inputToMove)
            {
                if (navMeshAgent.speed >= inertiaSpeed)
                {
                    startDecreaseSpeed = true;
                    // Deceleration is set to twice the release speed, so coasting always takes
                    // about half a second: a speed of 4 falls by 8 per second.
                    speedMinusValue = navMeshAgent.speed*2;
                }
                else
                {
                    //没有惯性，直接把速度归零
                    Reset();
                }
            }
        }

        private void DescreaseSpeed()
        {
            if (startDecreaseSpeed)
            {
                navMeshAgent.speed = Mathf.Clamp(navMeshAgent.speed - speedMinusValue * Time.deltaTime, 0f, maxMoveSpeed);
                // Once the speed reaches zero, Reset stops the agent and clears the deceleration
                // so it cannot run again.
                if (Mathf.Approximately(navMeshAgent.speed, 0))
                {
                    Reset();
                    startDecreaseSpeed = false;
                }
            }
        }

        //检测点击的物体
        private void CheckClickObject(bool isConsole)
        {
            if (isConsole) //点到牛奶就播动画
            {
                milkObj.GetComponentInChildren<ClickableObject>().PointerClickDetailOperation();
            }
            else
            {
                RaycastHit hit;
                // Only colliders on layer 13 are hit; the hit counts only when the collider's
                // parent has the milk bottle's name.
                Physics.Raycast(Camera.main.ScreenPointToRay(Util.GetMousePosition()), out hit, 6666, 1 << 13);
                if (hit.collider != null && hit.collider.transform.parent.name == "ZhuCY_cf_tieTu3_niuNaiPing_DJ")
                {
                    hit.collider.gameObject.GetComponentInChildren<ClickableObject>().PointerClickDetailOperation();
                    clickObject = true;
                }
            }
        }

        //大猫是否正在走动
        public bool IsMoving()
        {
            // Reports not moving while the back skeleton is shown, whatever the agent's state.
            return stealAnimation.gameObject.activeSelf && !navMeshAgent.isStopped;
        }

        public void SetNavMeshState(bool isStopped)
        {
            // Has no effect while the steal skeleton is inactive, so the agent keeps its previous
            // stopped state at those times.
            if (stealAnimation.gameObject.activeSelf)
            {
                navMeshAgent.isStopped = isStopped;
            }
        }

        public void Reset()
        {
            stealAnimation.timeScale = 0;
            SetNavMeshState(true);
            navMeshAgent.speed = 0;
        }

        private void OnDisable()
        {
            SetNavMeshState(true);
        }

        private void OnEnable()
        {
            // Sets isStopped directly, skipping the active-skeleton check in SetNavMeshState.
            navMeshAgent.isStopped = true;
        }

        private bool HasMoveInput(bool isConsole)
        {
            if (isConsole)
            {
                // Only leftward stick, D-pad or key input counts as movement; the speed always
                // goes toward desPos.
                return QA.keystrokeMan.IsHandleClick(InputControlType.LeftStickLeft) || QA.keystrokeMan.IsHandleClick(InputControlType.DPadLeft);
            }

            return Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow);
        }
    }
}
