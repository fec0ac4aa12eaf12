/*
 * Runs a wire-swap puzzle: pressing a wire slot starts a drag in OnPointerDownWire, Update keeps
 * the slot under the pointer, and OnPointerUpWire raycasts for another slot on release. If it
 * finds one, the two entries of currentArr and the two slots' index fields are swapped, and both
 * slots are tweened into each other's place. When the tweens end, CheckToBlink flashes effects for
 * runs that are already in order, and CheckCorrect compares currentArr with "01234567" to light
 * the green light and record the stage's task. OnEnable picks stage 1 or 2 from the current
 * section, and in stage 2 the -1 entries are filled through MagneticBoxEmptySlotMessage. canClick
 * lets only one drag or swap run at a time and stays false once a stage is solved.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TinyMessenger;
using UnityEngine.EventSystems;
using InControl;
using LitJson;

/// <summary>
/// 电磁箱UI
/// </summary>
public class MagneticBox : MonoBehaviour
{
    public GameObject greenLight;               // 绿灯
    public Image imageDragging;                 // 拖拽的物体
    public Image imageSwapping;                 // 通电交换物体
    public Image imageDraggingBg;               // 按下Z的背景

    public List<MagneticBoxEmptySlot> magneticBoxEmptySlotList;   // 等待接电线的空仓
    public List<MagneticBoxInteract> magneticBoxInteractList;     // 可交互的插槽
    public Sprite[] magneticBoxBgArr = new Sprite[2];           // 背景图
    public Sprite[] wireSpriteArr1 = new Sprite[8];             // 第一关的线
    public Sprite[] wireSpriteArr2 = new Sprite[8];             // 第二关的线
    public Transform[] wireArr = new Transform[8];              // 线
    public List<GameObject> blickObjList;                       // 闪烁
    public GameObject tipUI;                    // 第二关用到的提示
    public GameObject handleSelectGroupObj;     // 手柄操作切换
    /// <summary>
    /// While true, a press can start a drag. It is cleared when a drag starts and when a stage is
    /// solved. It is set again when the drop tweens finish or, in stage 2, when installCount
    /// reaches 3.
    /// </summary>
    private bool canClick = true;
    private TinyMessageSubscriptionToken token;

    public bool isDragging;                     // 拖拽的物体状态
    private MagneticBoxInteract dragMagneticBoxInteract;            // 拖拽的物体
    private MagneticBoxInteract targetMagneticBoxInteract;          // 交换的物体
    private Vector3 startPosition = Vector3.zero;                   // 初始位置

    public List<GameObject> wirePosObjList;                        // 线的初始位置
    private int curStage;                       // 当前关卡
    private int installCount;                   // 安装的线的个数
    /// <summary>
    /// CheckCorrect reads one digit per position, so position i must hold the value i.
    /// </summary>
    private string correctArr = "01234567";     // 通电的顺序
    /// <summary>
    /// Maps each of the 8 positions to the wire value sitting there, and -1 marks an empty stage-2
    /// socket. Swaps exchange two entries by position.
    /// </summary>
    private int[] currentArr;                   // 状态
    private MagneticBoxMidMsgInfo magneticBoxMidMsgInfo;
    private KeystrokeLayer layer;
    void OnEnable()
    {
        // The handle is registered through Util.DelayExecuteByMono with a predicate that checks
        // the base UI layer can be found, since the body uses layer right away.
        Util.DelayExecuteByMono(this, () => {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            // The one controller button serves as both press and release: while dragging it drops
            // the wire, otherwise it presses the slot under the pointer.
            layer.RegisterHandle(InputControlType.Action1, null, inputControl => {
                if (isDragging)
                {
                    OnPointerUpWire();
                    return;
                }
                MagneticBoxInteract mbi = GetInteractItem();
                if (mbi != null)
                {
                    PointerEventData ped = new PointerEventData(EventSystem.current);
                    // The position is given as an offset from the screen centre, while
                    // OnPointerDownWire itself only uses the slot passed to it.
                    ped.position = mbi.transform.localPosition - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
                    mbi.OnPointerDown(ped);
                }
            });
        }, () => KeystrokeManager.FindBaseUILayer(transform) != null);
        magneticBoxMidMsgInfo = DataUtil.GetMidMsgInfo<MagneticBoxMidMsgInfo>("magneticBox");
        // Each installed wire writes its value into currentArr at the socket's position. In stage
        // 2 the subscription exists and Init(2) has built currentArr before the slots' Init calls
        // publish.
        token = QA.msgHub.Subscribe<MagneticBoxEmptySlotMessage>(m =>
        {
            // installCount comes from the shared info that the sockets increment before they
            // publish. Once three wires are in, which covers every -1 position of stage 2,
            // clicking is allowed again.
            installCount = magneticBoxMidMsgInfo.installCount;
            if(installCount >= 3) {
                canClick = true;
            }
            currentArr[m.index] = m.value;
        });
        // In section 200011 the puzzle runs as stage 1, unless task 300341 is already recorded, in
        // which case it stays locked. The early return skips the stage-2 branch below.
        if (GameController.manager.envInfo.curSection == 200011)
        {
            if (QA.taskMan.HasTaskId(300341))
            {
                canClick = false;
            }
            else
            {
                Init(1);
            }
            tipUI.SetActiveFast(false);
            return;
        }
        else if (GameController.manager.envInfo.curSection == 200012)
        {
            // In section 200012, Init(2) resets the board and clicking is then locked until three
            // wires are installed. Calling Init on each socket replays saved installs, so a
            // reopened panel gets its values back through the subscription above.
            if (QA.taskMan.HasTaskId(300353))
            {
                canClick = false;
            } 
            else
            {
                Init(2);
                canClick = false;
                for(int i = 0; i < magneticBoxEmptySlotList.Count; i++) {
                    magneticBoxEmptySlotList[i].Init();
                }
            }
        }
    }
    /// <summary>
    /// Resets the slot indices and wire positions, applies the stage's sprites and background, and
    /// loads its starting arrangement.
    /// </summary>
    private void Init(int stage)
    {
        curStage = stage;
        SortItem();
        switch (curStage)
        {
            case 1:
                for (int i = 0; i < wireArr.Length; i++)
                {
                    wireArr[i].GetComponent<Image>().sprite = wireSpriteArr1[i];
                }
                gameObject.GetComponent<Image>().sprite = magneticBoxBgArr[0];
                // Example: position 0 holds wire 7 and position 1 holds wire 0, so swapping
                // positions 0 and 1 gives {0, 7, 5, …}.
                currentArr = new int[8] {7, 0, 5, 4, 1, 3, 2, 6 };
                
                break;
            case 2:
                // Positions 1, 2 and 7 are hidden to match the -1 entries in the stage-2
                // arrangement.
                List<int> indexList = new List<int> { 1, 2, 7 };
                for (int i = 0; i < wireArr.Length; i++)
                {
                    wireArr[i].GetComponent<Image>().sprite = wireSpriteArr2[i];
                    if (indexList.Contains(i))
                    {
                        wireArr[i].GetComponent<Image>().gameObject.SetActiveFast(false);
                    }
                    
                }
                gameObject.GetComponent<Image>().sprite = magneticBoxBgArr[1];
                currentArr = new int[8] { 5, -1, -1, 7, 3, 2, 4, -1 };
                break;
            default:
                break;
        }
        greenLight.SetActiveFast(false);
        // Stage 2 sets canClick back to false right after this call.
        canClick = true;
        isDragging = false;
    }
    // 拖线
    public void OnPointerDownWire(MagneticBoxInteract mag)
    {
        // A press while a drag or swap is in progress is ignored, because canClick is false until
        // the tweens finish.
        if (canClick)
        {
            canClick = false;
            isDragging = true;
            // Exiting the page is blocked until the drop animation has finished.
            QA.interfaceUIMan.SetExitState(false);

            dragMagneticBoxInteract = mag;
            dragMagneticBoxInteract.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            // Saved so that the target slot can be moved here, or so the dragged slot can return
            // here when it is not dropped on another slot.
            startPosition = dragMagneticBoxInteract.transform.localPosition;

            imageDragging.gameObject.SetActiveFast(true);
            if (GameController.manager.operatingMode == OperatingMode.Console)
            {
                imageDraggingBg.gameObject.SetActiveFast(true);
            }
            imageDragging.sprite = dragMagneticBoxInteract.GetComponent<Image>().sprite;
            imageDragging.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }
    // 判断有无可交互物体
    private MagneticBoxInteract GetInteractItem()
    {
        // Raycasts at the current pointer position and returns the first hit, in RaycastAll order,
        // that carries MagneticBoxInteract. It returns null if there is none.
        PointerEventData ped = new PointerEventData(EventSystem.current);
        ped.position = Util.GetMousePosition();
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(ped, results);
        for (int i = 0; i < results.Count; i++)
        {
            var rc = results[i];
            if (rc.gameObject.GetComponent<MagneticBoxInteract>() != null)
            {
                return rc.gameObject.GetComponent<MagneticBoxInteract>();
            }
        }
        return null;
    }
    // 交换位置（起点和交换位置产生变化，终点不变）
    public void OnPointerUpWire()
    {
        // isDragging is tested first because dragMagneticBoxInteract is null after a drop, and
        // losing focus calls this method even when nothing is being dragged.
        if (isDragging && dragMagneticBoxInteract.index > -1)
        {
            isDragging = false;
            PointerEventData ped = new PointerEventData(EventSystem.current);
            ped.position = Util.GetMousePosition();
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(ped, results);
            bool result = false;
            for (int i = 0; i < results.Count; i++)
            {
                var rc = results[i];
                MagneticBoxInteract mbi = rc.gameObject.GetComponent<MagneticBoxInteract>(); // 可交换对象
                // The dragged slot is skipped, since Update keeps it right under the pointer.
                if (mbi != null && rc.gameObject.transform != dragMagneticBoxInteract.transform)
                {
                    targetMagneticBoxInteract = mbi;
                    int dragIndex = dragMagneticBoxInteract.index;
                    int targetIndex = targetMagneticBoxInteract.index;

                    // 目标位置反向物体位置
                    int t = currentArr[dragIndex];          
                    currentArr[dragIndex] = currentArr[targetIndex];
                    currentArr[targetIndex] = t;

                    targetMagneticBoxInteract.index = dragIndex;
                    dragMagneticBoxInteract.index = targetIndex;

                    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Install console buttons");
                    imageSwapping.gameObject.SetActiveFast(true);
                    imageSwapping.sprite = rc.gameObject.GetComponent<Image>().sprite;
                    Vector3 resultPos = rc.gameObject.transform.localPosition;
                    // Both tweens last 0.5 s. Their callbacks use the captured locals
                    // (targetIndex, resultPos, dragIndex), so clearing the fields in one callback
                    // does not affect the other.
                    dragMagneticBoxInteract.transform.DOLocalMove(resultPos, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                        imageSwapping.gameObject.SetActiveFast(false);
                        CheckToBlink(targetIndex, resultPos);
                    });
                    rc.gameObject.transform.DOLocalMove(startPosition, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                        dragMagneticBoxInteract.transform.localScale = Vector3.one;
                        // imageDragging is hidden before dragMagneticBoxInteract is cleared, so
                        // the follow step in Update never reads a null slot.
                        imageDragging.gameObject.SetActiveFast(false);
                        if (GameController.manager.operatingMode != OperatingMode.Console)
                        {
                            imageDraggingBg.gameObject.SetActiveFast(false);
                        }
                        dragMagneticBoxInteract = null;
                        targetMagneticBoxInteract = null;
                        // This is reset before CheckCorrect, which sets canClick false again when
                        // the puzzle is solved and so locks the board.
                        canClick = true;
                        QA.interfaceUIMan.SetExitState(true);
                        CheckCorrect();
                        CheckToBlink(dragIndex, startPosition);
                    });
                    result = true;
                    break;
                }
            }
            // 回归位置
            if (!result)
            {
                // With no other slot under the pointer, the dragged slot tweens back and
                // currentArr does not change.
                dragMagneticBoxInteract.transform.DOLocalMove(startPosition, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                    if (GameController.manager.operatingMode != OperatingMode.Console)
                    {
                        imageDraggingBg.gameObject.SetActiveFast(false);
                    }
                    dragMagneticBoxInteract.transform.localScale = Vector3.one;
                    imageDragging.gameObject.SetActiveFast(false);
                    dragMagneticBoxInteract = null;
                    canClick = true;
                    QA.interfaceUIMan.SetExitState(true);
                });
            }
            
        }

    }
    // 将gameObject的position设置到物体上
    void Update()
    {
        if (isDragging && dragMagneticBoxInteract != null && dragMagneticBoxInteract.index > -1)
        {
            // While dragging, the slot is moved every frame to the pointer position in the UI
            // canvas.
            dragMagneticBoxInteract.transform.localPosition = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        }
        // 正在拖则跟着
        if (imageDragging.gameObject.activeInHierarchy)
        {
            imageDragging.transform.localPosition = dragMagneticBoxInteract.transform.localPosition;
        }
        // 交换则跟着背景图走
        if (imageSwapping.gameObject.activeInHierarchy)
        {
            imageSwapping.transform.localPosition = targetMagneticBoxInteract.transform.localPosition;
        }
        // 判断是否已经接通三根线
        if (GameController.manager.envInfo.curSection == 200011)
        {
            // The controller group shows in 200011 until the stage is solved. In 200012 it shows
            // only between task 300577, which is added when all three sockets are filled, and task
            // 300353.
            handleSelectGroupObj.SetActiveFast(!QA.taskMan.HasTaskId(300341));
        }
        else if (GameController.manager.envInfo.curSection == 200012)
        {
            handleSelectGroupObj.SetActiveFast(QA.taskMan.HasTaskId(300577) && !QA.taskMan.HasTaskId(300353));
        }
        if (GameController.manager.envInfo.curSection == 200012)
        {
            tipUI.SetActiveFast(!QA.taskMan.HasTaskId(300577));
        }
    }

    void OnDisable()
    {
        // Pairs with the Subscribe call in OnEnable, so re-enabling the panel does not stack
        // handlers.
        QA.msgHub.Unsubscribe(token);
    }
    private void OnApplicationFocus(bool focus)
    {
        if(focus == false)
        {
            // Losing focus drops the drag at the current pointer position, so this can still swap
            // if the pointer is over another slot.
            OnPointerUpWire();
        }
    }
    // 判断是否触发闪烁出现
    private void CheckToBlink(int index, Vector3 showPos)
    {
        // The positions form two halves, 0–3 and 4–7. x1 holds when every position from the start
        // of the half up to index holds its own number, and x2 when every position from index to
        // the end of the half does. Example: with {0, 1, 5, …} and index 1, positions 0 and 1
        // match, so x1 is true.
        bool x1 = true;
        bool x2 = true;
        if(index >= 0 && index < 4)
        {
            for(int i = 0; i <= index; i++)
            {
                if(currentArr[i] != i)
                {
                    x1 = false;
                    break;
                }
            }
            for(int i = index; i < 4; i++)
            {
                if(currentArr[i] != i)
                {
                    x2 = false;
                    break;
                }
            }
        }
        else if(index >= 4 && index < 8)
        {
            for(int i = 4; i <= index; i++)
            {
                if (currentArr[i] != i)
                {
                    x1 = false;
                    break;
                }
            }
            for (int i = index; i < 8; i++)
            {
                if (currentArr[i] != i)
                {
                    x2 = false;
                    break;
                }
            }
        }
        if(x1 || x2)
        {
            // Each inactive blink object is moved to showPos, shown with a sound, and hidden after
            // 0.5 s. idx is copied because the lambda would otherwise capture the loop variable
            // that all iterations share.
            for(int i = 0; i < blickObjList.Count; i++)
            {
                var idx = i;
                if (blickObjList[idx].activeInHierarchy == false)
                {
                    blickObjList[idx].transform.localPosition = showPos;
                    blickObjList[idx].SetActiveFast(true);
                    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/current feedback");
                    Util.DelayExecuteWithSecond(0.5f, () => {
                        blickObjList[idx].SetActiveFast(false);
                    });
                }
            }
        }
    }
    // 判断出现顺序是否正确
    private void CheckCorrect()
    {
        // A -1 entry never equals a digit, so stage 2 cannot pass until every socket is filled. On
        // success the stage's task and tip are recorded and clicking is locked.
        bool result = true;
        for(int i = 0; i < currentArr.Length; i++)
        {
            if(currentArr[i] != int.Parse(correctArr[i].ToString()))
            {
                result = false;
                break;
            }
        }
        if(result)
        {
            greenLight.SetActiveFast(true);
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Power on sound");
            switch (curStage)
            {
                case 1:
                    canClick = false;
                    QA.taskMan.AddTaskId(300341);
                    QA.dialogUI.ShowTip("100003_dialog_37");
                    break;
                case 2:
                    canClick = false;
                    QA.taskMan.AddTaskId(300353);
                    QA.dialogUI.ShowTip("100003_dialog_187");
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// 6.15重写排序，防止线间隔不均匀
    /// </summary>
    private void SortItem () {
        // Gives each slot the index of its list position and puts wire i at the position of
        // wirePosObjList[i]. Both lists need an entry for every wireArr index.
        for(int i = 0; i < wireArr.Length; i++) {
            magneticBoxInteractList[i].index = i;
            wireArr[i].transform.localPosition = wirePosObjList[i].transform.localPosition;
        }
    }
}
