/*
 * Turns four kinds of hub message into story reactions through subscriptions made in Start. A tool
 * refresh may swap four listed tools for one. A finished task maps by id to an event-trigger id or
 * to Backdate. Clicks on certain feedback ids build a shared count that opens a dialog. Hiding the
 * telephone interface can fire an event. Backdate locks input, plays a sound and runs a timed
 * sequence chosen by the current section. OnEnable runs before Start and loads the click data the
 * click handler uses, and OnDestroy drops all four subscriptions.
 */
using System;
using System.Collections.Generic;
using TinyMessenger;
using UI.Globe;
using UnityEngine;
using UnityEngine.Events;

public class FinishTask200002Event : MonoBehaviour
{
    /// <summary>
    /// Subscription handles for the four messages, kept so that OnDestroy can unsubscribe each one.
    /// </summary>
    private TinyMessageSubscriptionToken token;
    private TinyMessageSubscriptionToken token2;
    private TinyMessageSubscriptionToken token3;
    private TinyMessageSubscriptionToken token4;
    /// <summary>
    /// Read again on every refresh instead of cached, so that each check sees the current globe
    /// state.
    /// </summary>
    private GlobeMidMsgInfo globeMidMsgInfo;
    /// <summary>
    /// Shared click counter that persists across messages, loaded in OnEnable under the key
    /// "clickNum".
    /// </summary>
    private ClickNumMidMsgInfo clickNumMidMsgInfo;

    void Start()
    {
        token = QA.msgHub.Subscribe<RefreshToolMessage>((m) =>
        {
            // The check runs half a second after the refresh message, so it reads tool and globe
            // state as they stand then, not when the message was sent.
            Util.DelayExecuteWithSecond(0.5f, () =>
            {
                globeMidMsgInfo=DataUtil.GetMidMsgInfo<GlobeMidMsgInfo>("globe");

                int hasToolCount = 0;
                // The same four ids are counted here and then consumed by the swap below.
                var saveToolIdList = new List<int>() { 1200042,1200044,1200045,1200047};
                for(int i=0;i< saveToolIdList.Count; i++)
                {
                    if (DataUtil.HasTool(saveToolIdList[i]))
                    {
                        hasToolCount++;
                    }
                }
                // Empty globe slot entries count toward the total as well. For example, holding
                // two listed tools with two entries in globeEmptySlotInfoDict gives 2 + 2 = 4,
                // which triggers the swap.
                hasToolCount += globeMidMsgInfo.globeEmptySlotInfoDict.Count;
                if (hasToolCount >= 4 && !globeMidMsgInfo.showFinishDialog)
                {
                    // Runs over all four ids whether held or not. For each one it records a
                    // HandleUsed between the article base of tool 1200108 and that tool's article
                    // base, then removes the tool. Tool 1200108 is added only after the loop.
                    for (int i = 0; i < saveToolIdList.Count; i++)
                    {
                        GameController.manager.envInfo.HandleUsed(QA.toolMan.toolInfoDict[1200108].articleBaseId, QA.toolMan.toolInfoDict[saveToolIdList[i]].articleBaseId, true);
                        DataUtil.RemoveTool(saveToolIdList[i]);
                    }
                    DataUtil.AddTool(1200108);
                    globeMidMsgInfo.showFinishDialog = true;
                    QA.dialogUI.ShowTip("100002_common_377");
                }
            });
        });
        // Most finished-task ids fire an event-trigger id straight away. Some are delayed by time
        // or by a condition, and the 300159/300160/300161 group and 300176 lead to Backdate.
        token4 = QA.msgHub.Subscribe<FinishTaskMessage>((m) =>
        {
            switch (m.id)
            {
                case 300230:
                    GameController.manager.eventTriggerController.HandleEventWithId("B2");
                    break;
                case 300126:
                    GameController.manager.eventTriggerController.HandleEventWithId("B1");
                    break;
                case 300182:
                    GameController.manager.eventTriggerController.HandleEventWithId("B11");
                    break;
                case 300336:
                    // B6 fires one second after the task finishes, not at once.
                    Util.DelayExecuteWithSecond(1f, () =>
                    {
                        GameController.manager.eventTriggerController.HandleEventWithId("B6");
                    });
                    break;
                case 300227:
                    // The second delegate checks that the active page stack is empty. C3 is tied
                    // to that condition rather than firing directly.
                    Util.DelayExecute(() =>
                    {
                        GameController.manager.eventTriggerController.HandleEventWithId("C3");
                    }, () => { return QA.interfaceUIMan.activePageStack.Count == 0; });
                    break;
                case 300142:
                    GameController.manager.eventTriggerController.HandleEventWithId("C2");
                    break;
                case 300334:
                    QA.eventTriggerCtrl.HandleEventWithId("C8");
                    break;
                case 300337:
                    Util.DelayExecuteWithSecond(1f, () =>
                    {
                        GameController.manager.eventTriggerController.HandleEventWithId("C6");
                    });
                    break;
                case 300335:
                    QA.eventTriggerCtrl.HandleEventWithId("D4");
                    break;
                case 300162:
                    GameController.manager.eventTriggerController.HandleEventWithId("D1");
                    break;
                case 300159:
                    // Backdate here is skipped only when 300160 is held and 300161 is not. When it
                    // does run, it waits on a check that the dialog UI is inactive in the
                    // hierarchy.
                    if (!QA.taskMan.HasTaskId(300160) || QA.taskMan.HasTaskId(300161))
                    {
                        Util.DelayExecute(() =>
                        {
                            Backdate();
                        }, () => { return !QA.dialogUI.gameObject.activeInHierarchy; });
                    }
                    break;
                case 300161:
                    // C10 fires only when both other tasks of the group are held. Otherwise this
                    // completion also leads to Backdate.
                    if (QA.taskMan.HasTaskId(300159) && QA.taskMan.HasTaskId(300160))
                    {
                        GameController.manager.eventTriggerController.HandleEventWithId("C10");
                    }
                    else
                    {
                        Backdate();
                    }
                    break;
                case 300160:
                    if (QA.taskMan.HasTaskId(300159) || QA.taskMan.HasTaskId(300161))
                    {
                        Backdate();
                    }
                    break;
                case 300176:
                    // Unlike the three tasks above, this id calls Backdate with no condition.
                    Backdate();
                    break;
                case 300222:
                    //彩蛋开始
                    GameController.manager.eventTriggerController.HandleEventWithId("E10");
                    break;
                case 300181:
                    GameController.manager.eventTriggerController.HandleEventWithId("D16");
                    break;
                case 300058:
                    GameController.manager.eventTriggerController.HandleEventWithId("E1");
                    break;
                case 300196:
                    GameController.manager.eventTriggerController.HandleEventWithId("E7");
                    break;
                case 300223:
                    GameController.manager.eventTriggerController.HandleEventWithId("E12");
                    break;
                default:
                    break;
            }
        });
        // The counter only moves while task 300168 is absent.
        token2 = QA.msgHub.Subscribe<NumberOfClickMessage>((m) =>
        {
            //还没开打时光机钥匙如果已点击其他选项
            if (!QA.taskMan.HasTaskId(300168))
            {
                // These two feedback ids add to the count right away, and only when no interface
                // page is active.
                if(m.feedbackId == 1101090|| m.feedbackId == 1101230)
                {
                    if (QA.interfaceUIMan.activePageStack.Count == 0)
                    {
                        clickNumMidMsgInfo.clickNum++;
                    }
                }
                if(m.feedbackId == 1101229|| m.feedbackId == 1101228)
                {
                    Util.DelayExecute(()=>
                    {
                        clickNumMidMsgInfo.clickNum++;
                        if (clickNumMidMsgInfo.clickNum >= 3)
                        {
                            clickNumMidMsgInfo.clickNum = 0;
                            QA.dialogUI.ShowDialog(500211);
                        }
                    },()=> { return !QA.dialogUI.gameObject.activeInHierarchy; });
                }
                // Reaching three resets the count to zero and opens dialog 500211. For example, a
                // count of 2 plus an immediate click gives 3, which resets it and shows the
                // dialog.
                if (clickNumMidMsgInfo.clickNum >= 3)
                {
                    clickNumMidMsgInfo.clickNum = 0;
                    QA.dialogUI.ShowDialog(500211);
                }
            }
        });
        token3 = QA.msgHub.Subscribe<HideInterfaceMessage>((m) =>
        {
            // E5 fires only when the hidden interface is "ChapterOneTelephone" and task 300295 is
            // held.
            if (m.id == "ChapterOneTelephone")
            {
                if (QA.taskMan.HasTaskId(300295))
                {
                    QA.eventTriggerCtrl.HandleEventWithId("E5");
                }
            }
        });
    }
    void OnEnable()
    {
        clickNumMidMsgInfo = DataUtil.GetMidMsgInfo<ClickNumMidMsgInfo>("clickNum");
    }
    /// <summary>
    /// Disables Tab, Escape and the Action4 and Command pad controls, plays the vortex sound and
    /// picks a sequence by curSection. Only 200002 and 200004 have a sequence that re-enables those
    /// inputs at its end. Any other section gets only the lock and the sound.
    /// </summary>
    private void Backdate()
    {
        if (GameUI.instance.layer != null)
        {
            GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
            GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
            GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Action4, false);
            GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Command, false);
        }
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Space time vortex", false, 1f);
        switch (GameController.manager.envInfo.curSection)
        {
            //时空漩涡
            case 200002:
                // Hides every page before the sequence, and sets the tapeRecorder entry's key to
                // false when that entry exists.
                QA.interfaceUIMan.HideAllPage();
                Debug.LogError(GameController.manager.midMsgInfoDict.Count);
                if (GameController.manager.midMsgInfoDict.ContainsKey("tapeRecorder"))
                {
                    ((CommonMidMsgInfo<bool>)GameController.manager.midMsgInfoDict["tapeRecorder"]).key = false;
                }
                // Timing, counted from when the tip closes: the eye-watch page shows at 0 s and
                // again at 1 s. At 6 s task 10208 is removed and the black loading screen opens,
                // and its callback hides TimeBackUI. At 11 s the screen clears and the player is
                // placed at the first child of BirthPlace102. At 12 s the cleanup runs and input
                // comes back.
                Util.DelayExecuteWithSecond(0.5f, () => {
                    QA.dialogUI.ShowTip("100002_dialog_136", () =>
                        {
                            GameController.manager.disablePlayerMove = true;
                            QA.normalUIMan.ShowPage(NormalUIType.EyeWatchUI, new Dictionary<string, string>() { { "index", "1" } });
                            Util.DelayExecuteWithSecond(1f, () =>
                            {
                                QA.normalUIMan.ShowPage(NormalUIType.EyeWatchUI, new Dictionary<string, string>() { { "index", "1" } });
                                QA.normalUIMan.ShowPage(NormalUIType.EyeWatchUI, new Dictionary<string, string>() { { "index", "1" } });
                                Util.DelayExecuteWithSecond(5f, () =>
                                {
                                    QA.taskMan.RemoveTaskFromId(10208, false);
                                    GameController.manager.sceneLoadingUI.Show(Color.black, () => {
                                        QA.normalUIMan.HidePage(NormalUIType.TimeBackUI);
                                    });
                                });
                            });
                            // This timer starts from the tip callback in parallel with the 1 s
                            // chain above, not after it. That is why the reveal lands at 11 s
                            // while the fade began at 6 s.
                            Util.DelayExecuteWithSecond(11f, () =>
                            {
                                QA.normalUIMan.HidePage(NormalUIType.EyeWatchUI);
                                GameController.manager.sceneLoadingUI.Hide();
                                PlayerControl.instance.Show(GameObject.Find("BirthPlace102").transform.GetChild(0).position, 1f, 0.5f, null);
                                Util.DelayExecuteWithSecond(1f, () =>
                                {
                                    DataUtil.RemoveTool(1200007);
                                    GameController.manager.envInfo.HandleUsed(800095, 800054, false);
                                    QA.dialogUI.ShowDialog(500166);
                                    // The unactive page objects and their dictionary are cleared
                                    // together, so the dictionary keeps no entries for destroyed
                                    // children.
                                    Util.DeleteChildren(QA.interfaceUIMan.unactivePageParent.transform, 0);
                                    QA.interfaceUIMan.unactivePageDict.Clear();
                                    // Player movement, blocked when the tip closed, is restored
                                    // together with the keys and pad controls locked at the start
                                    // of Backdate.
                                    GameController.manager.disablePlayerMove = false;
                                    if (GameUI.instance.layer != null)
                                    {
                                        GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, true);
                                        GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, true);
                                        GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Action4, true);
                                        GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Command, true);
                                    }
                                });
                            });
                        });
                });
                break;
            case 200004:
                // Both animations are looked up at once, but they are used only inside the delayed
                // callbacks.
                var zchIdle =Util.Find<Spine.Unity.SkeletonAnimation>("EventD5ZCHMove");
                var zchWatch = Util.Find<Spine.Unity.SkeletonAnimation>("EventWatch");
                Util.DelayExecuteWithSecond(0.5f, () => {
                    zchIdle.gameObject.SetActiveFast(true);
                    zchIdle.SetAnimation("idle", true);
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position, -1f, 0f, null);
                    // On dialog close the idle figure is swapped for the one playing "biao". The
                    // timing then follows the 200002 branch: 1 s and 6 s from the 1 s chain, with
                    // the fade at 6 s also hiding the watch figure, and the 11 s reveal that
                    // unlocks input.
                    QA.dialogUI.ShowDialog(500186, () =>
                    {
                        zchIdle.gameObject.SetActiveFast(false);
                        zchWatch.gameObject.SetActiveFast(true);
                        zchWatch.SetAnimation("biao", true);
                        QA.interfaceUIMan.unactivePageDict.Clear();
                        QA.taskMan.RemoveTaskFromId(10303, false);
                        QA.normalUIMan.ShowPage(NormalUIType.EyeWatchUI, new Dictionary<string, string>() { { "index", "1" } });
                        Util.DelayExecuteWithSecond(1f, () =>
                        {
                            QA.normalUIMan.ShowPage(NormalUIType.EyeWatchUI, new Dictionary<string, string>() { { "index", "1" } });
                            QA.normalUIMan.ShowPage(NormalUIType.EyeWatchUI, new Dictionary<string, string>() { { "index", "1" } });
                            Util.DelayExecuteWithSecond(5f, () =>
                            {
                                GameController.manager.sceneLoadingUI.Show(Color.black, () => {
                                    QA.normalUIMan.HidePage(NormalUIType.TimeBackUI);
                                });
                                zchWatch.gameObject.SetActiveFast(false);
                            });
                        });
                        Util.DelayExecuteWithSecond(11f, () =>
                        {
                            QA.normalUIMan.HidePage(NormalUIType.EyeWatchUI);
                            GameController.manager.sceneLoadingUI.Hide();
                            PlayerControl.instance.Show(GameObject.Find("BirthPlace102").transform.GetChild(0).position, 1f, 0.5f, null);
                            if (GameUI.instance.layer != null)
                            {
                                GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, true);
                                GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, true);
                                GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Action4, true);
                                GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Command, true);
                            }
                        });
                    });
                });
                break;
        }
    }
    /// <summary>
    /// Only token is null-checked. The other three are unsubscribed without a check.
    /// </summary>
    private void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token4);
        if (token != null)
        {
            QA.msgHub.Unsubscribe(token);
        }
        QA.msgHub.Unsubscribe(token2);
        QA.msgHub.Unsubscribe(token3);
    }
}
