/*
 * Closable panel with a scroll view. Closing hides the panel and reactivates the desktop menu
 * group.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OfficeScreen
{
    public class OfficeScreenNormalUI : MonoBehaviour
    {
        public Button closeBtn;
        public Button upButton;
        public Button downButton;
        public ScrollRect scrollRect;

        void Start()
        {
            closeBtn.onClick.AddListener(() =>
            {
                gameObject.SetActiveFast(false);
                ChapterThreeOfficeScreenUI.instance.menuHandleSelectGroup.gameObject.SetActiveFast(true);
            });

            upButton.onClick.AddListener(() =>
            {
                // Each press moves a tenth of the normalized range, clamped to 0 to 1, where 1 is
                // the top. For example, up from 0.95 gives 1.05, which is clamped to 1.
                scrollRect.verticalNormalizedPosition = Mathf.Clamp01(scrollRect.verticalNormalizedPosition + 0.1f);
            });

            downButton.onClick.AddListener(() =>
            {
                scrollRect.verticalNormalizedPosition = Mathf.Clamp01(scrollRect.verticalNormalizedPosition - 0.1f);
            });
        }
    }
}
