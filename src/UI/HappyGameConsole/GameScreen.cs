/*
 * Handles the cracked screen. A tool used on it fades in the tape and the crack, and
 * handleGameScreen on the shared info keeps the tape at alpha 1 on later openings.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.HappyGameConsole
{
    public class GameScreen : ClickableUI
    {
        public Image crack;
        public CanvasGroup scotchTapeCanvasGroup;
        private GameConsoleMidMsgInfo gameConsoleMidMsgInfo;
        
        private KeystrokeLayer layer;

        private void OnEnable()
        {
            gameConsoleMidMsgInfo = DataUtil.GetMidMsgInfo<GameConsoleMidMsgInfo>("gameConsole");
            scotchTapeCanvasGroup.alpha = 0;
            if (gameConsoleMidMsgInfo.handleGameScreen)
            {
                scotchTapeCanvasGroup.alpha = 1;
            }

            // The keystroke layer may not exist yet on enable, so it is stored once
            // FindBaseUILayer returns non-null. It is the layer whose exit state ToolUpOperation
            // toggles.
            Util.DelayExecuteByMono(this, () => layer = KeystrokeManager.FindBaseUILayer(transform),
                () => KeystrokeManager.FindBaseUILayer(transform) != null);
        }

        public override bool SpecialJudge(ToolInfo toolInfo)
        {
            // The base check applies only after task 300304 and while the id is not in
            // roomObjectInfoDict; in every other case the tool is accepted.
            if (QA.taskMan.HasTaskId(300304) && !GameController.manager.envInfo.roomObjectInfoDict.ContainsKey(id))
            {
                return base.SpecialJudge(toolInfo);
            }

            return true;
        }

        public override void PointerClickDetailOperation()
        {
            base.PointerClickDetailOperation();
            QA.taskMan.AddTaskId(300305);
        }

        public override void ToolUpOperation(ToolInfo toolInfo)
        {
            base.ToolUpOperation(toolInfo);
            QA.interfaceUIMan.SetExitState(false,layer);
            QA.taskMan.AddTaskId(300313);
            crack.gameObject.SetActiveFast(true);
            // The crack starts as fully transparent white so it can fade in.
            crack.color = Util.GetColorFromString("#FFFFFF", 0);
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/tape");
            // Timeline: a 2 s wait, then a 2.2 s fade of the tape and the crack, then HandleUsed.
            // The exit is enabled two frames after the dialog UI is no longer active in the
            // hierarchy.
            Util.DelayExecuteWithSecond(2, () =>
            {
                scotchTapeCanvasGroup.DOFade(1, 2.2f).SetEase(Ease.Linear);
                crack.DOFade(1, 2.2f).SetEase(Ease.Linear);
                Util.DelayExecuteWithSecond(2.2f, () =>
                {
                    GameController.manager.envInfo.HandleUsed(800258, 800257, true);
                    Util.DelayExecute(() =>
                    {
                        Util.DelayExecuteWithFrame(2, () =>
                        {
                            QA.interfaceUIMan.SetExitState(true,layer);
                        });
                    }, () => !QA.dialogUI.gameObject.activeInHierarchy);
                });
            });
            // Set right away, so reopening the page during the animation shows the tape at alpha
            // 1.
            gameConsoleMidMsgInfo.handleGameScreen = true;
        }
    }
}
