/*
 * Runs a stacking puzzle with six tableware items on three stacks. An item may be dropped only
 * onto an empty stack or onto a top item with a lower index. Init rebuilds the fixed starting
 * layout, and the reset button and Action3 both call it again. A pick-up pops the top item and
 * records it in lastItemIndex and lastStackIndex. While an item is held, Update keeps it under the
 * pointer. On release, the held item is pushed onto the first accepting stack under the pointer,
 * or returned to its source stack. In controller mode a virtual cursor steps between the stack
 * targets.
 */
using InControl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The index both identifies the item and orders it: a higher index may rest on a lower one. The
/// baseHeight field is the vertical space the item adds to its stack.
/// </summary>
public class TablewareItem
{
    public int index;
    public Transform trans;
    public float baseHeight;

    public TablewareItem(int index, Transform trans, float baseHeight)
    {
        this.index = index;
        this.trans = trans;
        this.baseHeight = baseHeight;
    }
}

public class Tableware : MonoBehaviour
{
    public GameObject[] tablewareItems;
    public float[] itemBaseHeights;
    public float[] XPositions;
    public float baseHeight;
    public Button resetBtn;
    public Image xImage;

    /// <summary>
    /// itemList is indexed by item index, and itemStackList holds the three stacks in order.
    /// </summary>
    private List<TablewareItem> itemList;
    private List<Stack<TablewareItem>> itemStackList;
    /// <summary>
    /// Both fields are -1 when nothing is held. The item index is public because TablewareInteract
    /// reads it to decide whether a controller click picks up or drops.
    /// </summary>
    private int lastStackIndex = -1;
    public int lastItemIndex = -1;
    private bool isInteractable = true;
    private ClickableUI blockClickableUI;

    public Transform cursorTrans;
    [Header("手柄操作")]
    private int virtualIndex = -1;
    public TipUI tipUI;
    public GameObject globeItemObj;
    private void OnEnable()
    {
        var layer = KeystrokeManager.FindBaseUILayer(this.transform);
        // One axis callback steps right and wraps to 0, and the other steps left and wraps to the
        // last target. Example: with 3 targets, going left from 0 gives 2. Both callbacks also
        // switch the operating mode to Console.
        layer.RegisterAxis(
                "Horizontal",
                () =>
                {
                    GameController.manager.operatingMode = OperatingMode.Console;
                    if (virtualIndex > -1)
                    {
                        virtualIndex++;
                        if (virtualIndex >= GetComponentsInChildren<TablewareInteract>().Length)
                        {
                            virtualIndex = 0;
                        }
                        SetVirtualPosition();
                    }
                },
                () =>
                {
                    GameController.manager.operatingMode = OperatingMode.Console;
                    if (virtualIndex > -1)
                    {
                        virtualIndex--;
                        if (virtualIndex < 0)
                        {
                            virtualIndex = GetComponentsInChildren<TablewareInteract>().Length - 1;
                        }
                        SetVirtualPosition();
                    }
                });
        layer.RegisterHandle(InputControlType.Action3, null, (_) =>
        {
            resetBtn.onClick.Invoke();
        });
        QA.virtualMouseUI.SetLockState(true);
        QA.virtualMouseUI.SetFadeState(0f, 0f);
        QA.interfaceUIMan.SetExitState(false, layer);
        // When already in controller mode, the cursor appears after 0.5 s on the first target.
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            Util.DelayExecuteWithSecond(0.5f, () =>
            {
                QA.virtualMouseUI.SetShowState(true);
                cursorTrans.gameObject.SetActiveFast(true);
                if (virtualIndex < 0)
                {
                    virtualIndex = 0;
                    SetVirtualPosition();
                }
            });
        }
    }

    private void OnDisable()
    {
        QA.virtualMouseUI.SetLockState(false);
    }

    private void Start()
    {
        QA.normalUIMan.ShowPage(NormalUIType.TeachingUI, new Dictionary<string, string>() { { "type", "Tableware" } } );
        Init();
        resetBtn.onClick.AddListener(() =>
        {
            Init();
        });
        blockClickableUI = GetComponentInChildren<ClickableUI>();
    }

    public void OnPointerDownStack(int stackIndex)
    {
        // While the blocking ClickableUI is active, a press on stack 1 is forwarded to it as a
        // click, and no item is picked up.
        if (blockClickableUI != null && blockClickableUI.gameObject.activeSelf && stackIndex == 1)
        {
            var eventData = new PointerEventData(EventSystem.current);
            eventData.position = Util.GetMousePosition();
            blockClickableUI.OnPointerClick(eventData);
            return;
        }
        if (!isInteractable)
        {
            return;
        }
        // Only one item can be held at a time, and pressing an empty stack is ignored.
        if (lastItemIndex >= 0)
        {
            return;
        }
        if (itemStackList[stackIndex].Count <= 0)
        {
            return;
        }
        lastStackIndex = stackIndex;
        // The item is removed from its stack immediately, so its stack no longer counts it until
        // it is pushed somewhere.
        lastItemIndex = itemStackList[stackIndex].Pop().index;
    }

    public void OnPointerUpStack()
    {
        if (!isInteractable)
        {
            return;
        }

        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Util.GetMousePosition();
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        // Takes the first stack target under the pointer that accepts the item. Example: holding
        // item 4 over a stack topped by item 3 is allowed, while holding item 2 over that stack is
        // refused and the search continues.
        foreach (var item in results)
        {
            if (item.gameObject.GetComponent<TablewareInteract>() != null)
            {
                var stackIndex = item.gameObject.GetComponent<TablewareInteract>().index;
                if (lastItemIndex >= 0)
                {
                    if (itemStackList[stackIndex].Count == 0 
                        || itemList[lastItemIndex].index > itemStackList[stackIndex].Peek().index)
                    {
                        PushStack(stackIndex, itemList[lastItemIndex]);
                        return;
                    }
                }
            }
        }

        // No accepting stack was hit, so the held item goes back to the stack it came from.
        if (lastItemIndex >= 0 && lastItemIndex < itemList.Count)
        {
            PushStack(lastStackIndex, itemList[lastItemIndex]);
        }
    }

    private void PushStack(int stackIndex, TablewareItem item)
    {
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/plate", false);
        // Height is baseHeight plus the heights of the items already on the stack. Example: with
        // baseHeight 10 and items of height 20 and 15, the new item sits at y = 45.
        var totalHeight = baseHeight;
        foreach (var stackItem in itemStackList[stackIndex])
        {
            totalHeight += stackItem.baseHeight;
        }
        item.trans.localPosition = new Vector3(XPositions[stackIndex], totalHeight, 0f);
        itemStackList[stackIndex].Push(item);
        lastStackIndex = -1;
        lastItemIndex = -1;
        // Completion means one stack holds all the items. Init never reaches this, since it places
        // at most two items per stack. After one second, this step records the task, re-enables
        // player movement, locks the puzzle and shows a closing tip.
        if (itemStackList[stackIndex].Count >= itemList.Count)
        {
            Util.DelayExecuteWithSecond(1f, () =>
            {
                QA.taskMan.AddTaskId(300309);
                GameController.manager.disablePlayerMove = false;
                isInteractable = false;
                QA.dialogUI.ShowTip("100002_game_43", () =>
                {
                    QA.interfaceUIMan.HideAllPage();
                    QA.virtualMouseUI.SetLockState(false);
                });
                
            });
        }
    }

    private void SetVirtualPosition()
    {
        // Moves the virtual mouse onto the chosen target, then shifts the cursor down by half that
        // target's height.
        if (virtualIndex > -1 && virtualIndex < GetComponentsInChildren<TablewareInteract>().Length)
        {
            QA.virtualMouseUI.SetPosition(GetComponentsInChildren<TablewareInteract>()[virtualIndex].gameObject);
            cursorTrans.position = QA.virtualMouseUI.mouseImage.transform.position;
            cursorTrans.localPosition = new Vector3(cursorTrans.localPosition.x, cursorTrans.localPosition.y - GetComponentsInChildren<TablewareInteract>()[virtualIndex].GetComponent<RectTransform>().rect.height / 2, cursorTrans.localPosition.z);
        }
       
    }

    // Update is called once per frame
    private void Update()
    {
        // Keeps the held item under the pointer, lowered by half its height.
        if (lastItemIndex >= 0 && lastStackIndex >= 0)
        {
            itemList[lastItemIndex].trans.localPosition = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
            itemList[lastItemIndex].trans.localPosition = new Vector3(itemList[lastItemIndex].trans.localPosition.x,
               itemList[lastItemIndex].trans.localPosition.y - itemList[lastItemIndex].trans.GetComponent<RectTransform>().sizeDelta.y / 2, 0f);
        }

        // The mode is checked every frame. Leaving controller mode resets virtualIndex to -1, so
        // switching back places the cursor on the first target again.
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            xImage.gameObject.SetActiveFast(true);
            QA.virtualMouseUI.SetShowState(true);
            cursorTrans.gameObject.SetActiveFast(true);
            if (virtualIndex < 0)
            {
                virtualIndex = 0;
                SetVirtualPosition();
            }
            tipUI.gameObject.SetActiveFast(globeItemObj.activeInHierarchy);
        }
        else
        {
            xImage.gameObject.SetActiveFast(false);
            QA.virtualMouseUI.SetShowState(false);
            cursorTrans.gameObject.SetActiveFast(false);
            if (virtualIndex > -1)
            {
                virtualIndex = -1;
            }
        }
    }

    /// <summary>
    /// Rebuilds the items and the three empty stacks, then pushes the start layout through
    /// PushStack: stack 0 gets items 0 and 3, stack 1 gets 2 and 5, and stack 2 gets 1 and 4. Each
    /// pair keeps its lower index at the bottom.
    /// </summary>
    private void Init()
    {
        itemList = new List<TablewareItem>();
        for (int i = 0; i < tablewareItems.Length; i++)
        {
            itemList.Add(new TablewareItem(i, tablewareItems[i].transform, itemBaseHeights[i]));
        }
        itemStackList = new List<Stack<TablewareItem>>();
        itemStackList.Add(new Stack<TablewareItem>());
        itemStackList.Add(new Stack<TablewareItem>());
        itemStackList.Add(new Stack<TablewareItem>());
        isInteractable = true;
        PushStack(0, itemList[0]);
        PushStack(0, itemList[3]);
        PushStack(1, itemList[2]);
        PushStack(1, itemList[5]);
        PushStack(2, itemList[1]);
        PushStack(2, itemList[4]);
    }
}
