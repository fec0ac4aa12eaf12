/*
 * Builds dialog and dialog content records from the binary tables and opens dialogs whose
 * prerequisite task is active. DialogManager.Init loads contents before dialogs, because each
 * DialogInfo resolves its start content from QA.dialogMan.dialogContentInfoDict as it is created.
 * Init then copies dialogs with a positive preTaskId into preTaskDialogInfoDict.
 * ValidAllPreTaskDialog reads the section, the task list and the finished dialogs from
 * GameController.manager.envInfo and opens at most one dialog per call through QA.dialogUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DialogInfo
{
    public int id;
    public int chapterId;
    public int sectionId;
    public int type;
    public int preTaskId;
    public DialogContentInfo startContent;
    public string remark;

    public static DialogInfo CreateDialogInfo(PelmeVio.DataClass.Dialog dialog)
    {
        DialogInfo dialogInfo = new DialogInfo();
        dialogInfo.id = dialog.id;
        dialogInfo.chapterId = dialog.chapterId;
        dialogInfo.sectionId = dialog.sectionId;
        dialogInfo.type = dialog.type;
        // An empty preTaskId becomes 0, which Init treats as no prerequisite. A non-numeric value
        // throws here, outside the try block.
        dialogInfo.preTaskId = string.IsNullOrEmpty(dialog.preTaskId) ? 0 : int.Parse(dialog.preTaskId);
        // contents is a ';'-separated list of content ids, and only the first is used as the
        // start. An unknown or unparsable id leaves startContent null, because the exception is
        // swallowed.
        List<string> tempList = string.IsNullOrEmpty(dialog.contents) ? new List<string>() : new List<string>(dialog.contents.Split(';'));
        try
        {
            if(tempList.Count > 0)
            {
                if (QA.dialogMan.dialogContentInfoDict.ContainsKey(int.Parse(tempList[0])))
                {
                    dialogInfo.startContent = QA.dialogMan.dialogContentInfoDict[int.Parse(tempList[0])];
                }
            }
        }
        catch (Exception)
        {

        }
        return dialogInfo;
    }
}

public class DialogContentInfo
{
    public int id;
    public int chapterId;
    public int sectionId;
    public int groupId;
    public string faceName;
    public int roleId;
    public string name;
    public string content;
    public string option;
    public string voiceId;
    public string extraName;
    public int showSelfName;
    public int positionType;
    public List<string> nextId;
    public int type;
    public string remark;
    public string taskId;
    public bool isFail;
    public bool isSpeak;
    /// <summary>
    /// 主要针对第二章的口白 ，口白的展示和下一条口白的展示之间的时间
    /// </summary>
    public float nextDialogTime;

    public static DialogContentInfo CreateDialogContentInfo(PelmeVio.DataClass.DialogContent dialogContent)
    {
        DialogContentInfo dialogContentInfo = new DialogContentInfo();
        dialogContentInfo.id = dialogContent.id;
        dialogContentInfo.chapterId = dialogContent.chapterId;
        dialogContentInfo.sectionId = dialogContent.sectionId;
        dialogContentInfo.groupId = dialogContent.groupId;
        dialogContentInfo.faceName = dialogContent.face_name;
        dialogContentInfo.roleId = dialogContent.roleId;
        dialogContentInfo.name = dialogContent.name;
        dialogContentInfo.content = dialogContent.content;
        dialogContentInfo.option = dialogContent.option;
        dialogContentInfo.voiceId = dialogContent.voiceId;
        dialogContentInfo.extraName = dialogContent.extraName;
        dialogContentInfo.showSelfName = dialogContent.showSelfName;
        dialogContentInfo.positionType = dialogContent.position_type;
        dialogContentInfo.taskId = dialogContent.taskId;
        // Only the value 1 sets these flags; any other number gives false.
        dialogContentInfo.isSpeak = dialogContent.isSpeak == 1;
        dialogContentInfo.isFail = dialogContent.isFail == 1;
        // nextId keeps the ';'-separated ids as strings, and an empty field gives an empty list.
        dialogContentInfo.nextId = string.IsNullOrEmpty(dialogContent.nextId) ? new List<string>() : new List<string>(dialogContent.nextId.Split(';'));
        try
        {
            if (string.IsNullOrEmpty(dialogContent.nextDialogTime))
            {
                dialogContentInfo.nextDialogTime = 0;
            }
            else 
            {
                // Times are read as milliseconds in invariant culture and stored as seconds, so
                // "1500" becomes 1.5. A parse failure is logged and leaves the field at 0.
                dialogContentInfo.nextDialogTime = float.Parse(dialogContent.nextDialogTime, System.Globalization.CultureInfo.InvariantCulture) / 1000;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
        dialogContentInfo.type = dialogContent.type;
        return dialogContentInfo;
    }
}

/// <summary>
/// 对话管理：加载对话及对话内容配置，并检查由前置任务触发的对话
/// </summary>
public class DialogManager
{
    public Dictionary<int, DialogInfo> dialogInfoDict = new Dictionary<int, DialogInfo>();
    //将只有前置任务的对话找出来。这样比较方便
    public Dictionary<int, DialogInfo> preTaskDialogInfoDict = new Dictionary<int, DialogInfo>();
    public Dictionary<int, DialogContentInfo> dialogContentInfoDict = new Dictionary<int, DialogContentInfo>();

    public void Init()
    {
        this.preTaskDialogInfoDict.Clear();
        dialogInfoDict.Clear();
        dialogContentInfoDict.Clear();
        PelmeVio.DataClass.BinaryDataManager databaseManager = PelmeVio.DataClass.BinaryDataManager.Instance;

        Dictionary<int, PelmeVio.DataClass.DialogContent> contentDict = databaseManager.GetTable<PelmeVio.Container.DialogContentContainer>().dataDic;
        for (int i = 0; i < contentDict.Values.Count; ++i) {
            DialogContentInfo contentInfo = DialogContentInfo.CreateDialogContentInfo(contentDict.Values.ElementAt(i));
            // Add throws on a duplicate content id.
            dialogContentInfoDict.Add(contentInfo.id, contentInfo);
        }

        //剥离出对话任务信息
        Dictionary<int, PelmeVio.DataClass.Dialog> dialogDict = databaseManager.GetTable<PelmeVio.Container.DialogContainer>().dataDic;
        for (int i = 0; i < dialogDict.Values.Count; ++i) {
            DialogInfo dialogInfo = DialogInfo.CreateDialogInfo(dialogDict.Values.ElementAt(i));
            dialogInfoDict.Add(dialogInfo.id, dialogInfo);
            if (dialogInfo.preTaskId > 0) {
                preTaskDialogInfoDict.Add(dialogInfo.id, dialogInfo);
            }
        }
    }

    public void ValidAllPreTaskDialog()
    {
        int count = this.preTaskDialogInfoDict.Keys.Count;
        for (int i = 0; i < count; i++)
        {
            int iKey = this.preTaskDialogInfoDict.Keys.ElementAt(i);
            DialogInfo item = this.preTaskDialogInfoDict[iKey];

            EnvironmentInfo envInfo = GameController.manager.envInfo;
            // A dialog qualifies when it is in the current section, its prerequisite task is in
            // curTaskIdList, and its id is not in finishedDialogIdList. Candidates are checked in
            // the dictionary's key order.
            if (item.sectionId == envInfo.curSection)
            {
                int preTaskId = item.preTaskId;
                if (envInfo.curTaskIdList.Contains(preTaskId) && !envInfo.finishedDialogIdList.Contains(item.id))
                {
                    QA.dialogUI.ShowDialog(item.id, null);
                    // Stopping at the first match opens one dialog per call; other qualifying
                    // dialogs wait for a later call.
                    return;
                }
            }
        }
    }
}
