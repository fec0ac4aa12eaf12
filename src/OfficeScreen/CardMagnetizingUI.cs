/*
 * Form for magnetizing a card on the office screen. The confirm button checks fixed dropdown
 * indices, four toggles and whether the magnetization device holds a card, then plays a success or
 * error sound and shows an alert. The device's mid-message info is reloaded on every OnEnable. A
 * correct answer sets its isMagnetized flag and calls envInfo.HandleUsed with two fixed ids. The
 * close button hides the form and reactivates the screen's menu group.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OfficeScreen
{
	public class CardMagnetizingUI : MonoBehaviour
	{
		public Button closeBtn;

		public Button confirmBtn;

		public Dropdown nameDropdown;

		public Dropdown educationDropdown;

		public Dropdown idDropdown;

		public Dropdown postDropdown;

		public Toggle highSchoolToggle;

		public Toggle middleSchoolToggle;

		public Toggle primarySchoolToggle;

		public Toggle readAndUnderstandToggle;

		private MagnetizationDeviceMidMsgInfo magnetizationDeviceMidMsgInfo;

		private void Start()
		{
			closeBtn.onClick.AddListener(delegate
			{
				base.gameObject.SetActiveFast(false);
				ChapterThreeOfficeScreenUI.instance.menuHandleSelectGroup.gameObject.SetActiveFast(true);
				ChapterThreeOfficeScreenUI.instance.isCardUIShow = false;
			});
			confirmBtn.onClick.AddListener(delegate
			{
				if (IsAnswerRight())
				{
					SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Success tone2");
					ChapterThreeOfficeScreenUI.instance.cardHandleSelectGroup.gameObject.SetActiveFast(false);
					ChapterThreeOfficeScreenUI.instance.alertUI.Show(OfficeScreenAlertType.Success, I18NManager.instance.GetText("100005_common_36"), I18NManager.instance.GetText("100002_common_572"));
					SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Success tone2");
					magnetizationDeviceMidMsgInfo.isMagnetized = true;
					GameController.manager.envInfo.HandleUsed(800470, 800469);
				}
				else
				{
					SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Error tone");
					ChapterThreeOfficeScreenUI.instance.cardHandleSelectGroup.gameObject.SetActiveFast(false);
					ChapterThreeOfficeScreenUI.instance.alertUI.Show(OfficeScreenAlertType.Failure, I18NManager.instance.GetText("100005_common_36"), I18NManager.instance.GetText("100002_common_573"), I18NManager.instance.GetText("100002_common_574"));
				}
			});
		}

		/// <summary>
		/// Correct when name and id are index 2, education is index 0 and post is index 2; high
		/// school and primary school must be on, middle school and read-and-understand off, and the
		/// device must hold a card.
		/// </summary>
		private bool IsAnswerRight()
		{
			return nameDropdown.value == 2 && educationDropdown.value == 0 && idDropdown.value == 2 && postDropdown.value == 2 && magnetizationDeviceMidMsgInfo.hasCard && highSchoolToggle.isOn && !middleSchoolToggle.isOn && primarySchoolToggle.isOn && !readAndUnderstandToggle.isOn;
		}

		private void OnEnable()
		{
			magnetizationDeviceMidMsgInfo = DataUtil.GetMidMsgInfo<MagnetizationDeviceMidMsgInfo>("magnetizationDevice");
		}
	}
}
