/*
 * Shows the console with or without its note sprite, chosen by the saved handleNote flag and
 * updated by TearTapeMessage.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.HappyGameConsole
{
    public class BadGameConsoleClickUI : ClickableUI
    {
        public Image badGameConsoleImage;
        public Sprite noNoteSprite;
        public Sprite hasNoteSprite;
        private TinyMessenger.TinyMessageSubscriptionToken token;
        private GameConsoleMidMsgInfo gameConsoleMidMsgInfo;

        private void OnEnable()
        {
            // Unity runs OnEnable before Start, so the info is loaded by the time Start reads
            // handleNote.
            gameConsoleMidMsgInfo = DataUtil.GetMidMsgInfo<GameConsoleMidMsgInfo>("gameConsole");
        }

        protected override void Start()
        {
            base.Start();
            if (gameConsoleMidMsgInfo.handleNote)
            {
                badGameConsoleImage.sprite = noNoteSprite;
            }
            else
            {
                badGameConsoleImage.sprite = hasNoteSprite;
            }

            // Switches to the no-note sprite when BadGameConsoleNote finishes its fade.
            token = QA.msgHub.Subscribe<TearTapeMessage>(m => badGameConsoleImage.sprite = noNoteSprite);
        }

        private void OnDestroy()
        {
            QA.msgHub.Unsubscribe(token);
        }
    }
}
