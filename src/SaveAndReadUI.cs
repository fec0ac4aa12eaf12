/*
 * Runs the save/load list page. Show sets the static Read or Save mode that every SaveAndReadItem
 * checks. OnEnable pushes a keystroke layer mapping keys, mouse, pad and the vertical axis onto
 * the shared selected item, and it moves the scroll position so the selection stays visible. The
 * back button closes the page and returns to the start screen when the page was opened from the
 * start scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using InControl;

public class SaveAndReadUI : BaseNormalUI
{
    /// <summary>
    /// Static, so each SaveAndReadItem can read the current mode without holding a reference to
    /// this page.
    /// </summary>
    public static SaveAndReadUIType saveAndReadUIType;
    public Text titleText;
    public Button backButton;

    public List<SaveAndReadItem> saveAndReadItemList;

    public ScrollRect scrollRect;

    /// <summary>
    /// The selection shared with all items; items set it on hover, this page sets it on navigation,
    /// and ReadGame clears it.
    /// </summary>
    public static SaveAndReadItem selectedSaveAndReadItem;

    public VerticalLayoutGroup verticalLayoutGroup;
    public LayoutElement layoutElement;
    /// <summary>
    /// Layout measurements cached by InitData and used in every scroll-position calculation below.
    /// </summary>
    float height;
    float top;
    float bottom;
    float spacing;
    float scrollHeight;

    /// <summary>
    /// Recorded in Show and used by the back button to decide whether to reopen the start screen.
    /// </summary>
    bool fromStartGameScene = false;

    void Start()
    {
        AddButtonClickEvent();
    }

    void InitData()
    {
        // These values are read at enable time, so layout changes made later are not reflected
        // until the page is enabled again.
        height = layoutElement.preferredHeight;
        top = verticalLayoutGroup.padding.top;
        bottom = verticalLayoutGroup.padding.bottom;
        spacing = verticalLayoutGroup.spacing;
        scrollHeight = scrollRect.GetComponent<RectTransform>().rect.height;

        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            var autoSave = 0;
            // The denominator treats the content as ten rows with nine spacings plus padding,
            // minus the viewport height, which gives the scrollable distance. With autoSave at 0,
            // both Max terms are 0, so the position becomes 1 - top / distance, which is near the
            // top.
            scrollRect.verticalNormalizedPosition = 1f - (Mathf.Max(0, autoSave - 3) * height + Mathf.Max(0, autoSave - 4) * spacing + top) / (top + bottom + height * 10 + spacing * 9 - scrollHeight);
        }

        // Every enable starts the selection on the first list entry.
        selectedSaveAndReadItem = saveAndReadItemList[0];
    }


    public override void Show(Dictionary<string, string> dict = null)
    {
        // Without a dictionary holding at least one key, the page logs an error and is not shown;
        // a dictionary that lacks the key "type" throws at the lookup below.
        if (dict == null || dict.Keys.Count == 0)
        {
            Debug.LogError("Error Data");
            return;
        }
        base.Show(dict);
        fromStartGameScene = (GameController.manager.curSceneType == SceneType.Start);

        // Any "type" other than "Read" selects Save mode.
        saveAndReadUIType = dict["type"] == "Read" ? SaveAndReadUIType.Read : SaveAndReadUIType.Save;
        scrollRect.verticalNormalizedPosition = 1f;
        titleText.text = saveAndReadUIType == SaveAndReadUIType.Read ? "读取游戏" : "保存游戏";
    }

    void OnEnable()
    {
        // All input for this page goes through this layer, which OnDisable pops; this assumes it
        // is still the top layer when the page is disabled.
        var layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name);
        layer.RegisterKey(KeyCode.Escape, () =>
        {
            // Escape and the right mouse button first close an open confirmation alert and only
            // otherwise act as the back button.
            if (GameController.manager.infoAlertUI.gameObject.activeInHierarchy)
            {
                GameController.manager.infoAlertUI.Hide();
                return;
            }
            this.backButton.onClick.Invoke();
        });
        layer.RegisterMouse(1, () =>
        {
            if (GameController.manager.infoAlertUI.gameObject.activeInHierarchy)
            {
                GameController.manager.infoAlertUI.Hide();
                return;
            }
            this.backButton.onClick.Invoke();
        });

        layer.RegisterKeys(new List<KeyCode>() { KeyCode.Return, KeyCode.KeypadEnter }, () =>
         {
             selectedSaveAndReadItem.ClickSelf();
         });
        layer.RegisterKey(KeyCode.Backspace, () =>
        {
            selectedSaveAndReadItem.trashCanBtn.onClick.Invoke();
        });
        // Pad D-pad up and down move the selection with wrap-around, using 0.02 as a dead zone;
        // for example, with 10 items, up from index 0 gives (0 - 1 + 10) % 10 = 9, and down from 9
        // gives 0.
        layer.RegisterHandle(InputControlType.DPadY, null, (inputControl) =>
        {
            if (inputControl.Value > 0.02f)
            {
                if (selectedSaveAndReadItem == null)
                {
                    selectedSaveAndReadItem = saveAndReadItemList[0];
                    return;
                }
                var leftIndex = saveAndReadItemList.IndexOf(selectedSaveAndReadItem);
                float rectTransHeight = verticalLayoutGroup.GetComponent<RectTransform>().rect.height;
                // The scroll step is computed from the index before it changes, then the selection
                // moves.
                ScrollRectExtension.MoveToTopByStep(scrollRect, leftIndex, rectTransHeight, scrollHeight, verticalLayoutGroup.transform.childCount, height, top, spacing);
                leftIndex = (leftIndex - 1 + saveAndReadItemList.Count) % saveAndReadItemList.Count;
                selectedSaveAndReadItem = saveAndReadItemList[leftIndex];
            }
            else if (inputControl.Value < -0.02f)
            {
                if (selectedSaveAndReadItem == null)
                {
                    selectedSaveAndReadItem = saveAndReadItemList[0];
                    return;
                }
                var rightIndex = saveAndReadItemList.IndexOf(selectedSaveAndReadItem);
                float rectTransHeight = verticalLayoutGroup.GetComponent<RectTransform>().rect.height;
                ScrollRectExtension.MoveToBottomByStep(scrollRect, rightIndex, rectTransHeight, scrollHeight, verticalLayoutGroup.transform.childCount, height, top, spacing);
                rightIndex = (rightIndex + 1) % saveAndReadItemList.Count;
                selectedSaveAndReadItem = saveAndReadItemList[rightIndex];
            }
        });
        layer.RegisterHandle(InputControlType.Action1, null, (inputControl) =>
        {
            selectedSaveAndReadItem.ClickSelf();
        });
        layer.RegisterHandle(InputControlType.Action2, null, (inputControl) =>
        {
            if (GameController.manager.infoAlertUI.gameObject.activeInHierarchy)
            {
                GameController.manager.infoAlertUI.Hide();
                return;
            }
            this.backButton.onClick.Invoke();
        });
        layer.RegisterHandle(InputControlType.Action3, null, (inputControl) =>
        {
            selectedSaveAndReadItem.trashCanBtn.onClick.Invoke();
        });
        layer.RegisterAxis("Vertical", () =>
        {
            if (selectedSaveAndReadItem == null)
            {
                selectedSaveAndReadItem = saveAndReadItemList[0];
                return;
            }

            var upIndex = saveAndReadItemList.IndexOf(selectedSaveAndReadItem);

            upIndex = (upIndex - 1 + saveAndReadItemList.Count) % saveAndReadItemList.Count;
            selectedSaveAndReadItem = saveAndReadItemList[upIndex];

            // lowerOffset is the normalized position of the viewport's bottom edge; the view
            // scrolls only when the new row lies above the current top or below that edge.
            var lowerOffset = scrollRect.verticalNormalizedPosition - scrollHeight / (top + bottom + height * 10 + spacing * 9 - scrollHeight);
            // The rows and spacings counted are capped at 6.5 and 6, so for example indexes 7 to 9
            // all target the same position near the bottom.
            var nextTop = 1f - ((Mathf.Min(upIndex, 6.5f)) * height + Mathf.Min(upIndex, 6) * spacing + top) / (top + bottom + height * 10 + spacing * 9 - scrollHeight);
            if (nextTop >= scrollRect.verticalNormalizedPosition || nextTop <= lowerOffset)
            {
                scrollRect.verticalNormalizedPosition = nextTop;
            }
        }, () =>
        {
            if (selectedSaveAndReadItem == null)
            {
                selectedSaveAndReadItem = saveAndReadItemList[0];
                return;
            }
            var downIndex = saveAndReadItemList.IndexOf(selectedSaveAndReadItem);
            downIndex = (downIndex + 1) % saveAndReadItemList.Count;
            selectedSaveAndReadItem = saveAndReadItemList[downIndex];

            var upperOffset = scrollRect.verticalNormalizedPosition + scrollHeight / (top + bottom + height * 10 + spacing * 9 - scrollHeight);
            // Rows begin to count only from index 3, so downIndex 5 counts 2.5 rows and 1.5
            // spacings, while indexes 0 to 2 give 1 - top / distance.
            var nextBottom = 1f - ((Mathf.Max(0, downIndex - 2.5f)) * height + Mathf.Max(0, downIndex - 3.5f) * spacing + top) / (top + bottom + height * 10 + spacing * 9 - scrollHeight);
            if (nextBottom >= upperOffset || nextBottom <= scrollRect.verticalNormalizedPosition)
            {
                scrollRect.verticalNormalizedPosition = nextBottom;
            }
        }, null);

        // Runs after the layer is set up; it sets the initial selection and the Console scroll
        // position.
        InitData();
    }

    void OnDisable()
    {
        QA.keystrokeMan.PopTopKeystorkeLayer();
    }

    public void AddButtonClickEvent()
    {
        backButton.onClick.AddListener(() =>
        {
            // Going back is ignored while a scene is loading.
            if (GameController.manager.sceneLoadingUI.isInLoading)
                return;
            this.gameObject.SetActiveFast(false);
            if (fromStartGameScene)
            {
                GameController.manager.normalUIManager.ShowPage(NormalUIType.StartGameUI);
            }
        });
    }
}
