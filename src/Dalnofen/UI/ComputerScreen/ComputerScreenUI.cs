/*
 * Desktop controller for the in-game computer. A static instance lets child windows reach the menu
 * selection group and the copy screen. Enabling resets every window to closed with the menu shown,
 * and Start wires each icon's callback: most hide the menu and open a panel or the error popup
 * with localized texts, the game icon sets a story flag, and the copy icon opens the copy minigame
 * until task 300426 exists. Each frame the virtual mouse and the tip follow the operating mode.
 */
using UnityEngine;

namespace Dalnofen.UI.ComputerScreen
{
    public class ComputerScreenUI : MonoBehaviour
    {
        public static ComputerScreenUI instance;
        public ComputerScreenIconItem browserItem;
        public ComputerScreenIconItem talkItem;
        public ComputerScreenIconItem recycleBinItem;
        public ComputerScreenIconItem antivirusItem;
        public ComputerScreenIconItem gameItem;
        public ComputerScreenIconItem copyItem;
        public GameObject browserPanel;
        public GameObject recycleBinPanel;
        public ComputerCopyUI computerCopyUI;
        public ComputerErrorTipsUI computerErrorTipsUI;
        public HandleSelectGroup menuHandleSelectGroup;
        public GameObject tip;

        private CommonMidMsgInfo<bool> clickBookStoreGame; //点击书店游戏中间数据
        private CommonMidMsgInfo<bool> clickOfficeGame; //点击办公游戏中间数据


        void Awake()
        {
            // First instance wins; a later duplicate destroys its whole GameObject.
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
            
        }

        private void OnEnable()
        {
            // Fetched on each enable; the game icon's callback reads and writes these two flags.
            clickBookStoreGame = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("clickBookStoreGame");
            clickOfficeGame = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("clickOfficeGame");
            browserPanel.SetActiveFast(false);
            computerErrorTipsUI.SetActiveFast(false);
            recycleBinPanel.SetActiveFast(false);
            computerCopyUI.SetActiveFast(false);
            menuHandleSelectGroup.SetActiveFast(true);
        }

        void Start()
        {
            browserItem.SetContent(() =>
            {
                menuHandleSelectGroup.SetActiveFast(false);
                browserPanel.SetActiveFast(true);
            });

            talkItem.SetContent(() =>
            {
                menuHandleSelectGroup.SetActiveFast(false);
                computerErrorTipsUI.Show(I18NManager.instance.GetText("100004_article_62"),
                    I18NManager.instance.GetText("100004_common_69"));
                computerErrorTipsUI.SetActiveFast(true);
            });

            recycleBinItem.SetContent(() =>
            {
                menuHandleSelectGroup.SetActiveFast(false);
                recycleBinPanel.SetActiveFast(true);
            });

            antivirusItem.SetContent(() =>
            {
                menuHandleSelectGroup.SetActiveFast(false);
                computerErrorTipsUI.Show(I18NManager.instance.GetText("100004_common_294"),
                    I18NManager.instance.GetText("100004_common_71"));
                computerErrorTipsUI.SetActiveFast(true);
            });

            gameItem.SetContent(() =>
            {
                // The achievement unlocks only if the office game flag was already set; the
                // bookstore flag is set every time.
                if (clickOfficeGame.key)
                {
                    GameController.manager.steamAchi.UnlockAchievements("No Fun");
                }
                
                clickBookStoreGame.key = true;
                QA.dialogUI.ShowTip("100004_common_72");
            });

            copyItem.SetContent(() =>
            {
                // Either copy outcome records this task, so the icon stops responding after one
                // finished attempt, while closing without finishing leaves it open.
                if (QA.taskMan.HasTaskId(300426)) return;
                menuHandleSelectGroup.SetActiveFast(false);
                computerCopyUI.SetActiveFast(true);
            });
        }

        void Update()
        {
            // Virtual mouse fully shown (1) in console mode and hidden (0) otherwise; OnDisable
            // forces it hidden when the desktop closes.
            QA.virtualMouseUI.SetFadeState(GameController.manager.operatingMode ==
                                           OperatingMode.Console
                ? 1
                : 0);
            
            tip.SetActiveFast(GameController.manager.operatingMode != OperatingMode.Console);
        }

        private void OnDisable()
        {
            QA.virtualMouseUI.SetFadeState(0);
        }
    }
}
