/*
 * Generic error popup: Show plays an error tone and fills the two texts but leaves activation to
 * the caller, and either button hides the popup and brings back the desktop menu's selection
 * group.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalnofen.UI.ComputerScreen
{
    public class ComputerErrorTipsUI : MonoBehaviour
    {
        public Text handText;
        public Text messageText;
        public Button closeButton;
        public Button confirmButton;

        void Start()
        {
            closeButton.onClick.AddListener(() =>
            {
                this.SetActiveFast(false);
                ComputerScreenUI.instance.menuHandleSelectGroup.gameObject.SetActiveFast(true);
            });
            confirmButton.onClick.AddListener(() =>
            {
                this.SetActiveFast(false);
                ComputerScreenUI.instance.menuHandleSelectGroup.gameObject.SetActiveFast(true);
            });
        }

        public void Show(string handTextStr, string messageTextStr)
        {
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/Error tone005");
            handText.text = handTextStr;
            messageText.text = messageTextStr;
        }
    }
}
