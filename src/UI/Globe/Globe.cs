/*
 * Runs a drag-and-drop code puzzle: block items are dragged onto empty slots, each placement
 * stores the slot index in the item's usedPos and in the saved globeMidMsgInfo dictionary, and
 * once enough items are placed the indices are joined and compared with a fixed code. A correct
 * code slides a drawer to its target and adds a task, while a wrong one fades every placement back
 * out. OnEnable restores the layout from the saved record, Start wires the slot-click, drag and
 * task-message callbacks that read and write that same record, and Update switches tips from task
 * state. OnEnable runs before Start in Unity, so the record is loaded before any callback can use
 * it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using InControl;
using Vector3 = UnityEngine.Vector3;

namespace UI.Globe
{
    public class Globe : MonoBehaviour
    {
        /// <summary>
        /// Template cloned in Start to animate a block flying back from a slot to its item.
        /// </summary>
        public Image moveImage;
        
        /// 终点位置
        public Transform target;

        /// <summary>
        /// Moved to target.localPosition once the code is solved, either by a tween in
        /// CheckPassword or directly in OnEnable when already solved.
        /// </summary>
        public GameObject slidingDrawer;

        /// <summary>
        /// Update shows this unless task 300587 is held without task 300246.
        /// </summary>
        public GameObject tipUIObj;

        /// <summary>
        /// Shown only in console mode while task 300625 is held and task 300246 is not.
        /// </summary>
        public GameObject consoleTipObj;

        /// <summary>
        /// The trigger handlers switch on only one of the two groups at a time, and both are
        /// switched off on solving.
        /// </summary>
        public GameObject handleSelectGroup1;

        public GameObject handleSelectGroup2;
        
        /// 密码图形
        public CanvasGroup blockGroupCg;
        
        /// 只出现一次的红光
        public BlockInteraction blockInteraction;
        
        // 全局图片元素
        public System.Collections.Generic.List<GlobeBlockItem> blockItemList;

        // 全局空格
        public System.Collections.Generic.List<GlobeEmptySlot> globeEmptySlotList;

        /// <summary>
        /// Compared with the joined usedPos values, so items 0 to 3 lying in slots 0 to 3 give
        /// "0123", while swapping items 0 and 1 gives "1023" and fails.
        /// </summary>
        private string corPassword = "0123";
        
        /// <summary>
        /// 当前所属界面层
        /// </summary>
        KeystrokeLayer layer;
        
        /// <summary>
        /// 中途信息存储
        /// </summary>
        GlobeMidMsgInfo globeMidMsgInfo;
        
        /// <summary>
        /// Kept so OnDestroy can remove the FinishTaskMessage handler added in Start.
        /// </summary>
        private TinyMessenger.TinyMessageSubscriptionToken token;
        private void OnEnable()
        {
            // 每一次启动时, 去检查当前状态的密码
            // 其次检查状态的判定
            globeMidMsgInfo = DataUtil.GetMidMsgInfo<GlobeMidMsgInfo>("globe");

            // 绘画资料
            foreach (var pair in globeMidMsgInfo.globeEmptySlotInfoDict)
            {
                // Keys are item indexes and values are slot indexes, with -1 meaning not placed;
                // usedPos is rebuilt from this before anything is drawn.
                blockItemList[pair.Key].usedPos = pair.Value;
                if (pair.Value != -1)
                {
                    // A placed item is locked from dragging and its sprite is redrawn in the slot
                    // it occupies.
                    blockItemList[pair.Key].SetDragState(false);
                    globeEmptySlotList[pair.Value].Show(pair.Key);
                }
            }

            // 完成状态
            if (globeMidMsgInfo.isSpell)
            {
                // Already solved: the drawer is put straight at its target, and the red light and
                // code graphics are hidden with no animation.
                slidingDrawer.transform.localPosition = target.localPosition;
                blockInteraction.gameObject.SetActiveFast(false);
                blockGroupCg.alpha = 0;
            }
            else
            {
                // The red light is shown at full alpha at once (zero-length fade) only while task
                // 300625 is held and 300587 is not.
                if (QA.taskMan.HasTaskId(300625) && !QA.taskMan.HasTaskId(300587))
                {
                    blockInteraction.gameObject.SetActiveFast(true);
                    blockInteraction.gameObject.GetComponent<Image>().DOFade(1f, 0f);                    
                }

                // The saved group 0 shows group 2 and group 1 shows group 1, matching the trigger
                // handlers; the default of -1 shows neither.
                if (globeMidMsgInfo.selectGroup == 0)
                {
                    handleSelectGroup2.SetActiveFast(true);
                }
                else if (globeMidMsgInfo.selectGroup == 1)
                {
                    handleSelectGroup1.SetActiveFast(true);
                }
            }
            
            // Placed items are dimmed, and the rest are set back to full alpha.
            for (int i = 0; i < blockItemList.Count; i++)
            {
                if (blockItemList[i].usedPos != -1)
                {
                    blockItemList[i].Hide();
                }
                else
                {
                    blockItemList[i].Show();
                }
            }
            // Registration waits until a base UI layer can be found above this transform; the
            // second delegate is the condition that is polled.
            Util.DelayExecuteByMono(this, () =>
            {
                layer = KeystrokeManager.FindBaseUILayer(transform);
                /// 定一个快捷键, 以防用户误触或者打乱顺序
                layer.RegisterHandle(InputControlType.LeftTrigger, null, inputControl =>
                {
                    // After solving, the triggers no longer switch groups.
                    if (globeMidMsgInfo.isSpell)
                    {
                        return;
                    }
                    globeMidMsgInfo.selectGroup = 0;
                    handleSelectGroup1.SetActiveFast(false);
                    handleSelectGroup2.SetActiveFast(true);
                });

                layer.RegisterHandle(InputControlType.RightTrigger, null, inputControl =>
                {
                    if (globeMidMsgInfo.isSpell)
                    {
                        return;
                    }
                    globeMidMsgInfo.selectGroup = 1;
                    handleSelectGroup2.SetActiveFast(false);
                    handleSelectGroup1.SetActiveFast(true);                    
                });
            }, () => KeystrokeManager.FindBaseUILayer(transform) != null);

            // 如果这个任务已经完成
            if (QA.taskMan.HasTaskId(300587))
            {
                // This runs after the solved branch, so while task 300587 is held the code
                // graphics are visible even though that branch set their alpha to 0.
                blockGroupCg.alpha = 1;
            }
        }

        private void Start()
        {
            for (int i = 0; i < globeEmptySlotList.Count; i++)
            {
                // The loop index is copied so each closure keeps its own slot.
                var index = i;
                globeEmptySlotList[i].SetContent(() =>
                {
                    // A slot click returns the item whose usedPos equals this slot's index field,
                    // not its list position.
                    for (int j = 0; j < blockItemList.Count; j++)
                    {
                        var itemIndex = j;
                        if (blockItemList[itemIndex].usedPos == globeEmptySlotList[index].index)
                        {
                            // 生成一个            
                            var image = Instantiate(moveImage, gameObject.transform);
                            globeEmptySlotList[index].Hide();
                            image.gameObject.SetActiveFast(true);
                            image.transform.position = globeEmptySlotList[index].transform.position;
                            image.sprite = blockItemList[itemIndex].blockImage.sprite;

                            image.transform.DOMove(blockItemList[itemIndex].transform.position, 1.2f).OnComplete(() =>
                            {
                                Destroy(image.gameObject);
                                blockItemList[itemIndex].Show();
                            });
                            // The state is reset at once, before the flight ends, so the item can
                            // be dragged again right away and its saved entry becomes -1.
                            blockItemList[itemIndex].usedPos = -1;
                            blockItemList[itemIndex].SetDragState(true);
                            globeMidMsgInfo.globeEmptySlotInfoDict[itemIndex] = blockItemList[itemIndex].usedPos;
                        }
                    }
                });
            }
            
            // 选择组1交互
            blockInteraction.SetContent(() =>
            {
                // Reveals the group 1 handles and fades the code graphics in over 1 s.
                handleSelectGroup1.SetActiveFast(true);
                blockGroupCg.DOFade(1f, 1f).SetEase(Ease.Linear);
            });

            // If task 300625 finishes while this is open, the red light fades in over 0.8 s.
            token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
            {
                if (m.id == 300625)
                {
                    blockInteraction.gameObject.GetComponent<Image>().DOFade(1f, 0.8f).SetEase(Ease.Linear);
                    blockInteraction.gameObject.SetActiveFast(true);
                }
            });
            
            for (int i = 0; i < blockItemList.Count; i++)
            {
                var index = i;
                // Begin-drag dims the item and passes its sprite to the drag image; end-drag
                // decides where it lands.
                QA.dragMan.ConfigDrag(blockItemList[index].gameObject, onDragItem =>
                {
                    blockItemList[index].Hide();
                    onDragItem.ShowDragImage(blockItemList[index].blockImage.sprite);
                }, null, onDragItem =>
                {
                    // The slot's pointer enter sets this and pointer exit clears it, so non-null
                    // means the drop happened over a slot.
                    if (QA.dragMan.globeEmptySlot != null)
                    {
                        // Only an empty slot (null sprite) accepts the item; an occupied slot
                        // rejects it and the item returns to full alpha.
                        if (QA.dragMan.globeEmptySlot.interactionImage.sprite == null)
                        {
                            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/block");
                            QA.dragMan.globeEmptySlot.Show(index);
                            // 添加使用状态
                            blockItemList[index].usedPos = QA.dragMan.globeEmptySlot.index;
                            blockItemList[index].Hide();
                            blockItemList[index].SetDragState(false);
                            globeMidMsgInfo.globeEmptySlotInfoDict[index] = blockItemList[index].usedPos;
                            // Each successful placement triggers a code check.
                            CheckPassword();
                            return;
                        }

                        blockItemList[index].Show();
                        return;
                    }
                    
                    blockItemList[index].Show();
                });
            }
        }

        private void CheckPassword()
        {
            // Slot indexes of placed items are joined in list order; free items add nothing.
            string password = "";
            for (int i = 0; i < blockItemList.Count; i++)
            {
                if (blockItemList[i].usedPos != -1)
                {
                    password += blockItemList[i].usedPos;
                }
            }
            // With single-digit slot indexes, the length reaches the item count only when every
            // item is placed; for example, three of four placed gives length 3 and no check.
            if (password.Length >= blockItemList.Count)
            {
                if (password == corPassword)
                {
                    for (int i = 0; i < globeEmptySlotList.Count; i++)
                    {
                        // Dragging and slot clicks are turned off so the solved layout stays
                        // fixed, and exit is blocked until the tween ends.
                        blockItemList[i].SetDragState(false);
                        globeEmptySlotList[i].SetClickState(false);
                    }
                    QA.interfaceUIMan.SetExitState(false);

                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/Slide Desk 010");
                    
                    // SetUpdate(true) runs the tween on unscaled time, so the drawer moves even
                    // when Time.timeScale is 0.
                    DOTween.To(() => slidingDrawer.transform.localPosition, x => slidingDrawer.transform.localPosition = x, target.localPosition, 0.8f).SetUpdate(true).OnComplete(() =>
                    {
                        // The solved flag is saved only after the drawer arrives, then the handles
                        // are hidden, task 300246 is added, exit is allowed again and a tip is
                        // shown.
                        globeMidMsgInfo.isSpell = true;

                        handleSelectGroup1.SetActiveFast(false);
                        handleSelectGroup2.SetActiveFast(false);
                        
                        QA.taskMan.AddTaskId(300246);
                        
                        QA.interfaceUIMan.SetExitState(true);
                        
                        QA.dialogUI.ShowTip("100002_dialog_361");
                    });
                }
                else
                {
                    // 密码有误
                    QA.dialogUI.ShowTip("100002_common_373");
                    // Wrong code: every slot fades out and every item fades in, with usedPos set
                    // to -1 and saved so the reset persists.
                    for (int i = 0; i < globeEmptySlotList.Count; i++)
                    {
                        globeEmptySlotList[i].FadeHide();
                        blockItemList[i].FadeShow();
                        blockItemList[i].usedPos = -1;
                        blockItemList[i].SetDragState(true);
                        globeMidMsgInfo.globeEmptySlotInfoDict[i] = blockItemList[i].usedPos;
                    }
                }
            }
        }

        private void Update()
        {
            // 完成密码预设任务后
            // 还没有激活
            tipUIObj.SetActiveFast(!QA.taskMan.HasTaskId(300587) || QA.taskMan.HasTaskId(300246));

            consoleTipObj.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console &&
                                        QA.taskMan.HasTaskId(300625) && !QA.taskMan.HasTaskId(300246));
        }

        private void OnDestroy()
        {
            QA.msgHub.Unsubscribe(token);
        }
    }
}
