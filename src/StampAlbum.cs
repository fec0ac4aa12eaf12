/*
 * Runs a stamp-placing puzzle. Stamps from stampItemList are dragged onto slots in
 * stampInteractionList, and once every stamp is placed, their slot indices read in stamp order are
 * compared with corPassword. A match locks the puzzle and adds a task id; a mismatch fades every
 * stamp back to the tray. Placement, the tool-used flag and the chosen handle group are kept in
 * StampAlbumMidMsgInfo, written on each change and applied again in OnEnable. The stamp group is
 * raised to full opacity once the stamp tool has been used, which StampToolInteraction signals
 * through task 300607 and a callback.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using InControl;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Saved puzzle state. stampInfoDict maps a stamp index to a slot index, with -1 for a stamp back
/// in the tray; selectGroup is -1 when no handle group was picked.
/// </summary>
public class StampAlbumMidMsgInfo : ToObjectInfo
{
    public bool hasUsedTool = false;
    public int selectGroup = -1;

    public Dictionary<int, int> stampInfoDict = new();

    public override void ParseData(string str)
    {
        JsonData jsonData = JsonMapper.ToObject(str);

        this.selectGroup = (int)jsonData["selectGroup"];
        this.hasUsedTool = (bool)jsonData["hasUsedTool"];

        // JSON object keys are strings, so each key is parsed back to int; an entry "2": 4 means
        // stamp 2 sits in slot 4.
        foreach (DictionaryEntry item in (IDictionary)jsonData["stampInfoDict"])
        {
            this.stampInfoDict[int.Parse(item.Key.ToString())] = int.Parse(item.Value.ToString());
        }
    }
}

public class StampAlbum : MonoBehaviour
{
    public Button openBtn;
    public GameObject openStampAlbumObj;

    public Image moveImage;

    public CanvasGroup stampItemGroup;
    public List<StampItem> stampItemList;

    // 透明交互物列表
    public List<StampInteraction> stampInteractionList;

    public StampToolInteraction stampToolInteraction;

    public List<GameObject> handleGroupList;

    public Text tipText;

    private StampAlbumMidMsgInfo stampAlbumMidMsgInfo;

    private KeystrokeLayer layer;

    private readonly string corPassword = "34210";

    private int curIndex;

    public GameObject consoleTipObj;
    public GameObject tipUIObj;

    private void OnEnable()
    {
        stampAlbumMidMsgInfo = DataUtil.GetMidMsgInfo<StampAlbumMidMsgInfo>("stampAlbum");

        // Replays the saved placement: any value other than -1 locks that stamp and draws it in
        // its slot. The value indexes stampInteractionList directly, so each slot's list position
        // must equal its index field, which is what usedPos stores.
        foreach (var item in stampAlbumMidMsgInfo.stampInfoDict)
        {
            // 将章算成使用过
            stampItemList[item.Key].usedPos = item.Value;
            // 将位置状态 改成使用过
            if (item.Value != -1)
            {
                stampItemList[item.Key].SetDragState(false);
                stampInteractionList[item.Value].Show(item.Key);
            }
        }

        // Once the tool is used, the tool object is hidden and the tray shown. Otherwise the saved
        // handle group is selected again, and -1 selects neither.
        if (stampAlbumMidMsgInfo.hasUsedTool)
        {
            stampToolInteraction.gameObject.SetActiveFast(false);
            stampItemGroup.alpha = 1;
        }
        else
        {
            if (stampAlbumMidMsgInfo.selectGroup == 0)
            {
                handleGroupList[0].SetActiveFast(true);
            }
            else if (stampAlbumMidMsgInfo.selectGroup == 1)
            {
                handleGroupList[1].SetActiveFast(true);
            }
        }

        // Placed stamps stay in the tray, dimmed rather than removed.
        for (int i = 0; i < stampItemList.Count; i++)
        {
            if (stampItemList[i].usedPos != -1)
            {
                stampItemList[i].Hide();
            }
            else
            {
                stampItemList[i].Show();
            }
        }

        Util.DelayExecuteByMono(
            this,
            () =>
            {
                layer = KeystrokeManager.FindBaseUILayer(transform);

                // The two triggers switch between the handle groups and save the choice in
                // selectGroup.
                layer.RegisterHandle(
                    InputControlType.LeftTrigger,
                    (InControl.InputControl inputControl) =>
                    {
                        stampAlbumMidMsgInfo.selectGroup = 0;
                        handleGroupList[1].SetActiveFast(false);
                        handleGroupList[0].SetActiveFast(true);
                    },
                    null
                );

                layer.RegisterHandle(
                    InputControlType.RightTrigger,
                    (InControl.InputControl inputControl) =>
                    {
                        stampAlbumMidMsgInfo.selectGroup = 1;
                        handleGroupList[0].SetActiveFast(false);
                        handleGroupList[1].SetActiveFast(true);
                    },
                    null
                );
            },
            () =>
            {
                return KeystrokeManager.FindBaseUILayer(transform) != null;
            }
        );

        // Task 300607 is the one StampToolInteraction adds when its tool animation ends, so the
        // tray is also shown when that task exists.
        if (QA.taskMan.HasTaskId(300607))
        {
            stampItemGroup.alpha = 1;
        }
    }

    void Start()
    {
        openBtn.onClick.AddListener(() =>
        {
            openBtn.gameObject.SetActiveFast(false);
            openStampAlbumObj.SetActiveFast(true);
        });

        // Runs after the stamp tool has faded out: it fades in the tip, shows handle group 1 and
        // fades the tray to full opacity over one second.
        stampToolInteraction.SetContent(() =>
        {
            tipText.DOFade(1, 1);
            handleGroupList[1].SetActiveFast(true);
            stampItemGroup.DOFade(1, 1);
        });

        for (int i = 0; i < stampInteractionList.Count; i++)
        {
            int index = i;
            // Clicking a filled slot returns its stamp. The stamp is found by comparing usedPos
            // with the slot's index, and a copy of moveImage flies from the slot back to the stamp
            // over 1.2 s.
            stampInteractionList[i].SetContent(() =>
            {
                for (int j = 0; j < stampItemList.Count; j++)
                {
                    int itemIndex = j;
                    if (stampItemList[itemIndex].usedPos == stampInteractionList[index].index)
                    {
                        // 开始移动动画
                        Image itemImage = Instantiate(moveImage, openStampAlbumObj.transform);
                        stampInteractionList[index].Hide();
                        itemImage.gameObject.SetActiveFast(true);
                        itemImage.transform.position = stampInteractionList[index].transform.position;
                        itemImage.sprite = stampItemList[itemIndex].stampImage.sprite;

                        itemImage
                            .transform.DOMove(stampItemList[itemIndex].transform.position, 1.2f)
                            .OnComplete(() =>
                            {
                                Destroy(itemImage.gameObject);
                                stampItemList[itemIndex].Show();
                            });

                        // State is cleared and saved at once, before the flight ends, so the stamp
                        // can be dragged again right away.
                        stampItemList[itemIndex].usedPos = -1;

                        stampItemList[itemIndex].SetDragState(true);

                        stampAlbumMidMsgInfo.stampInfoDict[itemIndex] = stampItemList[itemIndex].usedPos;
                    }
                }
            });
        }

        for (int i = 0; i < stampItemList.Count; i++)
        {
            int index = i;
            QA.dragMan.ConfigDrag(
                stampItemList[index].gameObject,
                (OnDragItem onDragItem) =>
                {
                    stampItemList[index].Hide();
                    onDragItem.ShowDragImage(stampItemList[index].stampImage.sprite);
                },
                null,
                (OnDragItem onDragItem) =>
                {
                    // QA.dragMan.stampInteraction is the slot under the pointer, set by
                    // StampInteraction on enter and cleared on exit. A drop anywhere else, or onto
                    // a slot whose sprite is not null, returns the stamp to the tray.
                    if (QA.dragMan.stampInteraction != null)
                    {
                        if (QA.dragMan.stampInteraction.interactionImage.sprite == null)
                        {
                            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Affix stamps");
                            QA.dragMan.stampInteraction.Show(index);
                            stampItemList[index].usedPos = QA.dragMan.stampInteraction.index;
                            stampItemList[index].Hide();
                            stampItemList[index].SetDragState(false);

                            stampAlbumMidMsgInfo.stampInfoDict[index] = stampItemList[index].usedPos;
                            CheckPassword();
                        }
                        else
                        {
                            stampItemList[index].Show();
                        }
                    }
                    else
                    {
                        stampItemList[index].Show();
                    }
                },
                null
            );
        }
    }

    /// <summary>
    /// Builds the code by appending each placed stamp's slot index in stamp order; stamps 0 to 4 in
    /// slots 1, 0, 2, 3, 4 give "10234".
    /// </summary>
    private void CheckPassword()
    {
        string input = "";

        for (int i = 0; i < stampItemList.Count; i++)
        {
            if (stampItemList[i].usedPos != -1)
            {
                input += stampItemList[i].usedPos;
            }
        }

        // With single-digit slot indices the length equals the number of placed stamps, so the
        // check waits until all stamps are placed.
        if (input.Length >= stampItemList.Count)
        {
            if (input == corPassword)
            {
                // The loop runs to the slot count but also indexes stampItemList, so both lists
                // are expected to be the same length.
                for (int i = 0; i < stampInteractionList.Count; i++)
                {
                    stampItemList[i].SetDragState(false);
                    stampInteractionList[i].SetClickState(false);
                }
                QA.interfaceUIMan.HideAllPage();
                QA.taskMan.AddTaskId(300463);
            }
            else
            {
                // A wrong code returns every stamp: slots fade out and are cleared, stamps fade
                // back in, become draggable and are saved as -1.
                for (int i = 0; i < stampInteractionList.Count; i++)
                {
                    stampInteractionList[i].FadeHide();
                    stampItemList[i].FadeShow();
                    stampItemList[i].usedPos = -1;
                    stampItemList[i].SetDragState(true);

                    stampAlbumMidMsgInfo.stampInfoDict[i] = stampItemList[i].usedPos;
                }
            }
        }
    }

    void Update()
    {
        // The tip shows until the tool task exists; the console tip shows only in console
        // operating mode.
        tipUIObj.SetActiveFast(!QA.taskMan.HasTaskId(300607));
        consoleTipObj.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
    }
}
