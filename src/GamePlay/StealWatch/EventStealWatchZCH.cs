/*
 * Runs the watcher side of a stealth round; Update does nothing until isStart is true. While
 * cooking, cookTimer counts down with the cook animation and a Knife icon showing. When it runs
 * out, after a 1.5 s turn the character stands with an Eye icon for 3 to 6 s, then a dialog plays
 * and cooking resumes. Movement by EventStealWatchZCY while watched, or earlier contact with milk
 * or potato, calls ShowGameFail, which other objects also call. ShowGameFail plays a failure
 * dialog and reloads through the loading screen.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

namespace GamePlay.StealWatch
{
    public class EventStealWatchZCH : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake by the first instance only; later instances leave it unchanged.
        /// </summary>
        public static EventStealWatchZCH instance;
        public SkeletonAnimation cookAnim;
        public SkeletonAnimation standAnim;
        public SkeletonAnimation watchAnim;

        public GameObject cookPosObj;
        public GameObject eyePOsObj;

        public bool gameEnd;
        public bool stopUpdate;
        public bool isWatching;
        public bool isStart;

        /// <summary>
        /// Range in seconds for cook phases after the first; the first phase uses the fixed 5 s set
        /// in Start.
        /// </summary>
        float minCookTime = 2f;
        float maxCookTime = 8f;
        float cookTimer;

        /// <summary>
        /// Delay between the cook phase ending and the stand pose appearing; the stand phase then
        /// lasts a random 3 to 6 seconds.
        /// </summary>
        float turnBackTime = 1.5f;
        float minStandTime = 3f;
        float maxStandTime = 6f;

        /// <summary>
        /// One id is drawn uniformly from each list: standDialogIdList when a watch ends,
        /// failDialogIdList after a failure.
        /// </summary>
        List<int> standDialogIdList = new List<int> { 500137, 500138, 500139 };
        List<int> failDialogIdList = new List<int> { 500142, 500143, 500144 };
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            
        }

        void Start()
        {
            ShowCookAnim();
            // Every Spine event raised by the cook animation plays the chop sound, whatever the
            // event's name.
            cookAnim.AnimationState.Event += HandleAnimationEventFinish;
            cookTimer = 5f;
            GameObject cookPosObj = GameObject.Find("ZCHCookPos");
            QA.showIconMan.AddIconItem("Knife", cookPosObj);
        }
        public void HandleAnimationEventFinish(TrackEntry trackEntry, Spine.Event e)
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/chopVegetables");
        }




        void Update()
        {
            if (!isStart)
                return;

            if (gameEnd || stopUpdate)
            {
                return;
            }
            // Checked before the timer, so movement during a watch fails at once, before anything
            // else this frame.
            if (isWatching && EventStealWatchZCY.instance.IsMoving())
            {
                ShowGameFail();
                return;
            }

            // stopUpdate is set at once so Update skips this branch during the turnBackTime delay.
            // Without it, a new delayed callback would be queued every frame while cookTimer stays
            // negative.
            if (cookTimer < 0f && !isWatching)
            {
                stopUpdate = true;
                QA.showIconMan.RemoveShowIconItem(cookPosObj);
                Util.DelayExecuteWithSecond(turnBackTime, () =>
                 {
                     // The round may have been failed during the 1.5 s delay, for example by the
                     // milk trigger.
                     if (gameEnd)
                     {
                         return;
                     }
                     if (EventStealWatchZCY.instance.contactMilk || EventStealWatchZCY.instance.contactPotato)
                     {
                         ShowGameFail();
                     }
                     else
                     {
                        // If an event is running at that moment the turn is dropped. stopUpdate
                        // stays true and isWatching false, so Update keeps returning early while
                        // stopUpdate remains set.
                        if (QA.eventTriggerCtrl.isInEvent)
                        {
                            return;
                        }
                         ShowStandAnim();
                         QA.showIconMan.AddIconItem("Eye", eyePOsObj);
                         // Movement at the moment of turning also fails, on top of the per-frame
                         // check in Update.
                         if (EventStealWatchZCY.instance.IsMoving())
                         {
                             ShowGameFail();
                         }
                         else
                         {
                             isWatching = true;
                             stopUpdate = false;
                             // Example: if Random.Range returns 4.2, the watch lasts 4.2 s and
                             // then a stand dialog opens. isWatching is cleared only when that
                             // dialog closes, so movement still fails while it is open.
                             Util.DelayExecuteWithSecond(UnityEngine.Random.Range(minStandTime, maxStandTime), () =>
                             {
                                 if (!gameEnd)
                                 {
                                     int dialogId = standDialogIdList[UnityEngine.Random.Range(0, standDialogIdList.Count)];
                                     QA.dialogUI.ShowDialog(dialogId, delegate ()
                                     {
                                         
                                         QA.showIconMan.RemoveShowIconItem(eyePOsObj);
                                         QA.showIconMan.AddIconItem("Knife", cookPosObj);

                                         ShowCookAnim();
                                         // Example: a draw of 6.5 makes the next cook phase last
                                         // 6.5 s of frame time before the next turn.
                                         cookTimer = UnityEngine.Random.Range(minCookTime, maxCookTime);
                                         isWatching = false;
                                     });
                                 }
                             });
                         }
                     }
                 });
                return;
            }

            // The timer only decreases while cooking and not stopped. It goes below zero by at
            // most one frame's deltaTime before the turn branch takes over.
            cookTimer -= Time.deltaTime;
        }


        /// <summary>
        /// Marks both this object and EventStealWatchZCY as ended and clears the Knife, Eye and
        /// footstep icons. ZCY is swapped for the fear object, and after 1 s a random failure
        /// dialog plays. When it closes, the watch animation and a sound play. 0.5 s later the
        /// loading screen opens, task 10531 is removed, and LoadScene is called with "102" and
        /// "105". The loading screen hides 0.5 s after that.
        /// </summary>
        public void ShowGameFail()
        {
            Debug.LogError("Game End");
            EventStealWatchZCY.instance.gameEnd = true;
            gameEnd = true;
            GameObject cookPosObj = GameObject.Find("ZCHCookPos");
            QA.showIconMan.RemoveShowIconItem(cookPosObj);
            GameObject eyePosObj = GameObject.Find("ZCHEyePos");
            QA.showIconMan.RemoveShowIconItem(eyePosObj);
            QA.showIconMan.RemoveShowIconItem(EventStealWatchZCY.instance.footStepObj);
            ShowStandAnim();

            // The fear visual is the first child of EventStealWatchZCYFear. It is placed at ZCY's
            // position before ZCY is hidden, so it appears in the same spot.
            GameObject fearGameObject = GameObject.Find("EventStealWatchZCYFear").transform.GetChild(0).gameObject;
            fearGameObject.SetActiveFast(true);
            fearGameObject.transform.position = EventStealWatchZCY.instance.transform.position;

            EventStealWatchZCY.instance.gameObject.SetActiveFast(false);
            GameObject zcyFearPos = GameObject.Find("ZCYFearPos");
            QA.showIconMan.AddIconItem("Fear", zcyFearPos);
            Util.DelayExecuteWithSecond(1f, () =>
            {
                int dialogId = failDialogIdList[UnityEngine.Random.Range(0, failDialogIdList.Count)];
                QA.dialogUI.ShowDialog(dialogId, delegate ()
                {
                    ShowPlayWatchAnim();
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Cartoon Spring Twang 10");
                    Util.DelayExecuteWithSecond(0.5f, () =>
                    {
                        QA.showIconMan.RemoveShowIconItem(zcyFearPos);
                        GameController.manager.sceneLoadingUI.Show(() =>
                        {
                            QA.taskMan.RemoveTaskFromId(10531, includeCurrent:true);
                            QA.sceneLoadMan.LoadScene("102", "105");
                            Util.DelayExecuteWithSecond(0.5f, () =>
                            {
                                GameController.manager.sceneLoadingUI.Hide();
                            });
                        }, 1.5f);
                        // The sound and the BACKDATE camera effect start right away, without
                        // waiting for the loading screen callback.
                        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/huisu1");
                        GameController.manager.cameraEffect.PlayCameraEffect(RalnoVik.CameraEffectType.BACKDATE, RalnoVik.CameraType.BOTH);
                    });
                    
                    
                });
            });
        }



        /// <summary>
        /// In each Show method exactly one of the three skeletons fades in and the other two fade
        /// out, so only one pose is visible at a time.
        /// </summary>
        public void ShowCookAnim()
        {
            cookAnim.gameObject.FadeInSkeleton("");
            standAnim.gameObject.FadeOutSkeleton("");
            watchAnim.gameObject.FadeOutSkeleton("");
        }

        public void ShowStandAnim()
        {
            cookAnim.gameObject.FadeOutSkeleton("");
            standAnim.gameObject.FadeInSkeleton("");
            watchAnim.gameObject.FadeOutSkeleton("");
        }

        public void ShowPlayWatchAnim()
        {
            cookAnim.gameObject.FadeOutSkeleton("");
            standAnim.gameObject.FadeOutSkeleton("");
            watchAnim.gameObject.FadeInSkeleton("");
        }

        /// <summary>
        /// Starts a new random cook phase of 2 to 8 seconds; isWatching and stopUpdate are left
        /// unchanged.
        /// </summary>
        public void ResetStopTimer()
        {
            cookTimer = UnityEngine.Random.Range(minCookTime, maxCookTime);
        }
    }
}
