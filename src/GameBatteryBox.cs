/*
 * Runs a two-slot battery compartment: batteries dropped on it as tools are inserted, and clicks
 * take the most recent one back out. The inserted count lives in the shared "gameConsole" state,
 * while batteryList holds the matching tool ids in insertion order and is rebuilt from the room's
 * used-article record on each enable. Filling both slots closes a cover with a tween and then
 * fires the callback set through SetContent.
 */
using System.Collections.Generic;
using DG.Tweening;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;

public class GameBatteryBox : ClickableUI
{
    public Image batterCoverImage;
    public List<GameObject> batteryGoList = new List<GameObject>();
    public Transform target;

    /// <summary>
    /// Tool ids of inserted batteries, oldest first. Its last entry is the one a click removes, and
    /// its length moves in step with batteryCount.
    /// </summary>
    public List<int> batteryList = new List<int>();

    KeystrokeLayer layer;

    private Util.NoneParamFunction callback;

    private GameConsoleMidMsgInfo gameConsoleMidMsgInfo;

    private void OnEnable()
    {
        // Polls until a base UI layer exists above this object, then keeps it for SetExitState
        // when the box fills.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
        }, () => KeystrokeManager.FindBaseUILayer(transform) != null);

        gameConsoleMidMsgInfo = DataUtil.GetMidMsgInfo<GameConsoleMidMsgInfo>("gameConsole");
        SetBatteryStatus();

        batteryList.Clear();
        // Each used article base id recorded for this object is mapped back to its tool id, so the
        // list matches what was inserted earlier.
        if (GameController.manager.envInfo.roomObjectInfoDict.ContainsKey(id))
        {
            foreach (var v in GameController.manager.envInfo.roomObjectInfoDict[id].usedInfoList)
            {
                ToolInfo info = QA.toolMan.FindToolByArticleBaseId(v);
                batteryList.Add(info.id);
            }
        }
    }

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);

        // A third battery is refused here, but only after the base handler has already run.
        if (gameConsoleMidMsgInfo.batteryCount >= 2) return;

        batteryList.Add(toolInfo.id);

        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Clicksound6", false, 1);
        gameConsoleMidMsgInfo.batteryCount++;

        GameController.manager.envInfo.HandleUsed(id, QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId, true);

        SetBatteryStatus();
        // Only the insert that reaches exactly two closes the box: exit is locked, a task is
        // added, clicks stop, and the cover slides to target over 0.8 s, with the callback invoked
        // 0.3 s after the slide ends.
        if (gameConsoleMidMsgInfo.batteryCount == 2)
        {
            QA.interfaceUIMan.SetExitState(false, layer);
            QA.taskMan.AddTaskId(300595);

            canClick = false;
            batterCoverImage.gameObject.SetActiveFast(true);
            DOTween.To(
                () => batterCoverImage.transform.localPosition,
                x => batterCoverImage.transform.localPosition = x,
                target.localPosition,
                0.8f).OnComplete(() =>
            {
                 Util.DelayExecuteWithSecond(0.3f, () =>
                 {
                     callback?.Invoke();
                });
            });
        }
    }

    public override bool SpecialJudge(ToolInfo toolInfo)
    {
        // True only when both slots are full.
        return gameConsoleMidMsgInfo.batteryCount == 2;
    }

    public override void PointerClickDetailOperation()
    {
        if (!canClick)
        {
            return;
        }

        base.PointerClickDetailOperation();
        if (gameConsoleMidMsgInfo.batteryCount <= 0)
        {
            return;
        }

        gameConsoleMidMsgInfo.batteryCount--;
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Take out the battery", false, 1);

        // Removal is last-in-first-out: with two batteries the count drops to 1, and the entry and
        // slot at index 1 go back to the backpack, leaving slot 0 shown.
        int tid = batteryList[batteryList.Count - 1];
        GameController.manager.envInfo.HandleUsed(id, QA.toolMan.toolInfoDict[tid].articleBaseId, false);
        Util.MoveToBackpack(batteryGoList[batteryList.Count - 1].transform, batteryList[batteryList.Count - 1], false);
        batteryList.RemoveAt(batteryList.Count - 1);

        SetBatteryStatus();
    }

    public void SetBatteryStatus()
    {
        // Slots below batteryCount are shown and tinted white; the rest are hidden. With a count
        // of 1, only slot 0 is visible.
        for (int i = 0; i < batteryGoList.Count; i++)
        {
            batteryGoList[i].SetActiveFast(i < gameConsoleMidMsgInfo.batteryCount);
            if (i < gameConsoleMidMsgInfo.batteryCount)
            {
                batteryGoList[i].GetComponent<Image>().color = Color.white;
            }
        }
    }

    public void SetContent(Util.NoneParamFunction callback)
    {
        this.callback = callback;
    }
}
