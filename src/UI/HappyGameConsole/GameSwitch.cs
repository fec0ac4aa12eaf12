/*
 * Handles the console's power switch. Using a tool on it shows the switch image. A click adds a
 * task and, once task 300316 exists, runs the callback BadGameConsole passed through SetContent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.HappyGameConsole
{
    public class GameSwitch : ClickableUI
    {
        public Image gameSwitchImage;
        private GameConsoleMidMsgInfo gameConsoleMidMsgInfo;
        private Util.NoneParamFunction callback;

        private void OnEnable()
        {
            gameConsoleMidMsgInfo = DataUtil.GetMidMsgInfo<GameConsoleMidMsgInfo>("gameConsole");
            gameSwitchImage.gameObject.SetActiveFast(gameConsoleMidMsgInfo.handleGameSwitch);
        }

        public override void PointerClickDetailOperation()
        {
            base.PointerClickDetailOperation();
            QA.taskMan.AddTaskId(300307);
            if (GameController.manager.operatingMode != OperatingMode.Console)
            {
                // Outside console mode, a click dims the image to 0.9 at once and restores it to 1
                // after 0.2 s.
                gameSwitchImage.DOFade(0.9f, 0f).SetEase(Ease.Linear);
                Util.DelayExecuteWithSecond(0.2f, () => { gameSwitchImage.DOFade(1f, 0f).SetEase(Ease.Linear); });
            }

            if (QA.taskMan.HasTaskId(300316))
            {
                callback?.Invoke();
            }
        }

        public override void ToolUpOperation(ToolInfo toolInfo)
        {
            base.ToolUpOperation(toolInfo);
            gameSwitchImage.gameObject.SetActiveFast(true);
            QA.taskMan.AddTaskId(300315);
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/button hover9");
            // Stored on the shared info object that OnEnable reads to show the image on later
            // openings.
            gameConsoleMidMsgInfo.handleGameSwitch = true;
        }

        public void SetContent(Util.NoneParamFunction callback = null)
        {
            // Replaces any earlier callback; null leaves clicks with nothing to run.
            this.callback = callback;
        }
    }
}
