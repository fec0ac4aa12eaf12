/*
 * Timed warning popup inside the copy sequence. Enabling it plays an error tone and counts down
 * once per second. Reaching zero, pressing close or failing the toggle check all lead to the copy
 * screen's fail panel, while passing the check hides the popup and resumes the paused copy
 * process.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Dalnofen.UI.ComputerScreen
{
    public class ComputerAntiVirusCountDownUI : MonoBehaviour
    {
        public Text timerText;
        public Toggle copyToggle;
        public Toggle defaultToggle;
        public Button nextBtn;
        public Button closeBtn;
        public int startNumber;
        public int countDownNumber;
        public TipsType type = TipsType.NeedToggle;

        private void OnEnable()
        {
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/Error tone005");
            // Started by name so ShowFailTips can stop it by the same name.
            StartCoroutine("StartCountDown");
        }

        IEnumerator StartCountDown()
        {
            countDownNumber = startNumber;
            timerText.text = "(" + countDownNumber + ")";
            while (true)
            {
                yield return new WaitForSeconds(1f);
                countDownNumber--;
                timerText.text = "(" + countDownNumber + ")";
                // With startNumber 5 the text reads (5), then (0) five seconds later before
                // failing; with 0 it still waits one second and shows (-1).
                if (countDownNumber <= 0) break;
            }

            ShowFailTips();
        }

        void Start()
        {
            nextBtn.onClick.AddListener(() =>
            {
                switch (type)
                {
                    case TipsType.NeedToggle:
                        // NeedToggle mode requires copyToggle to be on; OnlyButton mode accepts
                        // any press.
                        if (copyToggle.isOn)
                        {
                            this.SetActiveFast(false);
                            ComputerScreenUI.instance.computerCopyUI.SetRunningState(true);
                        }
                        else
                        {
                            ShowFailTips();
                        }

                        break;
                    case TipsType.OnlyButton:
                        this.SetActiveFast(false);
                        ComputerScreenUI.instance.computerCopyUI.SetRunningState(true);
                        break;
                }
            });
            if (closeBtn != null)
            {
                closeBtn.onClick.AddListener(() => { ShowFailTips(); });
            }
        }

        void ShowFailTips()
        {
            StopCoroutine("StartCountDown");
            ComputerScreenUI.instance.computerCopyUI.ShowFailPanel();
        }

        private void OnDisable()
        {
            // For NeedToggle, turns defaultToggle on so the next showing starts from it.
            switch (type)
            {
                case TipsType.NeedToggle:
                    defaultToggle.isOn = true;
                    break;
            }
        }
    }
}
