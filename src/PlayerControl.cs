/*
 * Moves the player character. Each Update picks a movement input from the keyboard, a gamepad
 * stick, a virtual joystick or a scripted auto-move vector, rounds it, doubles it while running
 * and passes it to playerAnimControl. Each FixedUpdate then turns that same playerControlInput
 * into a position change. Manual movement happens only while the NavMeshAgent is enabled but
 * stopped; MoveToPos and AsyncMoveToPos unstop the agent to path to a point and stop it again
 * within one unit of it. Facing is shown by flipping the model's x scale through directionScale,
 * and the component also switches which AudioListener is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using InControl;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Util;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; any later PlayerControl destroys its own GameObject instead of replacing this
    /// one.
    /// </summary>
    public static PlayerControl instance;
    
    public Transform cameraTarget;
    public Transform baseCameraTarget;
    public NavMeshAgent navMeshAgent;
    
    [HideInInspector]
    public Vector2 clickMousePosition;
    public Vector2 playerControlInput = Vector2.zero;
    
    public Rigidbody selfRigid;
    public CapsuleCollider selfCollider;

    public GameObject talkPosGo;
    public GameObject center;

    public bool initFinish;
    private bool isAutoMove;
    public float horizontalMoveValue;
    public float verticalMoveValue;

    private Vector2 autoMoveInput = Vector2.zero;

    public bool isRunning;
    public bool isAnimPlaying;
    public bool prohibitRightMove;

    public float directionScale = 1;

    public bool enableXMove = true;
    public bool enableZMove = true;
    public bool enableRun = true;

    private float lastRecordPositionX;

    /// <summary>
    /// After Update's rounding and run doubling, each axis holds one of -2, -1, 0, 1 or 2.
    /// </summary>
    public bool IsMoving => !Mathf.Approximately(playerControlInput.x, 0) || !Mathf.Approximately(playerControlInput.y, 0);

    /// <summary>
    /// Device input is read only when every condition holds: no auto-move, animation or fade, no
    /// tool UI, QTE, dialog or interface page, no scene loading, event or time backtrace, and none
    /// of the listed panels open. Any single one blocks input.
    /// </summary>
    public bool CanControlMove =>
        !isAutoMove &&
        !isAnimPlaying &&
        !playerAnimControl.isFading &&
        !GameUI.instance.toolUI.gameObject.activeInHierarchy &&
        !GameController.manager.disablePlayerMove &&
        !QA.qteUI.IsShowing() &&
        !QA.dialogUI.gameObject.activeInHierarchy &&
        QA.interfaceUIMan.activePageStack.Count <= 0 &&
        !GameController.manager.sceneLoadingUI.isInLoading &&
        !QA.eventTriggerCtrl.isInEvent &&
        !GameController.manager.envInfo.timeBacktrace.isInBacktrace &&
        !GameController.manager.storyUI.gameObject.activeInHierarchy &&
        !GameController.manager.detailPageUI.gameObject.activeInHierarchy &&
        !GameController.manager.selectionConfirmUI.gameObject.activeInHierarchy &&
        !GameController.manager.gameEndUI.gameObject.activeInHierarchy;
    
    public PlayerAnimControl playerAnimControl;

    /// <summary>
    /// Cleared whenever the player is shown through Show or AsyncShow.
    /// </summary>
    public List<ClickableObject> contactObjList;
    
    public AudioListener baseAudioListener;

    private AudioListener audioListener;
    private AudioListener _cameraAudioListener;

    /// <summary>
    /// Found by the GameObject name "Main Camera" on first use and cached; it is looked up again if
    /// the cached component has been destroyed, because Unity's == null is true for destroyed
    /// objects.
    /// </summary>
    private AudioListener CameraAudioListener {
        get {
            if (_cameraAudioListener == null)
            {
                _cameraAudioListener = GameObject.Find("Main Camera").GetComponent<AudioListener>();
            }

            return _cameraAudioListener;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Only the first instance survives; a duplicate removes its whole GameObject.
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        // isStopped can only be set on an active agent, hence the check.
        if (navMeshAgent.enabled)
        {
            navMeshAgent.isStopped = true;
        }

        if (audioListener == null)
        {
            audioListener = CameraAudioListener;
        }

        // The camera listener stays off while this component is enabled; OnDisable turns it back
        // on.
        audioListener.enabled = false;
    }

    private void OnDisable()
    {
        if (audioListener != null)
        {
            audioListener.enabled = true;
        }
    }

    /// <summary>
    /// Everything after the await runs only once userInfo exists, so the model closing below can
    /// happen some frames after Start.
    /// </summary>
    async void Start()
    {
        navMeshAgent.updateRotation = false;
        
        await UniTask.WaitUntil(() => { return GameController.manager.userInfo != null; });

        // For each room object, closes the model of every used article that has a resource name;
        // ids missing from articleBaseInfoDict are skipped.
        foreach (var i in GameController.manager.envInfo.roomObjectInfoDict)
        {
            for (int j = 0; j < i.Value.usedInfoList.Count; j ++) 
            {
                if (QA.articleMan.articleBaseInfoDict.ContainsKey(i.Value.usedInfoList[j]))
                {
                    ArticleBaseInfo info = QA.articleMan.articleBaseInfoDict[i.Value.usedInfoList[j]];
                    if (info.resourceName != null)
                    {
                        Util.CloseModel(info.resourceName);
                    }
                }
            }
        }

        // Does the same for each owned tool id found in toolInfoDict.
        for (int i = 0; i < GameController.manager.userInfo.toolIdList.Count; i ++)
        {
            if (QA.toolMan.toolInfoDict.ContainsKey(GameController.manager.userInfo.toolIdList[i]))
            {
                Util.CloseModel(QA.toolMan.toolInfoDict[GameController.manager.userInfo.toolIdList[i]].modelName);
            }
        }

        // Applies the stored facing, e.g. originScale 0.5 with directionScale -1 gives a model
        // scale of (-0.5, 0.5, 1).
        playerAnimControl.playerModel.transform.localScale = new Vector3(SceneSetting.instance.originScale * directionScale, SceneSetting.instance.originScale, 1);
    }

    void Update()
    {
        // Until FixedUpdate enables the agent on landing, no input is read and the animation is
        // not updated.
        if (!navMeshAgent.enabled)
        {
            return;
        }
        
        // A stopped agent means manual or auto-move control; a moving agent (MoveToPos) gets the
        // fixed input in the else branch.
        if (navMeshAgent.isStopped)
        {
            if (CanControlMove)
            {
                switch (GameController.manager.operatingMode)
                {
                    case OperatingMode.Standalone:
                        playerControlInput =
                            new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
                        break;
                    case OperatingMode.Console:
                        playerControlInput =
                            new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
                        // Keyboard axes are read first; the first device whose left stick passes
                        // the 0.02 dead zone overrides them.
                        foreach (var inputDevice in InputManager.Devices)
                        {
                            InputControl x = inputDevice.GetControl(InputControlType.LeftStickX);
                            InputControl y = inputDevice.GetControl(InputControlType.LeftStickY);

                            if ((x != null && Mathf.Abs(x.Value) > 0.02f) ||
                                (y != null && Mathf.Abs(y.Value) > 0.02f))
                            {
                                // The Vector3 converts implicitly to Vector2, dropping z.
                                playerControlInput = new Vector3(x.Value, y.Value);
                                break;
                            }
                        }

                        break;
                    case OperatingMode.Mobile:
                        playerControlInput = VirtualJoystickControl.instance.GetJoystickInput();
                        break;
                    default:
                        break;
                }

                // The axis locks zero an axis after device input is read, so they hold in every
                // operating mode but do not touch auto-move input.
                if (!enableXMove)
                {
                    playerControlInput.x = 0;
                }

                if (!enableZMove)
                {
                    playerControlInput.y = 0;
                }
            }
            else if (isAutoMove)
            {
                playerControlInput = autoMoveInput;
            }
            else
            {
                playerControlInput = Vector2.zero;
            }

            // Rounding snaps each axis to -1, 0 or 1, e.g. a stick at (0.6, -0.4) becomes (1, 0);
            // an exact 0.5 rounds to 0 because Mathf.Round rounds halves to even.
            playerControlInput = new Vector2(Mathf.Round(playerControlInput.x), Mathf.Round(playerControlInput.y));
        }
        else
        {
            // While the agent paths, the input is forced to (1, 1) so the animation shows
            // movement; FixedUpdate does not move the transform in this state.
            playerControlInput = new Vector2(1, 1);
        }

        // Only with enableRun set, running doubles the input, e.g. (1, 0) becomes (2, 0);
        // FixedUpdate then multiplies this doubled value by the run speed as well.
        playerControlInput *= enableRun ? (GameController.manager.isRunning ? 2 : 1) : 1;

        if (!isAnimPlaying)
        {
            // A rightward input under prohibitRightMove leaves the animation parameters as they
            // were; FixedUpdate skips the move as well.
            if (prohibitRightMove && playerControlInput.x > 0)
            {
                return;
            }

            playerAnimControl.UpdateMoveParam(playerControlInput);
        }
    }

    private void FixedUpdate()
    {
        // While falling under gravity, a 1-unit downward ray against layer 15 detects landing;
        // gravity is then switched off, the agent enabled but stopped, and initFinish set. This is
        // the only line in this class that enables the agent.
        if (selfRigid.useGravity &&
            Physics.Raycast(transform.position, Vector3.down, 1f, 1 << 15))
        {
            selfRigid.useGravity = false;
            navMeshAgent.enabled = true;
            navMeshAgent.isStopped = true;
            initFinish = true;
        }

        if (!navMeshAgent.enabled) {
            return;
        }
        
        // The camera target's height is reset from the scene settings every physics step, keeping
        // its x and z.
        cameraTarget.transform.localPosition = new Vector3(cameraTarget.transform.localPosition.x, SceneSetting.instance.cameraTargetPosY, cameraTarget.transform.localPosition.z);
        
        //Handle move
        if (navMeshAgent.enabled && navMeshAgent.isStopped)
        {
            if (CanControlMove || isAutoMove)
            {
                if (prohibitRightMove && playerControlInput.x > 0)
                {
                    return;
                }
                // Moves the transform directly, not through the agent; only the horizontal term is
                // scaled by originScale / 0.68. Example: input x 1, fixedDeltaTime 0.02,
                // originScale 0.68 and walk speed 5 give 0.1 units per step.
                transform.position += new Vector3(
                    playerControlInput.x * Time.fixedDeltaTime * (SceneSetting.instance.originScale / 0.68f) * (GameController.manager.isRunning ? GameController.manager.baseSetting.playerRunSpeedH : GameController.manager.baseSetting.playerWalkSpeedH),
                    0f,
                    playerControlInput.y * Time.fixedDeltaTime * (GameController.manager.isRunning ? GameController.manager.baseSetting.playerRunSpeedV : GameController.manager.baseSetting.playerWalkSpeedV));
            }
        }
        
        //Handle scale
        if (!navMeshAgent.isStopped)
        {
            // While pathing, facing follows actual motion. The model flips only after x has moved
            // more than one step's walk distance from the recorded x, which ignores small jitter.
            // A recorded x of 0 counts as unset and is simply recorded.
            if (!Mathf.Approximately(lastRecordPositionX, 0f))
            {
                if (Mathf.Abs(transform.position.x - lastRecordPositionX) > Time.fixedDeltaTime *
                    GameController.manager.baseSetting.playerWalkSpeedH)
                {
                    // Moving toward larger x gives -1, a negative model x scale, the same sign
                    // rule as the manual case below.
                    directionScale = transform.position.x > lastRecordPositionX ? -1 : 1;
                    playerAnimControl.playerModel.transform.localScale = new Vector3(
                        SceneSetting.instance.originScale * directionScale,
                        SceneSetting.instance.originScale, 1);
                    lastRecordPositionX = transform.position.x;
                }
            }
            else
            {
                lastRecordPositionX = transform.position.x;
            }
        }
        else if (!Mathf.Approximately(playerControlInput.x, 0))
        {
            // When stopped, facing follows the input sign, e.g. x 2 gives -1; zero x keeps the
            // current facing.
            directionScale = playerControlInput.x > 0 ? -1 : 1;
            playerAnimControl.playerModel.transform.localScale = new Vector3(
                SceneSetting.instance.originScale * directionScale,
                SceneSetting.instance.originScale, 1);
        }
    }

    public void ChangeAnimSpeed(float speed)
    {
        playerAnimControl.ChangeAnimSpeed(speed);
    }

    public void Hide(float time = 0, Util.NoneParamFunction callback = null)
    {
        playerAnimControl.Hide(time, callback);
    }
    
    public async UniTask AsyncHide(float time = 0)
    {
        await playerAnimControl.AsyncHide(time);
    }

    /// <summary>
    /// Recording pos.x makes the next pathing flip check measure from the spot where the player
    /// appears.
    /// </summary>
    public void Show(Vector3 pos, float scale = 1, float time = 0, Util.NoneParamFunction callBack = null)
    {
        directionScale = scale;
        contactObjList.Clear();
        playerAnimControl.Show( pos, scale, time, callBack);
        lastRecordPositionX = pos.x;
    }

    public async UniTask AsyncShow(Vector3 pos, float scale = 1, float time = 0)
    {
        directionScale = scale;
        contactObjList.Clear();
        await playerAnimControl.AsyncShow(pos, scale, time);
        lastRecordPositionX = pos.x;
    }

    /// <summary>
    /// Goes through the static instance rather than this, and always uses track 0.
    /// </summary>
    public TrackEntry SetAnimation(string animationName, bool loop)
    {
        return instance.playerAnimControl.animationState.SetAnimation(0, animationName, loop);
    }

    public void HandleInteraction(ClickableObject target)
    {
        if (target != null)
        {
            target.PointerClickDetailOperation();
        }
    }
    
    /// <summary>
    /// Paths to targetPos while temporarily setting the shared run flag; once within 1 unit it
    /// clears input, stops the agent, restores the flag and calls onArrivedStartFunction. Speed is
    /// originScale / 0.68 times the HV speed, e.g. 1.36 and 6 give 12; during time backtrace it is
    /// 0, so the agent does not move.
    /// </summary>
    public void MoveToPos(Vector3 targetPos, bool isRun = true, Util.NoneParamFunction onArrivedStartFunction = null)
    {
        var originalRunState = GameController.manager.isRunning;
        GameController.manager.isRunning = isRun;

        // Clears any earlier path before the new destination is set.
        navMeshAgent.ResetPath();
        navMeshAgent.isStopped = false;
        navMeshAgent.destination = targetPos;

        if (GameController.manager.envInfo.timeBacktrace.isInBacktrace)
        {
            navMeshAgent.speed = 0;
        }
        else
        {
            navMeshAgent.speed = SceneSetting.instance.originScale / 0.68f *
                                 (isRun ? GameController.manager.baseSetting.playerRunSpeedHV : GameController.manager.baseSetting.playerWalkSpeedHV);
        }
        
        Util.DelayExecute(
            callback: () =>
            {
                // Clearing input removes the (1, 1) value Update used while pathing; stopping the
                // agent hands control back to the manual branch.
                playerControlInput = Vector2.zero;
                if (navMeshAgent.enabled)
                {
                    navMeshAgent.ResetPath();
                    navMeshAgent.isStopped = true;
                }

                // Restores the run state captured when the move began.
                GameController.manager.isRunning = originalRunState;
                onArrivedStartFunction?.Invoke();
            },
            conditionCallback: () => { return Vector3.Distance(transform.position, targetPos) < 1; });
    }  
    
    /// <summary>
    /// Awaitable form of MoveToPos with the same speed and arrival rules; unlike MoveToPos it sets
    /// the destination without first calling ResetPath.
    /// </summary>
    public async UniTask AsyncMoveToPos(Vector3 targetPos, bool isRun = true)
    {
        var originalRunState = GameController.manager.isRunning;
        GameController.manager.isRunning = isRun;

        navMeshAgent.isStopped = false;
        navMeshAgent.destination = targetPos;
        
        if (GameController.manager.envInfo.timeBacktrace.isInBacktrace)
        {
            navMeshAgent.speed = 0;
        }
        else
        {
            navMeshAgent.speed = SceneSetting.instance.originScale / 0.68f *
                                 (isRun ? GameController.manager.baseSetting.playerRunSpeedHV : GameController.manager.baseSetting.playerWalkSpeedHV);
        }
        
        await UniTask.WaitUntil(() => { return Vector3.Distance(transform.position, targetPos) < 1; });
        playerControlInput = Vector2.zero;
        if (navMeshAgent.enabled)
        {
            navMeshAgent.ResetPath();
            navMeshAgent.isStopped = true;
        }

        GameController.manager.isRunning = originalRunState;
    }

    /// <summary>
    /// Auto-move makes CanControlMove false, so Update uses autoMoveInput, rounded, instead of
    /// device input until StopAutoMove.
    /// </summary>
    public void StartAutoMove(Vector2 input)
    {
        isAutoMove = true;
        autoMoveInput = input;
    }

    public void StopAutoMove()
    {
        isAutoMove = false;
        autoMoveInput = Vector2.zero;
    }

    /// <summary>
    /// Exactly one of the camera listener and the base listener is left enabled.
    /// </summary>
    public void ChangeAudioListener(bool isCameraAudioListener)
    {
        if (isCameraAudioListener)
        {
            CameraAudioListener.enabled = true;
            baseAudioListener.enabled = false;
        }
        else
        {
            CameraAudioListener.enabled = false;
            baseAudioListener.enabled = true;
        }
    }

    /// <summary>
    /// Multiplies the shared walk speeds by speedAdditiveRate and divides them back after time
    /// seconds, e.g. rate 1.5 turns 4 into 6 and later back into 4. Run speeds are untouched, and
    /// overlapping buffs multiply together, each removing only its own factor.
    /// </summary>
    public void AddSpeedBuff(float speedAdditiveRate, float time)
    {
        GameController.manager.baseSetting.playerWalkSpeedH = GameController.manager.baseSetting.playerWalkSpeedH * speedAdditiveRate;
        GameController.manager.baseSetting.playerWalkSpeedV = GameController.manager.baseSetting.playerWalkSpeedV * speedAdditiveRate;
        GameController.manager.baseSetting.playerWalkSpeedHV = GameController.manager.baseSetting.playerWalkSpeedHV * speedAdditiveRate;
        Util.DelayExecuteWithSecond(time,
            () =>
            {
                GameController.manager.baseSetting.playerWalkSpeedH = GameController.manager.baseSetting.playerWalkSpeedH / speedAdditiveRate;
                GameController.manager.baseSetting.playerWalkSpeedV = GameController.manager.baseSetting.playerWalkSpeedV / speedAdditiveRate;
                GameController.manager.baseSetting.playerWalkSpeedHV = GameController.manager.baseSetting.playerWalkSpeedHV / speedAdditiveRate;
            });
    }
}
