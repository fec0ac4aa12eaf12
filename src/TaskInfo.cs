/*
 * Converts a Task data model into TaskInfo, copying its scalar fields and splitting its
 * semicolon-separated strings into lists.
 */
using System;
using System.Collections.Generic;
using PelmeVio.DataClass;
public class TaskInfo
{
    public int id;
    public int chapterId;
    public int sectionId;
    public string title;
    public string desc;
    public List<int> conditions;
    public List<int> tagTaskConditions;
    public int type;
    public int isShow;
    public int finished_text_type;
    /// <summary>
    /// Kept as strings, and empty pieces are kept: "a;;b" becomes "a", "", "b".
    /// </summary>
    public List<string> finished_text_ids;

    public static TaskInfo CreateTaskInfo(PelmeVio.DataClass.Task model)
    {
        TaskInfo tempInfo=new TaskInfo();
        tempInfo.id = model.id;
        tempInfo.chapterId = model.chapterId;
        tempInfo.sectionId = model.sectionId;
        tempInfo.title = model.title;
        tempInfo.desc = model.desc;
        tempInfo.type = model.type;
        tempInfo.isShow = model.isShow;
        tempInfo.finished_text_type=model.finished_text_type;
        tempInfo.conditions = new List<int>();
        tempInfo.tagTaskConditions = new List<int>();
        //解析完成文本依赖的任务，注意空串的情况
        tempInfo.finished_text_ids = string.IsNullOrEmpty(model.finished_text_ids) ? new List<string>() : new List<string>(model.finished_text_ids.Split(';'));
        // Unlike finished_text_ids, this field has no null check, so a null value makes Split
        // throw.
        string[] conditionsStr = model.conditions.Split(';');
        string[] tagTaskConditionsStr = model.tagTaskConditions.Split(';');
        for (int i = 0; i < conditionsStr.Length; i++)
        {
            string tempContionsStr = conditionsStr[i];
            // Empty pieces are skipped: "3;;5;" gives 3 and 5.
            if (!string.IsNullOrEmpty(tempContionsStr))
            {
                // A non-numeric piece such as "a" makes int.Parse throw a FormatException.
                tempInfo.conditions.Add(int.Parse(tempContionsStr));
            }
        }
        for (int i = 0; i < tagTaskConditionsStr.Length; i++)
        {
            string tempTagTaskSstr = tagTaskConditionsStr[i];
            if (!string.IsNullOrEmpty(tempTagTaskSstr))
            {
                tempInfo.conditions.Add(int.Parse(tempTagTaskSstr));
            }
        }
        return tempInfo;
    }
}
