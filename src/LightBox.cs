/*
 * Runs a switch-arrangement puzzle. Each slot item gets a switch record from
 * ElectricSwitchInfo.GetData, and the first record with voltage 3 stays hidden behind an
 * interaction area until a tool is applied there. After that, switches can be dragged onto each
 * other to swap. Every swap and the completion step call CalculateVoltage, which turns the pointer
 * and decides whether the switch button lights green or red. Completion is saved in the "lightBox"
 * record so a reopened box skips the tool step.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LightBox : MonoBehaviour
{
    public Image greenLight;
    public Image redLight;
    public Button switchBtn;
    public GameObject pointer;

    public List<ElectricSwitchItem> electricSwitchItemList = new List<ElectricSwitchItem>();
    private List<ElectricSwitchInfo> electricSwitchInfoList = new List<ElectricSwitchInfo>();

    public GameObject tipUIObj;
    public GameObject handleSelectGroup;
    public SwitchInteractionArea switchInteractionArea;

    private int index;
    private bool findEmptySwitch = true;

    private float rotationTime = 0.86f;
    private float rotationAngle1 = -30f;
    private float rotationAngle2 = 0f;
    private float rotationAngle3 = 30f;
    private float rotationAngle4 = 55f;

    private int leftVoltage;
    private int rightVoltage;
    /// <summary>
    /// Set only when the left and right totals balance; the switch button reads it.
    /// </summary>
    private bool isRightVoltage;
    private bool isCompletion;

    TinyMessageSubscriptionToken token;

    private ElectricSwitchInfo dragElectricSwitchInfo;

    private void OnEnable()
    {
	    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Power Distribution Box");
        // OnEnable runs before Start, so this record is loaded before Start reads its key.
        lightBoxMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("lightBox");
    }

    private CommonMidMsgInfo<bool> lightBoxMidMsgInfo;

    // Start is called before the first frame update
    void Start()
    {
	    // Records are matched to items by position, so this list needs at least as many records as
	    // there are items.
	    electricSwitchInfoList = ElectricSwitchInfo.GetData();

	    for (int i = 0; i < electricSwitchItemList.Count; i++)
	    {
		    // Copied on each pass so every drag lambda keeps its own slot instead of the loop's
		    // final i.
		    int curIndex = i;
		    electricSwitchItemList[curIndex].electricSwitchInfo = electricSwitchInfoList[curIndex];
		    // The swap handler uses pos as an index into electricSwitchItemList, so each item's
		    // index must equal its list position.
		    electricSwitchItemList[curIndex].electricSwitchInfo.pos = electricSwitchItemList[curIndex].index;
		    string spriteUrl = "Sprite/Icon/" + electricSwitchInfoList[curIndex].switchSpriteName;
		    electricSwitchItemList[curIndex].switchImage.sprite = QA.resourceMan.GetResource<Sprite>(spriteUrl);
		    if (electricSwitchItemList[curIndex].electricSwitchInfo.voltage == 3 && findEmptySwitch)
		    {
			    index = curIndex;
			    findEmptySwitch = false;
			    switchInteractionArea.gameObject.transform.localPosition =
				    electricSwitchItemList[curIndex].gameObject.transform.localPosition;
			    electricSwitchItemList[curIndex].gameObject.SetActiveFast(false);
		    }

		    electricSwitchItemList[curIndex].SetDragState(false);

		    // Begin-drag shows the dragged sprite and fades the source; end-drag restores it and
		    // publishes the message that triggers the swap handler.
		    QA.dragMan.ConfigDrag(electricSwitchItemList[curIndex].gameObject, (onDragItem) =>
		    {
			    dragElectricSwitchInfo = electricSwitchItemList[curIndex].electricSwitchInfo;
			    onDragItem.ShowDragImage("Sprite/Icon/" + dragElectricSwitchInfo.switchSpriteName);
			    electricSwitchItemList[curIndex].Fade(false);
		    }, null, (onDragItem) =>
		    {
			    QA.msgHub.Publish(new ElectricSwitchMessage());
			    electricSwitchItemList[curIndex].Fade(true);
		    });
	    }

	    // A saved completion restores the finished state: the hidden slot is shown, dragging is
	    // enabled, the area is hidden and the pointer is recalculated.
	    if (lightBoxMidMsgInfo.key)
	    {
		    electricSwitchItemList[index].gameObject.SetActiveFast(true);
		    for (int i = 0; i < electricSwitchItemList.Count; i++)
		    {
			    electricSwitchItemList[i].SetDragState(true);
		    }

		    switchInteractionArea.gameObject.SetActiveFast(false);
		    isCompletion = true;
		    CalculateVoltage();
	    }

	    // Runs when a tool is released on the area. The slot fades in over one second, and only
	    // then is completion saved and dragging enabled.
	    switchInteractionArea.SetContent((id) =>
	    {
		    QA.taskMan.AddTaskId(300364);
		    electricSwitchItemList[index].gameObject.SetActiveFast(true);
		    electricSwitchItemList[index].switchImage.DOFade(0, 0);
		    electricSwitchItemList[index].switchImage.DOFade(1, 1).OnComplete(() =>
		    {
			    isCompletion = true;
			    switchInteractionArea.gameObject.SetActiveFast(false);
			    
			    lightBoxMidMsgInfo.key = true;
			    CalculateVoltage();
			    for (int i = 0; i < electricSwitchItemList.Count; i++)
			    {
				    electricSwitchItemList[i].SetDragState(true);
			    }
		    });
	    });

	    switchBtn.onClick.AddListener(() =>
	    {
		    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Clicks10");
		    switchBtn.gameObject.SetActiveFast(false);

		    // On success dragging is locked and all pages close after one second; on failure the
		    // red light shows for half a second, then the button returns for another try.
		    if (isRightVoltage)
		    {
			    greenLight.gameObject.SetActiveFast(true);
			    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Voltage and power on sound");
			    for (int i = 0; i < electricSwitchItemList.Count; i++)
			    {
				    electricSwitchItemList[i].SetDragState(false);
			    }
			    QA.taskMan.AddTaskId(300359);
			    Util.DelayExecuteWithSecond(1.0f, () =>
			    {
				    QA.interfaceUIMan.HideAllPage();
			    });
		    }
		    else
		    {
			    redLight.gameObject.SetActiveFast(true);
			    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Power on failure");
			    Util.DelayExecuteWithSecond(0.5f, () =>
			    {
				    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Tiaozha");
				    redLight.gameObject.SetActiveFast(false);
				    switchBtn.gameObject.SetActiveFast(true);
			    });
		    }
	    });

	    token = QA.msgHub.Subscribe<ElectricSwitchMessage>(m =>
	    {
		    // A drop outside any switch leaves enterElectricSwitchInfo null, so nothing is
		    // swapped.
		    if (QA.dragMan.enterElectricSwitchInfo == null) return;
		    int dragPos = dragElectricSwitchInfo.pos;
		    int enterPos = QA.dragMan.enterElectricSwitchInfo.pos;

		    // Swaps the two records between slots, then rewrites pos so each record matches its
		    // new slot before the sprites are reloaded.
		    electricSwitchItemList[dragPos].electricSwitchInfo =
			    QA.dragMan.enterElectricSwitchInfo;
		    electricSwitchItemList[enterPos].electricSwitchInfo =
			    dragElectricSwitchInfo;

		    electricSwitchItemList[dragPos].electricSwitchInfo.pos =
			    dragPos;
		    electricSwitchItemList[enterPos].electricSwitchInfo.pos =
			    enterPos;

		    QA.dragMan.enterElectricSwitchInfo = null;

		    for (int i = 0; i < electricSwitchItemList.Count; i++)
		    {
			    var url = "Sprite/Icon/" + electricSwitchItemList[i].electricSwitchInfo.switchSpriteName;
			    electricSwitchItemList[i].switchImage.sprite = QA.resourceMan.GetResource<Sprite>(url);
		    }

		    CalculateVoltage();
	    });
    }

    /// <summary>
    /// The left total sums items 0 to 2 and the right total doubles the rest. For example, a left
    /// of 1+2+3=6 and a right of (1+2)*2=6 give 0, which turns the pointer to 0 degrees and sets
    /// isRightVoltage. Results 3, -3 and -6 map to -30, 30 and 55 degrees; any other result leaves
    /// the pointer still and isRightVoltage false.
    /// </summary>
    private void CalculateVoltage()
    {
	    if (!isCompletion) return;

	    for (int i = 0; i < electricSwitchItemList.Count; i++)
	    {
		    if (i <= 2)
			    leftVoltage += electricSwitchItemList[i].electricSwitchInfo.voltage;
		    else
			    rightVoltage += electricSwitchItemList[i].electricSwitchInfo.voltage * 2;
	    }
		
	    int result = leftVoltage - rightVoltage;
	    isRightVoltage = false;
	    switch (result)
	    {
		    case 0:
			    RotateAnim(rotationAngle2);
			    isRightVoltage = true;
			    break;
		    case -3:
			    RotateAnim(rotationAngle3);
			    break;
		    case -6:
			    RotateAnim(rotationAngle4);
			    break;
		    case 3:
			    RotateAnim(rotationAngle1);
			    break; 
	    }

	    // Both totals are fields that accumulate, so they are cleared for the next call.
	    leftVoltage = 0;
	    rightVoltage = 0;
    }

    private void RotateAnim(float rotationAngle)
    {
	    // Turns the pointer to the given z angle over rotationTime with linear easing.
	    DOTween.To(() => pointer.transform.localRotation,
		    x => pointer.transform.localRotation = x, new Vector3(0,0,rotationAngle), rotationTime).SetEase(Ease.Linear);
    }

    void OnDestroy()
    {
	    // Stops the hub from calling into this destroyed box.
	    QA.msgHub.Unsubscribe(token);
    }

    void Update()
    {
	    // Each frame shows the handle group once task 300364 is recorded, and shows the tip until
	    // then.
	    handleSelectGroup.SetActiveFast(QA.taskMan.HasTaskId(300364));
	    tipUIObj.SetActiveFast(!QA.taskMan.HasTaskId(300364));
    }
}
