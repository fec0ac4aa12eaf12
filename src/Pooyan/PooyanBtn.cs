/*
 * Keeps a button's camera marker in step with the controller's selected button, and lets code
 * trigger the button with a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pooyan
{
    public class PooyanBtn : MonoBehaviour
    {
        public Button selfBtn;
        public Image cameraImage;
        private bool selected;

        void Update()
        {
            // selected remembers the last applied state, so the marker is switched only when the
            // selection changes, not every frame.
            if (PooyanGameController.selectPooyanBtn != this && selected)
            {
                selected = false;
                cameraImage.gameObject.SetActiveFast(false);
            }
            else if (PooyanGameController.selectPooyanBtn == this && !selected)
            {
                selected = true;
                cameraImage.gameObject.SetActiveFast(true);
            }
        }

        public void ClickSelf()
        {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/click101", false, 1f, 0f, null);
            selfBtn.onClick.Invoke();
        }
    }
}
