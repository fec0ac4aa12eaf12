/*
 * Shows the player's owned tools as a horizontal, scrollable bar and lets the player pick, inspect
 * and drag a tool onto clickable UI. Init caches layout measurements, builds one ToolItem per
 * owned tool id and subscribes to refresh messages so the bar is rebuilt when the tools change.
 * Show opens the panel with size tweens, and OnEnable pushes a keystroke layer whose keys and pad
 * buttons step the selection, scroll the bar and close the panel; OnDisable removes that layer.
 * Selection lives in two static fields: selectedItem drives the description panel through Update,
 * and preSelectedItem is the pad cursor used when confirming on a tip. Hide resets the tweens,
 * deactivates the panel and restores the backpack button state saved by Show.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;
public class ToolUI : MonoBehaviour
{
    /// <summary>
    /// Static, so the choice outlives the panel being disabled and re-enabled; Update watches its
    /// toolInfo to refresh the description.
    /// </summary>
    public static ToolItem selectedItem;
    /// <summary>
    /// Pad cursor; Action1 applies this item's tool to the selected tip item.
    /// </summary>
    public static ToolItem preSelectedItem;
    public RawImage blurBgRawImage;
    public Image blackBgImage;
    public Image useTipImage;
    public Image moveTargetImage;
    public Image notebookBtnImage;
    public Image operationTipUIRightImage;
    public Image operationTipUILeftImage;
    public Text taskDescText;
    public Text toolItemNameText;
    public Text toolDescribeText;
    public Button notebookBtn;
    public Transform toolParent;
    public ScrollRect scrollRect;
    public RectTransform backpackBarRect;
    public GameObject toolbarObj;
    public GameObject taskObj;
    public ToolItem toolItemPrefab;
    public CanvasGroup cg;
    public CanvasGroup toolDescribeCg;
    public HorizontalLayoutGroup horizontalLayoutGroup;
    public GameObject operationTipObj;
    public List<ToolItem> toolItemList = new List<ToolItem>();
    public List<Sprite> useTipSpriteList;
    public List<Sprite> operationTipUIRightSpriteList;
    public List<Sprite> operationTipUILeftSpriteList;
    public List<Sprite> notebookBtnSpriteList;
    /// <summary>
    /// Set in Init and passed to every scroll step together with scrollWidth.
    /// </summary>
    float spacing;
    float scrollWidth;
    /// <summary>
    /// Fixed item width in layout units, used with spacing to compute scroll steps.
    /// </summary>
    const float width = 92;
    /// <summary>
    /// Captured by Show only while the panel is inactive, so a second Show while open cannot
    /// overwrite it with false; Hide writes it back.
    /// </summary>
    bool originBackpackState;
    Tweener backpackBarTweener;
    Tweener scrollRectTweener;
    Tweener toolDescribeCgTweener;
    /// <summary>
    /// Assigned in Start; ResetAnimaState and Show use it, so both depend on Start having run.
    /// </summary>
    RectTransform toolbarRectTran;
    KeystrokeLayer layer;
    /// <summary>
    /// Last info shown in the description, used by Update for change detection.
    /// </summary>
    ToolInfo preToolInfo;
    /// <summary>
    /// Set when a drag starts and handed to the drop target on release.
    /// </summary>
    ToolInfo dragToolInfo;
    /// <summary>
    /// Held so Init subscribes only once and OnDestroy can unsubscribe.
    /// </summary>
    TinyMessageSubscriptionToken token;
    protected virtual void OnEnable()
    {
        QA.virtualMouseUI.SetShowState(false);
        // A fresh layer is pushed on every enable and removed in OnDisable, so these handlers
        // exist only while the panel is active.
        layer = QA.keystrokeMan.PushNewKeystorkeLayer(gameObject.name);
        layer.RegisterKey(KeyCode.Escape, () =>
        {
            GameUI.instance.toolUI.Hide();
        });
        layer.RegisterKey(KeyCode.Tab, () =>
        {
            GameUI.instance.toolUI.Hide();
            return;
        });
        layer.RegisterMouse(1, () =>
        {
            GameUI.instance.toolUI.Hide();
            return;
        });
        layer.RegisterKey(KeyCode.F, () =>
        {
            return;
        });
        // Steps back with wraparound: with 4 items and the selection at 0, (0 - 1 + 4) % 4 = 3
        // picks the last item; adding Count first keeps the index non-negative.
        layer.RegisterKey(KeyCode.A, () =>
        {
            if (ReferenceEquals(selectedItem, null) || toolItemList.Count == 0)
            {
                return;
            }
            var index = (toolItemList.IndexOf(selectedItem) - 1 + toolItemList.Count) % toolItemList.Count;
            toolItemList[index].ClickSelf();
            // The visible width is read from the layout rect at each press, while the viewport
            // width and spacing come from Init, so Init must have run before these keys work.
            float visibleWidth = horizontalLayoutGroup.GetComponent<RectTransform>().rect.width;
            scrollRect.MoveToRightByStep(index - 1, visibleWidth, scrollWidth, horizontalLayoutGroup.transform.childCount, width, 0, spacing);
        });
        layer.RegisterKey(KeyCode.D, () =>
        {
            if (ReferenceEquals(selectedItem, null) || toolItemList.Count == 0)
            {
                return;
            }
            // Steps forward with wraparound: with 4 items at index 3, (3 + 1) % 4 = 0.
            var index = (toolItemList.IndexOf(selectedItem) + 1) % toolItemList.Count;
            toolItemList[index].ClickSelf();
            float visibleWidth = horizontalLayoutGroup.GetComponent<RectTransform>().rect.width;
            scrollRect.MoveToRightByStep(index - 1, visibleWidth, scrollWidth, horizontalLayoutGroup.transform.childCount, width, 0, spacing);
            return;
        });
        // A positive value steps forward like D and any other value, zero included, steps back
        // like A; either branch then also moves the pre-selection cursor the same way.
        layer.RegisterHandle(InControl.InputControlType.DPadY, (inputControl) =>
        {
            if (inputControl.Value > 0)
            {
                if (ReferenceEquals(selectedItem, null) || toolItemList.Count == 0)
                {
                    return;
                }
                var index = (toolItemList.IndexOf(selectedItem) + 1) % toolItemList.Count;
                toolItemList[index].ClickSelf();
                float visibleWidth = horizontalLayoutGroup.GetComponent<RectTransform>().rect.width;
                scrollRect.MoveToRightByStep(index - 1, visibleWidth, scrollWidth, horizontalLayoutGroup.transform.childCount, width, 0, spacing);
                PreSelectNextItem();
            }
            else
            {
                if (ReferenceEquals(selectedItem, null) || toolItemList.Count == 0)
                {
                    return;
                }
                var index = (toolItemList.IndexOf(selectedItem) - 1 + toolItemList.Count) % toolItemList.Count;
                toolItemList[index].ClickSelf();
                float visibleWidth = horizontalLayoutGroup.GetComponent<RectTransform>().rect.width;
                scrollRect.MoveToRightByStep(index - 1, visibleWidth, scrollWidth, horizontalLayoutGroup.transform.childCount, width, 0, spacing);
                PreSelectPreviousItem();
            }
        });

        // Acts only when an interface page is open and both a tip item and a pre-selected tool
        // exist; it hands the tool to the tip, broadcasts a refresh, then closes.
        layer.RegisterHandle(InControl.InputControlType.Action1, null, (inputControl) =>
        {
            if (QA.interfaceUIMan.activePageStack.Count > 0 && !ReferenceEquals(TipUI.selectedTipItem, null) && !ReferenceEquals(preSelectedItem, null))
            {
                TipUI.selectedTipItem.clickableUI.PointerUpOperation(preSelectedItem.toolInfo);
                QA.msgHub.Publish(new RefreshTipUIMessage());
                Hide();
            }
        });
        layer.RegisterHandle(InControl.InputControlType.Action2, null, (inputControl) =>
        {
            GameUI.instance.toolUI.Hide();
        });
        layer.RegisterHandle(InControl.InputControlType.Action4, null, (inputControl) =>
        {
            // Reuses the listener that Start adds to the notebook button.
            notebookBtn.onClick.Invoke();
        });
        if (GameController.manager.userInfo.noteDict.Count > 0)
        {
            // Shows the title of the last note in the dictionary's enumeration order, localized.
            taskDescText.text = I18NManager.instance.GetText(GameController.manager.userInfo.noteDict.Last().Value.title);
        }
        else
        {
            taskDescText.text = "";
        }
        // Keeps an existing selection, otherwise defaults to the first item; with no tools the
        // description group is hidden instead.
        if (!ReferenceEquals(selectedItem, null))
        {
            ShowToolItemDetailsInfo(selectedItem.toolInfo);
            preSelectedItem = selectedItem;
        }
        else if (toolItemList.Count > 0)
        {
            selectedItem = toolItemList[0];
            preSelectedItem = toolItemList[0];
            ShowToolItemDetailsInfo(selectedItem.toolInfo);
        }
        else
        {
            Util.SetCanvasGroupState(toolDescribeCg, false);
        }
        Util.SetCanvasGroupState(cg, true);
    }
    private void OnDestroy()
    {
        if (!ReferenceEquals(token, null))
        {
            GameController.manager.messageHub.Unsubscribe(token);
        }
    }
    /// <summary>
    /// Stops the three tweens and snaps the bars to their closed sizes and the description to
    /// transparent, so the next Show animates from the same start.
    /// </summary>
    void ResetAnimaState()
    {
        toolDescribeCgTweener.Kill();
        backpackBarTweener.Kill();
        scrollRectTweener.Kill();
        backpackBarRect.sizeDelta = Vector2.zero;
        toolbarRectTran.sizeDelta = new Vector3(0, 128);
        toolDescribeCg.alpha = 0;
    }
    void Start()
    {
        if (GameController.manager.userInfo.toolIdList.Count > 0)
        {
            // Indexing item 0 relies on Init having built toolItemList before Start runs.
            selectedItem = toolItemList[0];
            preSelectedItem = toolItemList[0];
        }
        toolbarRectTran = toolbarObj.GetComponent<RectTransform>();
        notebookBtn.onClick.AddListener(() =>
        {
            QA.normalUIMan.ShowPage(NormalUIType.NotebookUI);
        });
    }
    /// <summary>
    /// Looks up localized title and description by id and starts a one-second linear fade to
    /// opaque, kept so ResetAnimaState can stop it.
    /// </summary>
    public void ShowToolItemDetailsInfo(ToolInfo info)
    {
        toolItemNameText.text = I18NManager.instance.GetText(info.titleId);
        toolDescribeText.text = I18NManager.instance.GetText(info.descId);
        toolDescribeCgTweener = toolDescribeCg.DOFade(1, 1).SetEase(Ease.Linear);
    }
    public void Init()
    {
        spacing =  horizontalLayoutGroup.spacing;
        scrollWidth = scrollRect.GetComponent<RectTransform>().rect.width;
        InitItems();
        if (ReferenceEquals(token, null))
        {
            // Each RefreshToolMessage rebuilds every item from the current tool id list.
            token = QA.msgHub.Subscribe<RefreshToolMessage>((RefreshToolMessage m) =>
            {
                InitItems();
            });
        }
    }
    /// <summary>
    /// Ignored during a drag. With no cursor it is seeded from selectedItem, or else the last item,
    /// without moving further in that call; otherwise the bar scrolls at the current index and the
    /// cursor advances, e.g. 5 items at index 4 gives (4 + 1) % 5 = 0.
    /// </summary>
    void PreSelectNextItem()
    {
        if (QA.dragMan.isDragging)
        {
            return;
        }
        if (ReferenceEquals(preSelectedItem, null))
        {
            if (ReferenceEquals(selectedItem, null))
            {
                if (toolItemList.Count > 0)
                {
                    preSelectedItem = toolItemList[toolItemList.Count - 1];
                }
            }
            else
            {
                preSelectedItem = selectedItem;
            }
        }
        else
        {
            var currIndex = toolItemList.IndexOf(preSelectedItem);

            float visibleWidth = horizontalLayoutGroup.GetComponent<RectTransform>().rect.width;
            scrollRect.MoveToRightByStep(currIndex, visibleWidth, scrollWidth, horizontalLayoutGroup.transform.childCount, width, 0, spacing);
            currIndex = (currIndex + 1) % toolItemList.Count;
            preSelectedItem = toolItemList[currIndex];
        }
    }
    /// <summary>
    /// Mirror of PreSelectNextItem: same seeding, scrolls left, and steps back, e.g. 5 items at
    /// index 0 gives (0 - 1 + 5) % 5 = 4.
    /// </summary>
    void PreSelectPreviousItem()
    {
        if (QA.dragMan.isDragging)
        {
            return;
        }
        if (ReferenceEquals(preSelectedItem, null))
        {
            if (ReferenceEquals(selectedItem, null))
            {
                if (toolItemList.Count > 0)
                {
                    preSelectedItem = toolItemList[toolItemList.Count - 1];
                }
            }
            else
            {
                preSelectedItem = selectedItem;
            }
        }
        else
        {
            var currIndex = toolItemList.IndexOf(preSelectedItem);

            float visibleWidth = horizontalLayoutGroup.GetComponent<RectTransform>().rect.width;
            scrollRect.MoveToLeftByStep(currIndex, visibleWidth, scrollWidth, horizontalLayoutGroup.transform.childCount, width, 0, spacing);
            currIndex = (currIndex - 1 + toolItemList.Count) % toolItemList.Count;
            preSelectedItem = toolItemList[currIndex];
        }
    }
    void Update()
    {
        // The description is refreshed only when the selection's toolInfo reference changes;
        // clearing preToolInfo when nothing is selected makes a later reselection of the same tool
        // show again.
        if (!ReferenceEquals(selectedItem, null) && !ReferenceEquals(selectedItem.toolInfo, preToolInfo))
        {
            preToolInfo = selectedItem.toolInfo;
            ShowToolItemDetailsInfo(selectedItem.toolInfo);
        }
        else if (ReferenceEquals(selectedItem, null) && !ReferenceEquals(preToolInfo, null))
        {
            preToolInfo = null;
        }

        //操作提示
        operationTipUIRightImage.sprite = GameController.manager.operatingMode == OperatingMode.Console ? operationTipUIRightSpriteList[1] : operationTipUIRightSpriteList[0];
        // Each sprite list is read at index 1 in Console mode and 0 otherwise, so every list needs
        // at least two entries.
        operationTipUILeftImage.sprite = GameController.manager.operatingMode == OperatingMode.Console ? operationTipUILeftSpriteList[1] : operationTipUILeftSpriteList[0];

        notebookBtnImage.sprite = GameController.manager.operatingMode == OperatingMode.Console ? notebookBtnSpriteList[1] : notebookBtnSpriteList[0];

        useTipImage.sprite = GameController.manager.operatingMode == OperatingMode.Console ? useTipSpriteList[1] : useTipSpriteList[0];
        operationTipObj.SetActiveFast(toolItemList.Count > 0);
    }
    public void InitItems()
    {
        // Old items are destroyed and the list cleared first so a rebuild never duplicates
        // entries.
        toolParent.DeleteChildren();
        toolItemList.Clear();

        for (int i = 0; i < GameController.manager.userInfo.toolIdList.Count; i++)
        {
            var instance = Instantiate(toolItemPrefab);
            // The tool id must be a key of toolInfoDict; the dictionary indexer throws
            // KeyNotFoundException otherwise.
            instance.SetContent(QA.toolMan.toolInfoDict[GameController.manager.userInfo.toolIdList[i]]);
            instance.transform.SetParent(toolParent, false);
            toolItemList.Add(instance);
            if (i == 0)
            {
                // The first built item becomes the selection on every rebuild.
                selectedItem = instance;
            }
            // Drag start hides the item's icon, marks the drag as a tool, shows the drag image and
            // hides the whole panel through its canvas group.
            QA.dragMan.ConfigDrag(instance.gameObject, (onDragItem) =>
            {
                instance.showImage.gameObject.SetActiveFast(false);
                QA.dragMan.dragType = DragType.TOOL;
                dragToolInfo = instance.toolInfo;
                onDragItem.ShowDragImage("Sprite/Icon/" + dragToolInfo.quickUsedImageName);
                Util.SetCanvasGroupState(cg, false);
            }, null, (onDragItem) =>
            {
                // On drop over a clickable UI the tool is applied, then that UI is blocked from
                // clicks for one second; its object and old canClick flag are kept in locals
                // because the manager's field is cleared right after.
                if (!ReferenceEquals(QA.dragMan.interactClickableUI, null))
                {
                    QA.dragMan.interactClickableUI.PointerUpOperation(dragToolInfo);
                    var tempClickable = QA.dragMan.interactClickableUI.canClick;
                    var tempClickableUI = QA.dragMan.interactClickableUI;
                    QA.dragMan.interactClickableUI.canClick = false;
                    Util.DelayExecuteWithSecond(1f, () =>
                    {
                        tempClickableUI.canClick = tempClickable;
                    });
                }
                QA.dragMan.interactClickableUI = null;
                dragToolInfo = null;
                instance.showImage.gameObject.SetActiveFast(true);
                Util.SetCanvasGroupState(cg, true);
                // Closes with forceClose so the isDragging check in Hide cannot block it.
                Hide(true);
                return;
            },
            (onDragItem) =>
            {
                // Cancelled drag: restores the icon and panel but leaves the panel open.
                dragToolInfo = null;
                instance.showImage.gameObject.SetActiveFast(true);
                Util.SetCanvasGroupState(cg, true);
            });
        }
    }
    /// <summary>
    /// showAll toggles the task panel and both backgrounds; the backpack bar grows to 640 high over
    /// 0.5 s and the toolbar to 1296 by 128 over 1 s.
    /// </summary>
    public void Show(bool showAll = true)
    {
        if (!gameObject.activeInHierarchy)
        {
            originBackpackState = GameUI.instance.ShowBackpackBtn;
            GameUI.instance.ShowBackpackBtn = false;
        }

        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/ArmouLeat");

        gameObject.SetActiveFast(true);
        taskObj.SetActiveFast(showAll);
        blackBgImage.enabled = showAll;
        blurBgRawImage.enabled = showAll;
        backpackBarTweener = backpackBarRect.DOSizeDelta(new Vector2(0, 640), 0.5f);
        scrollRectTweener = toolbarRectTran.DOSizeDelta(new Vector3(1296, 128), 1f);
    }
    public void Hide(bool forceClose = false)
    {
        // A drag in progress keeps the panel open unless forced.
        if (QA.dragMan.isDragging && !forceClose)
        {
            return;
        }
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/ArmourLeath");
        ResetAnimaState();
        gameObject.SetActiveFast(false);
        GameUI.instance.ShowBackpackBtn = originBackpackState;
    }
    private void OnDisable()
    {
        QA.keystrokeMan.RemoveLayer(layer);
    }
}
