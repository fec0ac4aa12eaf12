/*
 * Drives an in-game phone screen: a singleton MonoBehaviour that resets its views on enable, may
 * play a scripted shake sequence, and then lets the player open pages from a menu. Open pages are
 * tracked on a stack of indices into pageList, so ShowPage and HidePage show only the top page, or
 * the menu when the stack is empty. The same task check (task 11004 present, 300404 absent)
 * decides whether the scripted event applies, in PlayEvent, in the back handler and in OnDisable.
 * During that event, EventClose allows closing only once items 0 and 1 both appear in clickItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MobileUI
{
    public class Mobile : MonoBehaviour
    {
        public GameObject screenOpenObj;
        public GameObject iconListObj;
        public GameObject noteListObj;
        public GameObject detailObj;
        public GameObject maskObj;
        public GameObject lockObj;
        public Button noteBtn;
        public Button favoriteBtn;
        /// <summary>
        /// Set by the first Awake; MobileDetailUI reaches the note list through it.
        /// </summary>
        public static Mobile instance;
        public MobileLockedUI mobileLockedUI;
        public MobileDetailUI mobileDetailUI;
        public MobileNoteUI mobileNoteUI;
        public MobileMidMsgInfo mobileMidMsgInfo;
        /// <summary>
        /// Indexed in parallel with the note states read in ResetMobile, so it needs at least as
        /// many entries as there are note states.
        /// </summary>
        public List<Image> noteImageList = new List<Image>();
        public GameObject menuHandleGroup;
        public  List<GameObject> pageList= new List<GameObject>();
        public  List<Sprite> detailIconSprites = new List<Sprite>();
        /// <summary>
        /// Item ids that EventClose checks; the list is cleared on every enable.
        /// </summary>
        public  List<int> clickItem = new List<int>();
        /// <summary>
        /// Indices of open pages, with the visible page on top; an empty stack means the menu is
        /// showing.
        /// </summary>
        private Stack<int> pageIdStack = new Stack<int>();
        /// <summary>
        /// Base UI layer found in ConfigKeyStrokeLayer; kept so OnDisable can remove it after the
        /// scripted event.
        /// </summary>
        private KeystrokeLayer layer;

        private void Awake()
        {
            // A second Mobile destroys its own GameObject and leaves the first instance in place.
            if (instance == null)
            {
                instance = this;
            } else if (instance != this)
            {
                GameObject.Destroy(gameObject);
            }
        }

        void Start()
        {
            noteBtn.onClick.AddListener(() => 
            {
                ShowPage(0);
            });
            favoriteBtn.onClick.AddListener(()=> 
            {
                // Only the first favourite state decides: read opens page 1, otherwise the locked
                // view is filled for "favorite" and shown as page 2.
                if (mobileMidMsgInfo.favouriteStateList[0] == MobileMidMsgReadType.Read)
                {
                    ShowPage(1);
                }
                else
                {
                    mobileLockedUI.ShowLockedDetail("favorite");
                    ShowPage(2);
                }
            });
        }

        void OnEnable()
        {
            // Reset runs before PlayEvent so the event starts from the icon list with freshly
            // loaded message state.
            this.ResetMobile();
            // Exit is allowed in every scene except the one named "305"; PlayEvent enables it
            // again once its sequence ends.
            QA.interfaceUIMan.SetExitState(GameController.manager.envInfo.curSceneName != "305", null);
            this.PlayEvent();
        }

        private void OnDisable()
        {
            // Same event condition as PlayEvent: only then is the mask cleared, the layer removed
            // and trigger K5 fired.
            if (QA.taskMan.HasTaskId(11004) && !QA.taskMan.HasTaskId(300404))
            {
                maskObj.SetActiveFast(false);
                QA.keystrokeMan.RemoveLayer(layer);
                QA.eventTriggerCtrl.HandleEventWithId("K5");
            }
        }

        private void ResetMobile()
        {
            clickItem.Clear();
            pageIdStack.Clear();
            screenOpenObj.SetActiveFast(true);
            iconListObj.SetActiveFast(true);
            noteListObj.SetActiveFast(false);
            detailObj.SetActiveFast(false);
            lockObj.SetActiveFast(false);
            // Read-state data is reloaded on each reset; read notes switch to the second detail
            // icon, unread ones keep their current sprite.
            mobileMidMsgInfo = DataUtil.GetMidMsgInfo<MobileMidMsgInfo>("mobile");
            for (int i = 0; i < mobileMidMsgInfo.noteStateList.Count; i++)
            {
                if (mobileMidMsgInfo.noteStateList[i] == MobileMidMsgReadType.Read)
                {
                    noteImageList[i].sprite = detailIconSprites[1];
                }
            }
        }

        private async void PlayEvent()
        {
            // Scripted path: hide the menu, cover input with the mask, wait, shake the phone, then
            // open page 0 and enable closing.
            if (QA.taskMan.HasTaskId(11004) && !QA.taskMan.HasTaskId(300404))
            {
                this.menuHandleGroup.SetActiveFast(false);
                menuHandleGroup.gameObject.SetActiveFast(false);
                maskObj.SetActiveFast(true);
                await UniTask.Delay(TimeSpan.FromSeconds(1.6));
                this.screenOpenObj.SetActiveFast(true);
                // Four 0.03 s linear steps tilt the z rotation right, back, left and back; from5
                // is a 0.2 s pause that ends at zero rotation. Worked: the four steps take 0.12 s,
                // looped twice 0.24 s, plus 0.2 s gives 0.44 s, and the outer two loops take about
                // 0.88 s.
                var from1 = DOTween.To(() => this.transform.localRotation, angle => this.transform.localRotation = angle, new Vector3(0, 0, 0.38f), 0.03f).SetEase(Ease.Linear);
                var from2 = DOTween.To(() => this.transform.localRotation, angle => this.transform.localRotation = angle, new Vector3(0, 0, 0), 0.03f).SetEase(Ease.Linear);
                var from3 = DOTween.To(() => this.transform.localRotation, angle => this.transform.localRotation = angle, new Vector3(0, 0, -0.38f), 0.03f).SetEase(Ease.Linear);
                var from4 = DOTween.To(() => this.transform.localRotation, angle => this.transform.localRotation = angle, new Vector3(0, 0, 0), 0.03f).SetEase(Ease.Linear);
                var from5 = DOTween.To(() => this.transform.localRotation, angle => this.transform.localRotation = angle, new Vector3(0, 0, 0), 0).SetEase(Ease.Linear).SetDelay(0.2f);
                var animationSequence = DOTween.Sequence();
                animationSequence.Append(from1);
                animationSequence.Append(from2);
                animationSequence.Append(from3);
                animationSequence.Append(from4);
                animationSequence.SetLoops(2);
                var sequenceEvent = DOTween.Sequence();
                sequenceEvent.Append(animationSequence);
                sequenceEvent.Append(from5);
                // The shake sound starts with the sequence, before it is awaited.
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/shake");

                // Awaiting the sequence holds back page 0 and the exit until the shake is over and
                // a further second has passed.
                await sequenceEvent.SetLoops(2, LoopType.Restart);
                await UniTask.Delay(TimeSpan.FromSeconds(1.0));
                this.ShowPage(0);
                maskObj.SetActiveFast(false);
                QA.interfaceUIMan.SetExitState(true, null);
                // Passing true also binds the right mouse button and Escape to EventClose.
                this.ConfigKeyStrokeLayer(true);
                return;
            }
            // Outside the event the menu shows at once and only the Action2 back handler is bound.
            this.menuHandleGroup.SetActiveFast(true);
            this.ConfigKeyStrokeLayer(false);
        }

        private void ConfigKeyStrokeLayer(bool isEvent)
        {
            // Registration goes through Util.DelayExecuteByMono together with a check that
            // FindBaseUILayer finds a layer for this transform, the same lookup the body uses.
            Util.DelayExecuteByMono(this, delegate
            {
                layer = KeystrokeManager.FindBaseUILayer(transform);
                if (isEvent)
                {
                    layer.RegisterMouse(1, EventClose);
                    layer.RegisterKey(KeyCode.Escape, EventClose);
                }
                // Back button: it first pops an open page; with none open, the event path goes to
                // EventClose and otherwise all interface pages are hidden.
                layer.RegisterHandle(InputControlType.Action2, null, delegate (InputControl inputControl)
                {
                    if (pageIdStack.Count > 0)
                    {
                        this.HidePage();
                        return;
                    }

                    if (QA.taskMan.HasTaskId(11004) && !QA.taskMan.HasTaskId(300404))
                    {
                        this.EventClose();
                        return;
                    }
                    QA.interfaceUIMan.HideAllPage(null);
                });
            }, () => KeystrokeManager.FindBaseUILayer(transform) != null);
        }

        private void EventClose()
        {
            // Closing needs both item 0 and item 1 recorded in clickItem; otherwise a tip is shown
            // and the phone stays open.
            if (clickItem.Contains(0) && clickItem.Contains(1))
            {
                QA.interfaceUIMan.SetExitState(true, null);
                QA.interfaceUIMan.HideAllPage(null);
            }
            else
            {
                QA.dialogUI.ShowTip("100004_common_229", null);
            }
        }

        public void ShowPage(int pageId)
        {
            // Hides the menu for the first page, or else the page currently on top, so one view
            // shows at a time. Example: ShowPage(0) then ShowPage(2) leaves the stack as [0, 2]
            // with only page 2 visible.
            if (pageIdStack.Count == 0)
            {
                menuHandleGroup.gameObject.SetActiveFast(false);
            }
            else
            {
                pageList[pageIdStack.Peek()].gameObject.SetActiveFast(false);
            }
            pageList[pageId].SetActiveFast(true);
            // Moving it last among its siblings draws it above the other pages.
            pageList[pageId].transform.SetAsLastSibling();
            pageIdStack.Push(pageId);
        }

        public void HidePage()
        {
            if (pageIdStack.Count >= 0)
            {
                // Pops the top page and shows the one beneath it again; from stack [0, 2], one
                // call shows page 0 and a second shows the menu.
                pageList[pageIdStack.Pop()].SetActiveFast(false);
                if (pageIdStack.Count > 0)
                {
                    pageList[pageIdStack.Peek()].SetActiveFast(true);
                }
                else
                {
                    menuHandleGroup.gameObject.SetActiveFast(true);
                }
            }
        }
    }
}
