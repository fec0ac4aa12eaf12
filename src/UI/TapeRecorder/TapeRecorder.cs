/*
 * A clickable tape recorder with three stages, tracked by isClose and the shared
 * commonMidMsgInfo.key. Clicking while it is closed opens it. Using a tool while it is open shows
 * TapeRecorderConfirmUI. That dialog's confirm callback slides the tape in, marks the tool as used
 * and sets key. Clicking again with key set runs Close, which plays the recording with spinning
 * reels and ends with a tip that adds a task id. Because key is read from shared data on every
 * enable, a loaded tape survives re-enabling.
 */
using System;
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine.UI;

namespace UI.TapeRecorder
{
    public class TapeRecorder : ClickableUI
    {
        public TapeRecorderConfirmUI tapeRecorderConfirmUI;
        public GameObject tape;

        public Image clickImage;
        public Transform target;

        public Image closeImage;
        public Image openImage;
        public Image leftTapeHoleImage;
        public Image rightTapeHoleImage;
        public Image switchOffImage;
        public Image switchOnImage;
        public Text tipText;
        public GameObject tipObj;
        public TipItem tipItem;
        public GameObject tipUI;
        private Vector3 originPos;

        private bool isDialogFinish = false;
        private bool isTapeFinish = false;
        private CommonMidMsgInfo<bool> commonMidMsgInfo;
        private bool isClose = true;

        private void OnEnable()
        {
            // Re-read on every enable, so SpecialJudge and the click logic always see the stored
            // loaded state.
            commonMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("tapeRecorder");
        }

        private void Awake()
        {
            // Captured in Awake, before Start moves the tape back to this position and hides it.
            originPos = tape.transform.localPosition;
        }

        protected override void Start()
        {
            base.Start();
            tape.transform.localPosition = originPos;
            tape.SetActiveFast(false);
            switchOnImage.gameObject.SetActiveFast(false);
            openImage.gameObject.SetActiveFast(false);
            // Each stage sets a different check label: one here, one in Open, and one after the
            // tape slides in.
            tipItem.SetCheckTextContent("打开");
        }

        private async void Close()
        {
            // Stops clickImage from receiving raycasts so the sequence below can't be started
            // again.
            clickImage.raycastTarget = false;
            isClose = true;
            closeImage.gameObject.SetActiveFast(true);
            openImage.gameObject.SetActiveFast(false);
            await SoundManager.instance.AsyncPlayEffect("Music/1 ChapterOne/Section 2/closeTapeRecorder", false, 1f, 0f);
            // Waits half a second between the closing sound and flipping the switch images.
            await UniTask.Delay(TimeSpan.FromSeconds(0.5), false, PlayerLoopTiming.Update);
            switchOffImage.gameObject.SetActiveFast(false);
            switchOnImage.gameObject.SetActiveFast(true);
            await SoundManager.instance.AsyncPlayEffect("Music/1 ChapterOne/Section 2/pressButton", false, 1f, 0f);

            // Each reel turns 360 degrees every 3.8 s, looping until it is killed in the sound
            // callback below.
            var leftholeRotation = leftTapeHoleImage.transform.DOLocalRotate(new Vector3(0, 0, 360), 3.8f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            var rightholeRotation = rightTapeHoleImage.transform.DOLocalRotate(new Vector3(0, 0, 360), 3.8f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            tipObj.SetActiveFast(true);
            // The callback passed here hides the tip, stops both reels, resets the switch and
            // shows the dialog that records the article's feedback task.
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/englishTest", false, 1f, 0f, async ()=> {
                tipObj.SetActiveFast(false);
                rightholeRotation.Kill();
                leftholeRotation.Kill();
                switchOffImage.gameObject.SetActiveFast(true);
                switchOnImage.gameObject.SetActiveFast(false);

                QA.dialogUI.ShowTip("100002_dialog_345", () =>
                {
                    QA.taskMan.AddTaskId(QA.articleMan.GetCurFeedback(id).taskId);
                    isDialogFinish = true;
                });
            });
            // After 10 s, exiting is allowed and isTapeFinish is set, whether or not the dialog
            // has been closed yet.
            await UniTask.Delay(TimeSpan.FromSeconds(10), false, PlayerLoopTiming.Update);
            QA.interfaceUIMan.SetExitState(true);
            isTapeFinish = true;
        }

        private void Open()
        {
            tipItem.SetCheckTextContent("查看");
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/openTapeRecorder", false, 1f, 0f, null);
            closeImage.gameObject.SetActiveFast(false);
            openImage.gameObject.SetActiveFast(true);
            isClose = false;
        }

        public override bool SpecialJudge(ToolInfo toolInfo)
        {
            // Returns false only while the recorder is open and no tape has been loaded.
            return commonMidMsgInfo.key || isClose;
        }

        public override void ToolUpOperation(ToolInfo toolInfo)
        {
            // Tool use is ignored until the recorder has been opened.
            if (isClose) return;
            base.ToolUpOperation(toolInfo);
            tapeRecorderConfirmUI.gameObject.SetActiveFast(true);
            tapeRecorderConfirmUI.SetContent(() =>
            {
                QA.interfaceUIMan.SetExitState(false, KeystrokeManager.FindBaseUILayer(transform));
                tape.SetActiveFast(true);
                // Records this tool's article as used on this recorder.
                GameController.manager.envInfo.HandleUsed(id, QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId, true);
                commonMidMsgInfo.key = true;

                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/loadedTape", false, 1f, 0f, null);
                // Slides the tape from its current position to target over one second. Then it
                // changes the label and hides the tool UI.
                DOTween.To(() => tape.transform.localPosition, x => tape.transform.localPosition = x, target.localPosition, 1f).OnComplete(() =>
                {
                    tipItem.SetCheckTextContent("关闭");
                    GameUI.instance.toolUI.Hide(false);
                });
            });
        }

        public override void PointerClickDetailOperation()
        {
            if (isClose)
            {
                Open();
                return;
            }

            // Once task id 300159 is recorded, further clicks do nothing.
            if (QA.taskMan.HasTaskId(300159)) return;
            // The recorder is open but empty, so it prompts with a tip instead of playing.
            if (!commonMidMsgInfo.key)
            {
                QA.dialogUI.ShowTip("100002_dialog_128");
                GameUI.instance.toolUI.Hide(false);
                return;
            }
            Close();
            tipUI.SetActiveFast(false);
        }

        private void OnDisable()
        {
            // Playback reached its end, but the dialog's callback never ran. Showing the tip again
            // lets the task id still be added.
            if (isTapeFinish && !isDialogFinish)
            {
                QA.dialogUI.ShowTip("100002_dialog_345", new UnityEngine.Events.UnityAction(() =>
                {
                    QA.taskMan.AddTaskId(QA.articleMan.GetCurFeedback(id).taskId);
                    isDialogFinish = true;
                }));
            }
            // Any exception from stopping the sound is caught and logged, so OnDisable completes.
            try
            {
                SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 2/englishTest");
            }
            catch
            {
                Debug.LogError("没有英语听力音效");
            }
        }
    }
}
