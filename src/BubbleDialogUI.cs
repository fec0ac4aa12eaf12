/*
 * Plays a chain of speech bubbles from the dialog manager's tables. ShowBubbleFrame shows a
 * dialog's start entry. PlayNext then follows each entry's next IDs, either on a timer or on
 * nextBtn, until it reaches an entry with no next IDs. BubbleDialogFinished then hides the panel,
 * grants that entry's task and runs the caller's callback. playStep counts advances so that only
 * the latest timer acts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BubbleDialogUI : MonoBehaviour
{
    public Image bubbleLeft;
    public Image bubbleRight;

    public Text bubbleLeftText;
    public Text bubbleRightText;

    public Button nextBtn;

    private Util.NoneParamFunction callback;

    private DialogInfo dialogInfo;

    private DialogContentInfo curDialogContentInfo;

    private Text text;

    float delayTime;

    /// <summary>
    /// Bumped on every advance; each timer keeps the value it started with and does nothing if a
    /// later advance has changed it.
    /// </summary>
    private int playStep;

    void Start()
    {
        nextBtn.onClick.AddListener(() =>
        {
            PlayNext();
        });
    }

    void PlayNext()
    {
        playStep++;
        var nextIdList = curDialogContentInfo.nextId;
        if(nextIdList.Count == 0)
        {
            BubbleDialogFinished();
            return;
        }
        // Each next ID is parsed as an int key and shown in turn, so the last one stays on screen,
        // becomes the current entry and sets delayTime.
        for(int i = 0; i < nextIdList.Count; i++)
        {
            curDialogContentInfo = QA.dialogMan.dialogContentInfoDict[int.Parse(nextIdList[i])];
            ShowBubbleContent();
        }
        // Chains the next step after delayTime. A button press also calls PlayNext, so a pending
        // timer from an earlier step is ignored when it fires.
        int step = playStep;
        Util.DelayExecuteWithSecondByMono(this, delayTime, () => 
        { 
            if (step == playStep) PlayNext();
        });
    }

    public void ShowBubbleFrame(int dialogId, Util.NoneParamFunction callback= null)
    {
        gameObject.SetActiveFast(true);
        ResetBubbleDialog();
        this.callback = callback;
        dialogInfo = QA.dialogMan.dialogInfoDict[dialogId];
        curDialogContentInfo = dialogInfo.startContent;
        ShowBubbleContent();
        // The first entry counts as a step, so a button press makes its timer outdated.
        int step = ++playStep;
        Util.DelayExecuteWithSecond(delayTime, () =>
        {
            if (step == playStep) PlayNext();
        });
    }

    void ShowBubbleContent()
    {
        if (curDialogContentInfo.positionType == 0)
        {
            bubbleRight.gameObject.SetActiveFast(false);
            bubbleLeft.gameObject.SetActiveFast(true);
            ShowBubbleText(curDialogContentInfo.content, bubbleLeftText);
        }else
        {
            bubbleRight.gameObject.SetActiveFast(true);
            bubbleLeft.gameObject.SetActiveFast(false);
            ShowBubbleText(curDialogContentInfo.content, bubbleRightText);
        }
    }

    void ShowBubbleText(string textId, Text text)
    {
        this.text = text;
        this.text.text = "";
        var str = I18NManager.instance.GetText(textId);
        var len = str.Length;
        // Longer text stays up longer, at a quarter second per character with a 1.5 s floor: 4
        // characters give 1.5 s, 20 give 5 s.
        delayTime = Mathf.Max(1.5f, len / 4f);
        this.text.text = str;
    }

    void ResetBubbleDialog()
    {
        bubbleLeft.gameObject.SetActiveFast(false);
        bubbleRight.gameObject.SetActiveFast(false);
        curDialogContentInfo = null;
        nextBtn.interactable = true;
    }

    void BubbleDialogFinished()
    {
        gameObject.SetActiveFast(false);
        // curDialogContentInfo is the last entry reached, so only its taskId counts; the ID must
        // parse as an int.
        if (curDialogContentInfo != null && !string.IsNullOrEmpty(curDialogContentInfo.taskId))
        {
            QA.taskMan.AddTaskId(Convert.ToInt32(curDialogContentInfo.taskId));
        }
        callback?.Invoke();
    }
}
