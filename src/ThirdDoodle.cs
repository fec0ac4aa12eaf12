/*
 * Runs the third puzzle. On enable it restores item states from the shared "thirdDoole" progress
 * object, or randomizes them on a first visit. Every item click re-checks all states against
 * corPassword. On a match it marks the puzzle solved, locks and flips every item, and after 0.16 s
 * shows the pick-up button and tip.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 第三个关卡：小男生 恐怖小纸条
/// </summary>
public class ThirdDoodle : MonoBehaviour
{
	public AwlClickUI awlClickUI;
	public List<ThirdDoodleItem> thirdDoodleItemList;
	public GameObject handleSelectGroup;
	public GameObject tipUI;
	
	/* 正确的排序状态 */
	private string corPassword = "1012123";

	private ThirdDooldeMidMsg thirdDooldeMidMsgInfo;
	private void OnEnable()
	{
		thirdDooldeMidMsgInfo = DataUtil.GetMidMsgInfo<ThirdDooldeMidMsg>("thirdDoole");
		
		handleSelectGroup.SetActiveFast(!thirdDooldeMidMsgInfo.isSucceed);
		tipUI.SetActiveFast(thirdDooldeMidMsgInfo.isSucceed);
		
		// An empty dictionary means a first visit. Each item gets a random state from 0 to 3, and
		// the state is stored so a later enable shows the same layout.
		if (thirdDooldeMidMsgInfo.thirdDooldeItemInfoDict.Count <= 0)
		{
			for (int i = 0; i< thirdDoodleItemList.Count; i++)
			{
				int state = Random.Range(0, 4);
				thirdDoodleItemList[i].SetState(state);
				thirdDooldeMidMsgInfo.thirdDooldeItemInfoDict[i] = state;
			}
		}
		else
		{
			if (thirdDooldeMidMsgInfo.isSucceed)
			{
				awlClickUI.gameObject.SetActiveFast(true);
				foreach (var item in thirdDooldeMidMsgInfo.thirdDooldeItemInfoDict)
				{
					thirdDoodleItemList[item.Key].ResetSide();
				}
            }
            else
            {
                foreach (var item in thirdDooldeMidMsgInfo.thirdDooldeItemInfoDict)
                {
                    thirdDoodleItemList[item.Key].SetState(item.Value);
                }
            }
        }
		
		// Once picked up, the button stays hidden even on a solved puzzle.
		if (thirdDooldeMidMsgInfo.hasAcquireAwl)
		{
			awlClickUI.gameObject.SetActiveFast(false);
        }
    }
	
	void Start()
	{
		for (int i = 0; i< thirdDoodleItemList.Count; i++)
		{
			thirdDoodleItemList[i].SetContent(() =>
			{
				CheckPassword();
			});
		}
	}
	
	private void CheckPassword()
	{
		bool isSucceed = true;
		for (int i = 0; i< thirdDoodleItemList.Count; i++)
		{
			int index = i;
			// Item i needs a state equal to character i of corPassword. For example, item 0 needs
			// state 1 and item 1 needs state 0.
			if (thirdDoodleItemList[index].state.ToString() != corPassword[index].ToString())
			{
				isSucceed = false;
				break;
			}
		}
		
		if (isSucceed)
		{
			handleSelectGroup.SetActiveFast(false);
			QA.dialogUI.ShowTip("100004_common_203", null);
			thirdDooldeMidMsgInfo.isSucceed = true;
			for (int i = 0; i< thirdDoodleItemList.Count; i++)
			{
				thirdDoodleItemList[i].SetClickState(false);
				thirdDoodleItemList[i].ReverseSide();
				Util.DelayExecuteWithSecond(0.16f, () =>
				{
					awlClickUI.gameObject.SetActiveFast(true);
					tipUI.SetActiveFast(true);
					QA.taskMan.AddTaskId(300510);
				});
            }
        }
    }
}
