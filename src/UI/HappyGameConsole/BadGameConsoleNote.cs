/*
 * Lets the player tear off the console's note in section 200004 and records this as handleNote in
 * the shared "gameConsole" info.
 */
using DG.Tweening;
using UnityEngine.UI;

namespace UI.HappyGameConsole
{
    public class BadGameConsoleNote : ClickableUI
    {
        public Image noteImage;
        private GameConsoleMidMsgInfo gameConsoleMidMsgInfo;

        private void OnEnable()
        {
            gameConsoleMidMsgInfo = DataUtil.GetMidMsgInfo<GameConsoleMidMsgInfo>("gameConsole");
            noteImage.gameObject.SetActiveFast(!gameConsoleMidMsgInfo.handleNote);
        }

        public override void PointerClickDetailOperation()
        {
            base.PointerClickDetailOperation();
            // Acts only when this object's id has no entry in roomObjectInfoDict and the current
            // section is 200004.
            if (!GameController.manager.envInfo.roomObjectInfoDict.ContainsKey(id) &&
                GameController.manager.envInfo.curSection == 200004)
            {
                QA.taskMan.AddTaskId(300304);
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/Tear the sticky note");
                noteImage.DOFade(0f, 1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    QA.msgHub.Publish(new TearTapeMessage());
                    noteImage.gameObject.SetActiveFast(false);
                });
                // The flag is set at once, before the 1 s fade ends. The TearTapeMessage and the
                // hiding of the note wait for the fade.
                gameConsoleMidMsgInfo.handleNote = true;
            }
        }
    }
}
