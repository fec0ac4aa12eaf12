/*
 * Drives the broken game console page. On enable it shows the tape and switch images only when
 * task 10304 is present, and it lowers the clock sound. When task 300316 finishes, it swaps in the
 * repaired sprite. GameSwitch calls the async sequence set in Start, which powers the console on,
 * shows the animation, zooms in and opens the PooyanGameUI page, then resets the transform.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.HappyGameConsole
{
    public class BadGameConsole : MonoBehaviour
    {
        public int id;
        public Image badGamesoleImage;
        public Image gameSwitchImage;
        public Image scotchTape;
        public Sprite fixedSprite;
        public GameObject threePigAnimation;
        public GameSwitch gameSwitch;
        public GameObject tipUIObj;
        public CanvasGroup scotchTapeCg;
        private TinyMessenger.TinyMessageSubscriptionToken token;

        private void OnEnable()
        {
            QA.interfaceUIMan.SetExitState(true);
            if (QA.taskMan.HasTaskId(10304))
            {
                scotchTape.gameObject.SetActiveFast(true);
                gameSwitchImage.gameObject.SetActiveFast(true);
                QA.taskMan.AddTaskId(300301);
            }
            else
            {
                scotchTape.gameObject.SetActiveFast(false);
                gameSwitchImage.gameObject.SetActiveFast(false);
            }
            SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/clock", 0.3f, 0);
            threePigAnimation.SetActiveFast(false);
        }

        /// <summary>
        /// Stops a second power-on sequence from starting while one is awaiting; it is cleared only
        /// after the Pooyan page is shown.
        /// </summary>
        private bool isFirst;

        private void Start()
        {
            token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
            {
                if (m.id == 300316)
                {
                    // After 300316 is done, the switch and the tape stop catching raycasts. The
                    // sprite swap waits on the condition that scotchTapeCg alpha has reached 1.
                    gameSwitchImage.raycastTarget =  false;
                    scotchTape.raycastTarget = false;
                    
                    Util.DelayExecuteByMono(this, () => { badGamesoleImage.sprite = fixedSprite; badGamesoleImage.SetNativeSize();}, () => Mathf.Approximately(scotchTapeCg.alpha, 1f));
                }
            });
            gameSwitch.SetContent(async () =>
            {
                // Timing: the animation appears 1 s after the sound. Noise plays 3 s later, and
                // the console scales to 2 and moves to y -40 over 2 s; the page switch follows 2 s
                // after that.
                if (QA.taskMan.HasTaskId(300316) && !isFirst)
                {
                    tipUIObj.SetActiveFast(false);
                    QA.interfaceUIMan.SetExitState(false);
                    isFirst = true;
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/Game console power on");
                    await UniTask.Delay(TimeSpan.FromSeconds(1));
                    threePigAnimation.SetActiveFast(true);
                    await UniTask.Delay(TimeSpan.FromSeconds(3));
                    GameController.manager.cameraEffect.PlayNoise(0.3f, 2, RalnoVik.CameraType.UI_CAMERA);
                    transform.DOScale(new Vector3(2, 2, 1), 2).SetEase(Ease.Linear);
                    transform.DOLocalMoveY(-40, 2).SetEase(Ease.Linear);
                    await UniTask.Delay(TimeSpan.FromSeconds(2));
                    // If the interface page stack is empty, the reset is skipped, isFirst stays
                    // true and the sequence cannot run again.
                    if (QA.interfaceUIMan.activePageStack.Count > 0)
                    {
                        QA.normalUIMan.ShowPage(NormalUIType.PooyanGameUI, null, false);
                        transform.localScale = Vector3.one;
                        transform.localPosition = Vector3.zero;
                        threePigAnimation.SetActiveFast(false);
                        isFirst = false;
                    }
                }
            });
        }

        private void OnDisable()
        {
            
            // Leaving while in section 200002 adds task 300227 and shows the ChapterOneDesk page.
            if (GameController.manager.envInfo.curSection == 200002)
            {
                QA.taskMan.AddTaskId(300227);
                QA.interfaceUIMan.ShowPage("ChapterOneDesk");
            }

            if (QA.taskMan.HasTaskId(300316))
            {
                QA.eventTriggerCtrl.HandleEventWithId("D5");
            }

            // Restores the clock volume that OnEnable lowered to 0.3.
            SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/clock", 0.7f, 0.5f);
        }

        private void OnDestroy()
        {
            QA.msgHub.Unsubscribe(token);
        }
    }
}
