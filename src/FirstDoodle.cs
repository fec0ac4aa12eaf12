/*
 * Runs a three-state item puzzle whose progress is stored in FirstDoodleMidMsgInfo. OnEnable
 * either rolls random item states or restores saved ones. Each item's callback calls
 * CheckPassword. When every item is in state 0, the puzzle is marked solved, and after a dialog
 * and a delay the batten falls into place and becomes usable. The batten's callback in turn
 * activates the blot element, chaining the steps in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FirstDoodleMidMsgInfo : ToObjectInfo
{
    public bool isSpell;
    public bool isUsedAwl;
    public bool isUsedDuster;
    public Dictionary<int, int> itemStateDict = new Dictionary<int, int>();
    /// <summary>
    /// JSON object keys are strings, so each itemStateDict key is parsed back to an int. Entries
    /// are written into the existing dictionary, overwriting any matching keys.
    /// </summary>
    public override void ParseData(string str)
    {
        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(str);
        isSpell = (bool)jsonData["isSpell"]; ;
        isUsedAwl = (bool)jsonData["isUsedAwl"]; ;
        isUsedDuster = (bool)jsonData["isUsedDuster"]; ;

        foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)jsonData["itemStateDict"])
        {
            itemStateDict[int.Parse(item.Key.ToString())] = int.Parse(item.Value.ToString());
        }
    }
}

public class FirstDoodle : MonoBehaviour
{
    public BattenClickUI battenClickUI;
    public BlotClickUI blotClickUI;
    public List<FirstDoodleItem> fristDoodleItemList;
    public GameObject handleSelectGroup;
    public GameObject tipUI;

    private FirstDoodleMidMsgInfo firstDoodleMidMsgInfo;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < fristDoodleItemList.Count; i++)
        {
            // Every item shares the same check, so a change to any one item re-tests the whole
            // set.
            fristDoodleItemList[i].SetContent(() => {
                CheckPassword();
            });
        }

        battenClickUI.SetContent(()=> {

            blotClickUI.gameObject.SetActiveFast(true);

            QA.taskMan.AddTaskId(300522);

        });

    }

    void OnEnable()
    {
        // The state dictionary is empty on the first run. That is why the saved states are
        // restored by index only when the dictionary holds entries.
        firstDoodleMidMsgInfo = DataUtil.GetMidMsgInfo<FirstDoodleMidMsgInfo>("firstDoole");

        if (firstDoodleMidMsgInfo.itemStateDict.Count <= 0)
        {
            for (int i = 0; i < fristDoodleItemList.Count; i++)
            {
                // Range with int arguments excludes the maximum, so each item gets state 0, 1 or
                // 2.
                int tempIndex = UnityEngine.Random.Range(0, 3);
                fristDoodleItemList[i].SetState(tempIndex);
                firstDoodleMidMsgInfo.itemStateDict[i] = tempIndex;
            }
        }
        else
        {
            foreach (KeyValuePair<int, int> pair in firstDoodleMidMsgInfo.itemStateDict)
            {
                // Keys are used as list indices, so the saved keys must match the current item
                // list.
                fristDoodleItemList[pair.Key].SetState(pair.Value);
            }
        }

        handleSelectGroup.SetActiveFast(!firstDoodleMidMsgInfo.isSpell);
        tipUI.SetActiveFast(firstDoodleMidMsgInfo.isSpell);

        // A solved puzzle skips the falling animation and shows the batten already at 92 degrees,
        // with item clicks disabled.
        if (firstDoodleMidMsgInfo.isSpell)
        {
            battenClickUI.gameObject.SetActiveFast(true);
            fristDoodleItemList[1].gameObject.SetActiveFast(false);
            battenClickUI.canDragEnter = true;

            battenClickUI.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 92f));

            for (int i = 0; i < fristDoodleItemList.Count; i++)
            {
                fristDoodleItemList[i].SetClickState(false);
            }
        }

        // This check comes after the 92-degree rotation, so once the awl is used the upright
        // orientation wins.
        if (firstDoodleMidMsgInfo.isUsedAwl)
        {
            battenClickUI.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        }

    }

    private void CheckPassword()
    {
        bool isCorrect = true;

        for (int i = 0; i < fristDoodleItemList.Count; i++)
        {
            // The puzzle counts as solved only when every item is in state 0. For example, states
            // {0, 0, 1} fail at the third item.
            if (fristDoodleItemList[i].state != 0)
            {
                isCorrect = false;
                break;
            }
        }

        if (isCorrect)
        {
            handleSelectGroup.SetActiveFast(false);

            QA.interfaceUIMan.SetExitState(false);
            GameController.manager.operatingTipsUI.SetShowState(false);

            firstDoodleMidMsgInfo.isSpell = true;

            for (int i = 0; i < fristDoodleItemList.Count; i++)
            {
                fristDoodleItemList[i].SetClickState(false);
            }

            // After the dialog closes and 2 s pass, item 1 is hidden and the batten appears in its
            // place and rotates over 3 s.
            QA.dialogUI.ShowDialog(500774, delegate
                {
                    Util.DelayExecuteWithSecond(2f, () => {

                        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/MUTOUdiaoluo",false,1,0);


                        fristDoodleItemList[1].gameObject.SetActiveFast(false);
                        battenClickUI.gameObject.SetActiveFast(true);

                        battenClickUI.transform.DORotate(new Vector3(0, 0, 92f), 3f).SetEase(Ease.OutQuart)
                                            .OnComplete(() => {

                                                tipUI.SetActiveFast(true);

                                                GameController.manager.operatingTipsUI.SetShowState(true);
                                                QA.interfaceUIMan.SetExitState(true);

                                                // Drag entry is enabled only after the rotation
                                                // completes. While it is false, BattenClickUI's
                                                // SpecialJudge returns true.
                                                battenClickUI.canDragEnter = true;
                                            });

                    });
                });
        }
    }
}
