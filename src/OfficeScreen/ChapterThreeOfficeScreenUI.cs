/*
 * Drives the desktop of an office computer. Awake publishes the component in the static instance
 * field, and OfficeScreenAlertUI and OfficeScreenNormalUI use that field to restore input after
 * they close. OnEnable chooses between the password entry and the desktop using the shared
 * officeScreen record. Start binds each icon to what it opens, and OnDisable closes every panel so
 * the next enable starts at the menu. Opening a panel hides menuHandleSelectGroup; closing it
 * re-shows that group, or cardHandleSelectGroup when isCardUIShow is set.
 */
using UnityEngine;
using Dalnofen.UI.ComputerScreen;
using OfficeScreen;

namespace OfficeScreen
{
    public class ChapterThreeOfficeScreenUI : MonoBehaviour
    {
        public static ChapterThreeOfficeScreenUI instance;
        public ComputerScreenIconItem exploreItem;
        public ComputerScreenIconItem chatItem;
        public ComputerScreenIconItem recyclebinItem;
        public ComputerScreenIconItem cardMagnetizingItem;
        public ComputerScreenIconItem printerItem;
        public ComputerScreenIconItem gameItem;
        public ComputerScreenIconItem coursePlanItem;
        public GameObject enterObj;
        public GameObject explorerObj;
        public GameObject chatObj;
        public GameObject recyclebinObj;
        public GameObject cardMagnetizingObj;
        public GameObject coursePlanObj;
        public OfficeScreenAlertUI alertUI;
        public GameObject screenObj;
        public HandleSelectGroup menuHandleSelectGroup;
        public HandleSelectGroup cardHandleSelectGroup;
        /// <summary>
        /// This is set when the card panel opens. OfficeScreenAlertUI reads it to choose which
        /// select group to reactivate when an alert closes.
        /// </summary>
        public bool isCardUIShow = false;
        public GameObject tip;

        private OfficeScreenMidMsgInfo officeScreenMidMsgInfo;
        private CommonMidMsgInfo<bool> clickBookStoreGame;
        private CommonMidMsgInfo<bool> clickOfficeGame;
        private void Awake()
        {
            instance = this;
        }

        void OnEnable()
        {
            // The records are fetched again on every enable. The game icon callback reads
            // clickBookStoreGame and writes clickOfficeGame and officeScreenMidMsgInfo.
            clickBookStoreGame = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("clickBookStoreGame");
            clickOfficeGame = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("clickOfficeGame");

            officeScreenMidMsgInfo = DataUtil.GetMidMsgInfo<OfficeScreenMidMsgInfo>("officeScreen");
            // Exactly one of the two objects is shown: the password entry while unlockComputer is
            // false, and the desktop after that.
            enterObj.SetActiveFast(!officeScreenMidMsgInfo.unlockComputer);
            screenObj.SetActiveFast(officeScreenMidMsgInfo.unlockComputer);
        }

        // Start is called before the first frame update
        void Start()
        {
            exploreItem.SetContent(() =>
            {
                menuHandleSelectGroup.gameObject.SetActiveFast(false);
                explorerObj.SetActiveFast(true);
            });
            cardMagnetizingItem.SetContent(() =>
            {
                menuHandleSelectGroup.gameObject.SetActiveFast(false);
                cardMagnetizingObj.SetActiveFast(true);
                isCardUIShow = true;
            });
            // The printer opens no panel and shows a failure alert instead. The alert's buttons
            // bring the menu back.
            printerItem.SetContent(() =>
            {
                menuHandleSelectGroup.gameObject.SetActiveFast(false);
                alertUI.Show(OfficeScreenAlertType.Failure, I18NManager.instance.GetText("100005_common_37"), I18NManager.instance.GetText("100002_common_568"), I18NManager.instance.GetText("100004_common_43"));
            });
            recyclebinItem.SetContent(() =>
            {
                menuHandleSelectGroup.gameObject.SetActiveFast(false);
                recyclebinObj.SetActiveFast(true);
            });
            chatItem.SetContent(() =>
            {
                menuHandleSelectGroup.gameObject.SetActiveFast(false);
                chatObj.SetActiveFast(true);
            });
            // Unlike the other icons, this one keeps the menu visible and only shows a tip. The
            // achievement unlocks if the bookstore game flag was set earlier, and the office flag
            // is set here for the reverse order. The first click shows one tip and sets clickGame,
            // and every later click shows the other tip.
            gameItem.SetContent(() =>
            {
                if (clickBookStoreGame.key)
                {
                    GameController.manager.steamAchi.UnlockAchievements("No Fun");
                }
                clickOfficeGame.key = true;

                if (officeScreenMidMsgInfo.clickGame)
                {
                    QA.dialogUI.ShowTip("100004_common_42");
                }
                else
                {
                    QA.dialogUI.ShowTip("100004_game_4");
                    officeScreenMidMsgInfo.clickGame = true;
                }
            });
            coursePlanItem.SetContent(() =>
            {
                menuHandleSelectGroup.gameObject.SetActiveFast(false);
                coursePlanObj.SetActiveFast(true);
            });
        }

        private void Update()
        {
            // This runs every frame so the virtual mouse and the tip follow changes of operating
            // mode: both are shown in Console mode and hidden otherwise.
            QA.virtualMouseUI.SetFadeState(GameController.manager.operatingMode == OperatingMode.Console ? 1f : 0f);
            tip.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
        }

        void OnDisable()
        {
            // The fade is reset here because Update stops running while the component is disabled.
            QA.virtualMouseUI.SetFadeState(0f);
            explorerObj.SetActiveFast(false);
            chatObj.SetActiveFast(false);
            recyclebinObj.SetActiveFast(false);
            cardMagnetizingObj.SetActiveFast(false);
            alertUI.gameObject.SetActiveFast(false);
            coursePlanObj.SetActiveFast(false);

            menuHandleSelectGroup.gameObject.SetActiveFast(true);
        }
    }
}
