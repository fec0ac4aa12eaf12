/*
 * Runs the timed file-copy minigame on the computer screen. Pressing start begins two coroutines,
 * a one-second copy timer and a looping message animation, and both idle while isRunning is false.
 * SetRunningState is the shared pause switch: it is forwarded to the point slider and called by
 * other popups to resume. At set timer values the copy pauses for a tips panel and at 30 it ends
 * in success, while file buttons lead to failure; either result records task 300426 and sets the
 * plot-branch copy flag in two places, and a close button clears that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalnofen.UI.ComputerScreen
{
    public class ComputerCopyUI : MonoBehaviour
    {
        public GameObject startPanel;
        public GameObject waitPanel;
        public GameObject firstTipsPanel;
        public GameObject secondTipsPanel;
        public GameObject lastTipsPanel;
        public ComputerCopyTipsUI endCopyPanel;

        public HandleSelectGroup waitHandleSelectGroup;

        public GameObject messageStart;
        public GameObject messageGo;
        public GameObject destinationGo;

        public ComputerPointSlider computerPointSlider;
        public Button startBtn;
        public Button[] closeBtn;
        public Button[] fileButton;

        int copyTime = 0;

        CameraFilterPack_FX_Glitch1 glitch;
        PlotBranchInfoMidMsgInfo plotBranchInfoMidMsgInfo;
        bool isRunning = true;
        float glitchIndex = 0.1f;

        private void OnEnable()
        {
            // The cast expects the plotBranch entry to hold a PlotBranchInfoMidMsgInfo; its flag
            // is set alongside QA.plotBranchMan.info on every exit path.
            plotBranchInfoMidMsgInfo =
                (PlotBranchInfoMidMsgInfo)(GameController.manager.midMsgInfoDict["plotBranch"]);
            messageGo.transform.localPosition = messageStart.transform.localPosition;
            // Hides every child so only the start panel shows, whatever state the last opening
            // ended in.
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActiveFast(false);
            }

            startPanel.SetActiveFast(true);
            copyTime = 0;
            SetRunningState(true);
        }

        void Start()
        {
            startBtn.onClick.AddListener(() =>
            {
                QA.interfaceUIMan.SetExitState(false);
                GameController.manager.operatingTipsUI.SetShowState(false);
                startPanel.SetActiveFast(false);
                waitPanel.SetActiveFast(true);
                StartTimeToCopy();
                glitch = GameObject.Find("UICamera").AddComponent<CameraFilterPack_FX_Glitch1>();
                glitch.Glitch = glitchIndex;
            });

            for (int i = 0; i < closeBtn.Length; i++)
            {
                closeBtn[i].onClick.AddListener(() =>
                {
                    this.SetActiveFast(false);
                    ComputerScreenUI.instance.menuHandleSelectGroup.gameObject.SetActiveFast(true);
                    QA.plotBranchMan.info.isCopyCard = false;
                    plotBranchInfoMidMsgInfo.plotBranchInfo.isCopyCard = false;
                    QA.interfaceUIMan.HideAllPage();
                });
            }

            for (int i = 0; i < fileButton.Length; i++)
            {
                fileButton[i].onClick.AddListener(() => { ShowFailPanel(); });
            }
        }

        void StartTimeToCopy()
        {
            StartCoroutine("UpdateAntiVirusPanelRate");
            StartCoroutine("RepeatMoveMessage");
        }

        IEnumerator UpdateAntiVirusPanelRate()
        {
            while (true)
            {
                // A pause taken during the one-second wait makes the recheck below skip the tick,
                // so copyTime roughly counts seconds spent running.
                yield return new WaitUntil(() => isRunning == true);
                yield return new WaitForSeconds(1);
                if (!isRunning)
                {
                    continue;
                }
                copyTime++;
                // Uninterrupted, the tips appear after 9, 18 and 24 running seconds and success
                // after 30; each tips panel leaves the copy paused until something calls
                // SetRunningState(true).
                if (copyTime == 9)
                {
                    SetRunningState(false);
                    firstTipsPanel.SetActiveFast(true);
                }
                else if (copyTime == 18)
                {
                    SetRunningState(false);
                    secondTipsPanel.SetActiveFast(true);
                }
                else if (copyTime == 24)
                {
                    SetRunningState(false);
                    lastTipsPanel.SetActiveFast(true);
                }
                else if (copyTime >= 30)
                {
                    SetRunningState(false);
                    endCopyPanel.Show(true, () =>
                    {
                        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/Success tone012");
                        this.SetActiveFast(false);
                        QA.taskMan.AddTaskId(300426);
                        QA.plotBranchMan.info.isCopyCard = true;
                        plotBranchInfoMidMsgInfo.plotBranchInfo.isCopyCard = true;
                        QA.interfaceUIMan.HideAllPage();
                    });
                    break;
                }
            }
        }

        IEnumerator RepeatMoveMessage()
        {
            // Start point captured once, after OnEnable has reset the message to messageStart.
            var pos = messageGo.transform.localPosition;
            while (true)
            {
                yield return new WaitUntil(() => isRunning == true);
                // Glitch grows by 0.05 per cycle, so from 0.1 it reaches about 1 after 18 cycles
                // and then stops growing; only the field initializer sets glitchIndex, so the
                // level carries over to the next opening.
                if (glitchIndex < 1)
                {
                    glitchIndex += 0.05f;
                    glitch.Glitch = glitchIndex;
                }

                messageGo.transform.localPosition = pos;
                ParabolaCurve.StartMove(messageGo.transform, destinationGo.transform.localPosition, 2f);
                // Waits slightly longer than the 2 s flight so each move finishes before the
                // message snaps back; a pause only takes effect at the next cycle.
                yield return new WaitForSeconds(2.1f);
            }
        }

        /// <summary>
        /// Besides pausing both timers, hides the wait panel's selection group while paused and
        /// shows it again on resume.
        /// </summary>
        public void SetRunningState(bool isRunning)
        {
            this.isRunning = isRunning;
            computerPointSlider.SetRunningState(isRunning);
            if (!isRunning)
            {
                waitHandleSelectGroup.gameObject.SetActiveFast(false);
            }
            else
            {
                waitHandleSelectGroup.gameObject.SetActiveFast(true);
            }
        }

        /// <summary>
        /// Failure path used by file buttons and the countdown popup: unlocks an achievement,
        /// pauses the copy and shows the failure dialog, whose callback closes the screen like a
        /// close button but also records task 300426, which blocks reopening the copy icon.
        /// </summary>
        public void ShowFailPanel()
        {
            GameController.manager.steamAchi.UnlockAchievements("Blank Check");
            
            SetRunningState(false);
            endCopyPanel.Show(false, () =>
            {
                this.SetActiveFast(false);
                ComputerScreenUI.instance.menuHandleSelectGroup.gameObject.SetActiveFast(true);
                QA.taskMan.AddTaskId(300426);
                QA.plotBranchMan.info.isCopyCard = false;
                plotBranchInfoMidMsgInfo.plotBranchInfo.isCopyCard = false;
                QA.interfaceUIMan.HideAllPage();
            });
        }
        
        /// <summary>
        /// Undoes the start button's changes: removes the filter and restores operating tips and
        /// the exit state.
        /// </summary>
        private void OnDisable()
        {
            Destroy(glitch);
            GameController.manager.operatingTipsUI.SetShowState(true);
            QA.interfaceUIMan.SetExitState(true);
        }
    }
}
