/*
 * Shows a success or failure dialog on the office desktop. Either button hides the dialog and
 * gives input back to the select group chosen through
 * ChapterThreeOfficeScreenUI.instance.isCardUIShow.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OfficeScreen
{
    public class OfficeScreenAlertUI : MonoBehaviour
    {
        public Text topText;
        public Text successTitleText;
        public Text failTitleText;
        public Text failDetailText;
        public GameObject successGo;
        public GameObject failGo;
        public Button closeBtn;
        public Button confirmBtn;
        void Start()
        {
            // Both buttons do the same thing. The listeners need
            // ChapterThreeOfficeScreenUI.instance to have been assigned in that class's Awake.
            closeBtn.onClick.AddListener(() =>
            {
                gameObject.SetActiveFast(false);
                //门禁或者纪念品Ui
                if (ChapterThreeOfficeScreenUI.instance.isCardUIShow)
                {
                    ChapterThreeOfficeScreenUI.instance.cardHandleSelectGroup.gameObject.SetActiveFast(true);
                }
                else
                {
                    ChapterThreeOfficeScreenUI.instance.menuHandleSelectGroup.gameObject.SetActiveFast(true);
                }
                
            });
            confirmBtn.onClick.AddListener(() =>
            {
                gameObject.SetActiveFast(false);
                //门禁或者纪念品Ui
                if (ChapterThreeOfficeScreenUI.instance.isCardUIShow)
                {
                    ChapterThreeOfficeScreenUI.instance.cardHandleSelectGroup.gameObject.SetActiveFast(true);
                }
                else
                {
                    ChapterThreeOfficeScreenUI.instance.menuHandleSelectGroup.gameObject.SetActiveFast(true);
                }
            });
        }

        /// <summary>
        /// Only one of the two result parts is active at a time. Success writes only the title,
        /// while Failure writes both title and detail, so detailStr is ignored for Success. For
        /// example, the printer icon passes Failure with three texts, which fill topText,
        /// failTitleText and failDetailText.
        /// </summary>
        public void Show(OfficeScreenAlertType type, string topStr, string titleStr, string detailStr = "")
        {
            gameObject.SetActiveFast(true);
            successGo.SetActiveFast(type == OfficeScreenAlertType.Success);
            failGo.SetActiveFast(type == OfficeScreenAlertType.Failure);
            topText.text = topStr;
            if (type == OfficeScreenAlertType.Success)
            {
                successTitleText.text = titleStr;
            }
            else
            {
                failTitleText.text = titleStr;
                failDetailText.text = detailStr;
            }
        }
    }
}
