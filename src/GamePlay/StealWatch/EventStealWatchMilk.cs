/*
 * The milk is a hazard in the steal-watch round. Once the EventStealWatchZCY stealAnimation comes
 * within 3.5 units of the parent, warning icons appear over MilkPos, and the player can click the
 * milk away while in range. If the primary player's collider touches it first, a sound plays and
 * the icon over MilkPos is swapped for a Ringing icon at MilkDownPos. EventStealWatchZCY is then
 * flagged with contactMilk, and EventStealWatchZCH ends the round as a failure.
 */
using UnityEngine;

namespace GamePlay.StealWatch
{
    public class EventStealWatchMilk : ClickableObject
    {
        bool showIcon;
        ShowIconItem tipObj;
        ShowIconItem tipConsoleObj;

        /// <summary>
        /// Touching the primary player fails the round at once. The parent is then deactivated, so
        /// this trigger cannot fire a second time.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("PrimaryPlayer"))
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/JIUPINGDAO");

                GameObject milkPos = GameObject.Find("MilkPos");
                QA.showIconMan.RemoveShowIconItem(milkPos);

                // Activates the second child of the EventStealWatchMilk object, so that object
                // must have at least two children.
                GameObject.Find("EventStealWatchMilk").transform.GetChild(1).gameObject.SetActiveFast(true);
                GameObject milkDownPos = GameObject.Find("MilkDownPos");
                QA.showIconMan.AddIconItem("Ringing", milkDownPos);

                EventStealWatchZCY.instance.contactMilk = true;
                EventStealWatchZCH.instance.ShowGameFail();
                transform.parent.gameObject.SetActiveFast(false);
                
            }
        }

        private void Update()
        {
            // showIcon latches after the icons are first added, so they are created once for this
            // component rather than every frame.
            if (EventStealWatchZCY.instance != null && !showIcon)
            {
                if (Vector3.Distance(EventStealWatchZCY.instance.stealAnimation.transform.position,
                        transform.parent.position) < 3.5f)
                {
                    GameObject milkPos = GameObject.Find("MilkPos");
                    tipObj = QA.showIconMan.AddIconItem("ExclamationMark", milkPos);
                    tipConsoleObj = QA.showIconMan.AddIconItem("ExclamationMarkConsole", milkPos);
                    showIcon = true;
                    
                }
            }
            // Each frame only the icon for the current operating mode is visible: Standalone shows
            // ExclamationMark and Console shows ExclamationMarkConsole.
            if (tipObj != null && tipConsoleObj != null)
            {
                tipObj.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Standalone);
                tipConsoleObj.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
            }
        }

        /// <summary>
        /// A click only works within the same 3.5-unit range used for the warning icons; out of
        /// range it does nothing.
        /// </summary>
        public override void PointerClickDetailOperation()
        {
            if (EventStealWatchZCY.instance != null)
            {
                if (Vector3.Distance(EventStealWatchZCY.instance.stealAnimation.transform.position,
                        transform.parent.position) < 3.5f)
                {
                    GameObject milkPos = GameObject.Find("MilkPos");
                    QA.showIconMan.RemoveShowIconItem(milkPos);
                    transform.parent.gameObject.SetActiveFast(false);
                }
            }
        }
    }
}
