/*
 * Adds task 300299 the first time detail page 5 of this article is hidden, listening on the
 * message hub from Start until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using TinyMessenger;

public class AlumniBook : ClickableUI {
	TinyMessageSubscriptionToken token;
	CommonMidMsgInfo<bool> blumniBookMidMsgInfo;

	void OnEnable() {
		blumniBookMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("alumniBook");
	}

	protected override void Start() {
		base.Start();
		token = QA.msgHub.Subscribe<HideDetailMessage>((m) => {
			if (m.pageNum == 5 && m.articleId == id) {
				// The key flag in the shared info keeps the task from being added twice.
				if (!blumniBookMidMsgInfo.key) {
					QA.taskMan.AddTaskId(300299);
					blumniBookMidMsgInfo.key = true;
				}
			}
		});
	}

	void OnDestroy() {
		QA.msgHub.Unsubscribe(token);
	}

}
