/*
 * Keeps one persistent in-game HUD that, while enabled, pushes its own keystroke layer and maps
 * Escape, Tab, Shift and gamepad controls to the settings page, the tool panel or running. The
 * open-page actions first check the shared page, loading and event flags, so they are ignored
 * while another page, a scene load or a scripted event is active. Each frame, Update moves the
 * backpack-and-tips group between its home position and a target position. The group jumps to the
 * target while a page is open, slides there after seven idle seconds or a gamepad click, and
 * slides back once the player moves or a page opens.
 */
using System.Collections.Generic;
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class GameUI : BaseNormalUI
{
    /// <summary>
    /// Set by the first GameUI to wake; later copies destroy themselves, so other code, such as
    /// ThanksUI, reaches the HUD through this field.
    /// </summary>
    public static GameUI instance;

    public Button backpackBtn;

    public GameObject systemObj;

    public TaskUI taskUI;
    
    public ToolUI toolUI;
    
    public ThanksUI thanksUI;
    
    public NewToolUI newToolUI;
    
    public ToBeContinuedUI toBeContntinued;

    public KeystrokeLayer layer;
    
    public GameObject backpackAndTips;
    
    public Transform backpackAndTipsTarget;

    public RectTransform rectTransform;
    
    public EndingSong endingSong;

    /// <summary>
    /// Marks that Update snapped the group to the target because a page was open, so the restore to
    /// originPos runs once when the stack empties rather than every frame.
    /// </summary>
    private bool isInInterfaceUI;

    /// <summary>
    /// True from the start of a slide toward the target until the slide home completes; stops
    /// Update from restarting the same tween each frame.
    /// </summary>
    private bool isShowingBtn;

    /// <summary>
    /// Seconds the player has stood still with no page open; cleared after a slide-in completes or
    /// when the return slide starts.
    /// </summary>
    private float timer;

    private Vector3 originPos;
    
    private bool showBackpackBtn = true;
    
    public bool ShowBackpackBtn
    {
        get => showBackpackBtn;
        set => showBackpackBtn = value;
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Keeps the HUD alive across scene loads, which is why duplicates from later scenes
            // are destroyed below.
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        // OnDisable pops the top layer, so this layer must still be on top when the HUD is
        // disabled.
        layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name);

        layer.RegisterKey(KeyCode.Escape, () =>
        {
            if (QA.interfaceUIMan.isShowingPage || 
                GameController.manager.sceneLoadingUI.isInLoading || 
                QA.eventTriggerCtrl.isInEvent)
            {
                return;
            }
            
            GameController.manager.normalUIManager.ShowPage(NormalUIType.GameSettingUI);
        });

        layer.RegisterKey(KeyCode.Tab, () =>
        {
            if (QA.interfaceUIMan.isShowingPage || 
                GameController.manager.sceneLoadingUI.isInLoading ||
                QA.eventTriggerCtrl.isInEvent ||
                !backpackBtn.gameObject.activeInHierarchy ||
                !ShowBackpackBtn)
            {
                return;
            }

            toolUI.Show();
        });
        
        // Shift toggles running on each press, while gamepad Action2 below holds it only while
        // pressed.
        layer.RegisterKeys(new List<KeyCode>() { KeyCode.LeftShift, KeyCode.RightShift }, () =>
        {
            if (!PlayerControl.instance.CanControlMove)
            {
                return;
            }

            GameController.manager.isRunning = !GameController.manager.isRunning;
        });
        
        layer.RegisterHandlePress(InputControlType.Action1, 2, (inputControl) =>
        {
            if (QA.interfaceUIMan.isShowingPage || 
                GameController.manager.sceneLoadingUI.isInLoading ||
                QA.eventTriggerCtrl.isInEvent ||
                !backpackBtn.gameObject.activeInHierarchy ||
                !ShowBackpackBtn)
            {
                return;
            }

            toolUI.Show();
        });

        layer.RegisterHandle(InputControlType.RightCommand, null, (inputControl) =>
        {
            if (QA.interfaceUIMan.isShowingPage || 
                GameController.manager.sceneLoadingUI.isInLoading ||
                QA.eventTriggerCtrl.isInEvent)
            {
                return;
            }
            
            GameController.manager.normalUIManager.ShowPage(NormalUIType.GameSettingUI);
        });

        // The first callback runs on press and the second on release.
        layer.RegisterHandle(InputControlType.Action2, (inputControl) =>
        {
            if (PlayerControl.instance == null || !PlayerControl.instance.CanControlMove)
            {
                return;
            }
            
            GameController.manager.isRunning = true;
        }, (inputControl) => 
        {
            if (PlayerControl.instance == null || !PlayerControl.instance.CanControlMove)
            {
                return;
            }
            
            GameController.manager.isRunning = false;
        });
        
        toolUI.Init();

        // Hides the backpack button for that one chapter id only; every other chapter shows it.
        ShowBackpackBtn = GameController.manager.envInfo.curChapter != 100005;
    }

    private void Start()
    {
        backpackBtn.onClick.AddListener(() =>
        {
            // With any page already open, the tool panel is shown with false passed in instead of
            // the default argument.
            if (QA.interfaceUIMan.activePageStack.Count > 0)
            {
                toolUI.Show(false);

                return;
            }
            
            toolUI.Show();
        });

        // Captured once in Start and used as the home position for every later return slide.
        originPos = backpackAndTips.transform.localPosition;
    }

    private void Update()
    {
        if (QA.interfaceUIMan.activePageStack.Count > 0)
        {
            backpackAndTips.transform.localPosition = backpackAndTipsTarget.transform.localPosition;
            isInInterfaceUI = true;
        }
        else if (isInInterfaceUI)
        {
            isInInterfaceUI = false;
            
            backpackAndTips.transform.localPosition = originPos;
        }

        //提示按钮位置逻辑控制
        if (PlayerControl.instance != null && !PlayerControl.instance.IsMoving
                    && QA.interfaceUIMan.activePageStack.Count == 0)
        {
            timer += Time.deltaTime;
            
            // Example: once timer passes 7, a 0.8 s slide starts; timer keeps growing until the
            // tween completes and resets it to 0.
            if (timer >= 7 && !isShowingBtn)
            {
                isShowingBtn = true;
                            
                backpackAndTips.transform.DOLocalMove(backpackAndTipsTarget.transform.localPosition, 0.8f).OnComplete(() => timer = 0);
            }
                    
            // A gamepad Action1 click time above zero reveals the group at once, without the
            // seven-second wait.
            if (!isShowingBtn && layer.GetHandlePressClickTime(InputControlType.Action1) > 0)
            {
                isShowingBtn = true;
                            
                backpackAndTips.transform.DOLocalMove(backpackAndTipsTarget.transform.localPosition, 0.8f).OnComplete(() => timer = 0);
            }
        }
        else if (isShowingBtn)
        {
            timer = 0;

            backpackAndTips.transform.DOLocalMove(originPos, 0.8f).OnComplete(() => isShowingBtn = false);
        }

        // Visibility is separate from position: hidden while the button flag is off, a dialog or
        // story panel is active, or an event runs.
        backpackAndTips.SetActiveFast(ShowBackpackBtn
            && !GameController.manager.dialogUI.gameObject.activeInHierarchy//案发回忆的对白时 也不开启
            && !GameController.manager.storyUI.gameObject.activeInHierarchy
            && !QA.eventTriggerCtrl.isInEvent);
    }

    private void OnDisable()
    {
        QA.keystrokeMan.PopTopKeystorkeLayer();
    }
}
