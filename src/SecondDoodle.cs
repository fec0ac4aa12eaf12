/*
 * Runs a sequence puzzle over the doodle items. Each item's callback compares its index with the
 * next entry of corPasswordList, advancing on a match and resetting with an error sound on a miss.
 * After all four match, it marks the shared entry succeeded, disables the items and, after a
 * delay, reveals each item's pattern and fades in the duster, adding task 300511. OnEnable
 * rebuilds that finished state from the saved entry.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SecondDoodle : MonoBehaviour
{
    public DusterClickUI dusterClickUI;
    public List<SecondDoodleItem> secondDoodleItemList;
    public GameObject handleSelectGroup;
    public GameObject tipUI;
    /// <summary>
    /// Item indices in the order they must be chosen; curIndex is the position of the next expected
    /// one.
    /// </summary>
    private List<int> corPasswordList = new List<int>() { 4, 3, 2, 5 };
    private int curIndex;

    private SecondDoodleMidMsg secondDoodleMidMsg;

    private void OnEnable()
    {
        secondDoodleMidMsg = DataUtil.GetMidMsgInfo<SecondDoodleMidMsg>("secondDoole");
        handleSelectGroup.SetActiveFast(!secondDoodleMidMsg.isSucceed);
        tipUI.SetActiveFast(secondDoodleMidMsg.isSucceed);
        if(secondDoodleMidMsg.isSucceed)
        {
            for (int i = 0; i < secondDoodleItemList.Count; i++)
            {
                secondDoodleItemList[i].SetClickState(false);
                secondDoodleItemList[i].roleImage.gameObject.SetActiveFast(true);
                secondDoodleItemList[i].roleImage.sprite = secondDoodleItemList[i].zcySprite;
            }
            // Item 3 uses DusterClickUI's closed-mouth sprite instead of its zcySprite; this needs
            // at least four items in the list.
            secondDoodleItemList[3].roleImage.sprite = dusterClickUI.zcyCloseMouthSprite;
        }
        if (secondDoodleMidMsg.isSucceed && !secondDoodleMidMsg.isHadDuster)
        {           
            dusterClickUI.gameObject.SetActiveFast(true);            
            dusterClickUI.gameObject.GetComponent<Image>().DOFade(1, 0);
        }
        if(secondDoodleMidMsg.isHadDuster)
        {
            dusterClickUI.gameObject.SetActiveFast(false);
        }
    }

    private void Start()
    {
        for (int i = 0; i < secondDoodleItemList.Count; i++)
        {
            int index = i;
            secondDoodleItemList[i].SetContent(() =>
            {
                // Example: with order 4, 3, 2, 5, choosing 4 then 3 sets curIndex to 2; choosing 5
                // next resets it to 0, and 4 must be chosen again.
                if (secondDoodleItemList[index].index == corPasswordList[curIndex])
                {
                    curIndex++;
                    if (curIndex == corPasswordList.Count)
                    {
                        handleSelectGroup.SetActiveFast(false);
                        secondDoodleMidMsg.isSucceed = true;
                        for (int j = 0; j < secondDoodleItemList.Count; j++)
                        {
                            int clickIndex = j;
                            secondDoodleItemList[clickIndex].SetClickState(false);
                            // Each item schedules its own delayed reveal, and each item's pattern
                            // callback starts the duster fade and the task addition.
                            Util.DelayExecuteWithSecond(1.2f, () =>
                            {
                                secondDoodleItemList[clickIndex].SetClickState(false);
                                tipUI.SetActiveFast(true);
                                secondDoodleItemList[clickIndex].ShowZcyPattern(() => 
                                {
                                    dusterClickUI.gameObject.SetActiveFast(true);
                                    dusterClickUI.gameObject.GetComponent<Image>().DOFade(1, 1.2f).OnComplete(()=> { QA.taskMan.AddTaskId(300511); });
                                });
                            });
                        }

                    }
                }
                else
                {
                    curIndex = 0;
                    SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/mubancuowu");
                }
            });
        }
    }
}
