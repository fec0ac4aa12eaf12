/*
 * Shows a tear-off calendar whose page the player rips away once per story section, with a
 * leftward swipe or, in console mode, a click. OnEnable restores torn pages from the saved
 * section, Update measures mouse drags, and DoMatch decides whether a drag counts. ChangeDate then
 * plays the tear, records the section and adds the feedback task, which OnDisable checks before
 * firing a section event.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Calendar state parsed from JSON: the section whose page was last torn, and whether the section
/// 200005 thunder effect has played.
/// </summary>
public class CalendarMidMsgInfo : ToObjectInfo {
	public int saveCurSection;
	public bool hasShown;

	public override void ParseData(string str) {
		JsonData obj = JsonMapper.ToObject(str);
		this.saveCurSection = (int)obj["saveCurSection"];
		this.hasShown = (bool)obj["hasShown"];
	}

}

public class Calendar : ClickableUI {
	public List<GameObject> calenderDateList = new List<GameObject>();
	public List<CanvasGroup> canvasGroupList = new List<CanvasGroup>();
	public Text tipText;
	public TipUI tipUI;
	private Vector2 lastPos;
	private Vector2 offset;
	private Vector2 curPos;
	int taskId;
	bool isTear;
	CalendarMidMsgInfo calenderMidMsgInfo;

	void OnEnable() {
		calenderMidMsgInfo = DataUtil.GetMidMsgInfo<CalendarMidMsgInfo>("calender");
		isTear = false;
		tipText.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Standalone);
		// The tip shows only in standalone mode, and is hidden once this section's page has
		// already been torn.
		if (calenderMidMsgInfo.saveCurSection == GameController.manager.envInfo.curSection) {
			tipText.gameObject.SetActiveFast(false);
		}
		for (int i = 0; i < calenderDateList.Count; i++) {
			calenderDateList[i].SetActiveFast(true);
		}
		// Sections 200001, 200002 and 200004 tear page 0, while 200005 and 200006 already lack
		// page 0 and tear page 1. A page is hidden and tearing blocked only when the saved section
		// equals the current one.
		switch (GameController.manager.envInfo.curSection) {
			case 200001:
			case 200002:
			case 200004:
				if (calenderMidMsgInfo.saveCurSection != GameController.manager.envInfo.curSection)
					return;
				calenderDateList[0].SetActiveFast(false);
				isTear = true;
				break;
			case 200005:
			case 200006:
				calenderDateList[0].SetActiveFast(false);
				if (calenderMidMsgInfo.saveCurSection == GameController.manager.envInfo.curSection) {
					calenderDateList[1].SetActiveFast(false);
					isTear = true;
				}
				break;
		}
	}
	void SlidePage() {
		if (Input.GetMouseButtonDown(0) && !GameController.manager.dialogUI.gameObject.activeInHierarchy) {
			lastPos = Util.GetMousePosition();
		}

		if (Input.GetMouseButtonUp(0) && !GameController.manager.dialogUI.gameObject.activeInHierarchy) {
			curPos = Util.GetMousePosition();
			// Release minus press position: a press at x=500 and release at x=300 gives offset.x =
			// -200.
			offset = curPos - lastPos;
			DoMatch(offset);
		}
	}

	void DoMatch(Vector2 offset) {
		if (GameController.manager.operatingMode == OperatingMode.Console) {
			if (!isTear) {
				ChangeDate();
			}
			return;
		}
		// The drag must be mostly horizontal, leftward and at least 180 units long, so (-200, 40)
		// tears but (-150, 0) and (200, 0) do not.
		if (Mathf.Abs(offset.x) > Mathf.Abs(offset.y) && offset.x < 0 && Mathf.Abs(offset.x) >= 180 && !isTear) {
			ChangeDate();
		}
	}

	void ChangeDate() {
		tipUI.gameObject.SetActiveFast(false);
		// Set before the animation so that drags made while it plays cannot start a second tear.
		isTear = true;

		if (calenderMidMsgInfo.saveCurSection != GameController.manager.envInfo.curSection) {
			QA.interfaceUIMan.SetExitState(false, null);
			int index = 0;
			switch (GameController.manager.envInfo.curSection) {
				case 200001:
				case 200002:
				case 200004:
					index = 0;
					break;
				case 200005:
				case 200006:
					index = 1;
					break;
			}
			SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/tearCalendar");
			// The page fades from 0.8s to 1.2s, ending with its 1.2s swing to -36 degrees, and
			// exit stays disabled until the swing completes.
			DOTween.To(() => canvasGroupList[index].alpha, x => canvasGroupList[index].alpha = x, 0, 0.4f).SetDelay(0.8f);
			DOTween.To(() => calenderDateList[index].transform.localRotation, x => calenderDateList[index].transform.localRotation = x, new Vector3(0, 0, -36), 1.2f)
			.OnComplete(() => {
				QA.interfaceUIMan.SetExitState(true, null);
				tipText.DOFade(0, 0.5f).SetEase(Ease.OutCubic).OnComplete(() => {
					tipText.gameObject.SetActiveFast(false);
				});
				var articleInfo = QA.articleMan.articleBaseInfoDict[id];
				QA.dialogUI.ShowTip(QA.articleMan.GetCurFeedback(articleInfo).extraTextIds, null);
				// Recording the section here makes the next OnEnable show this page as already
				// torn.
				calenderMidMsgInfo.saveCurSection = GameController.manager.envInfo.curSection;
				taskId = QA.articleMan.GetCurFeedback(id).taskId;
				QA.taskMan.AddTaskId(taskId);
				tipUI.gameObject.SetActiveFast(true);
			});
		}
	}

	void OnDisable() {
		// taskId is assigned when a tear animation completes.
		if (QA.taskMan.HasTaskId(taskId)) {
			switch (GameController.manager.envInfo.curSection) {
				case 200001:
					QA.eventTriggerCtrl.HandleEventWithId("B12");
					break;
				case 200002:
					QA.eventTriggerCtrl.HandleEventWithId("C12");
					break;
				case 200004:
					QA.eventTriggerCtrl.HandleEventWithId("D8");
					break;
				case 200005:
					// hasShown limits the thunder effect in section 200005 to one showing.
					if (!calenderMidMsgInfo.hasShown) {
						GameController.manager.cameraEffect.ThunderLightEffect(2);
						calenderMidMsgInfo.hasShown = true;
					}
					break;
				case 200006:
					QA.eventTriggerCtrl.HandleEventWithId("F2");
					break;
				case 200003:
					break;
			}
		}
	}

	void Update() {
		SlidePage();
	}

	public override void PointerClickDetailOperation() {
		base.PointerClickDetailOperation();
		if (GameController.manager.operatingMode == OperatingMode.Console) {
			DoMatch(Vector2.zero);
		}
	}
}
