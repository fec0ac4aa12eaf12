/*
 * Builds lookup tables from the binary task table and manages the player's progress list,
 * envInfo.curTaskIdList, in which order matters. AddTaskId appends a task, publishes it, adds any
 * conditional tasks whose conditions are now all present, and autosaves for tasks tied to archive
 * points. RemoveTaskFromId cuts the list back to a given task, which relies on entries staying in
 * the order they were added. Init reads archivePointManager, so the archive points must be loaded
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PelmeVio;
using PelmeVio.Container;
using PelmeVio.DataClass;

public class TaskManager
{
    //所有任务
    public Dictionary<int, TaskInfo> taskInfoDict = new Dictionary<int, TaskInfo>();
    //所有有完成条件的任务
    public Dictionary<int, TaskInfo> hasConditionTaskInfoDict = new Dictionary<int, TaskInfo>();
    //所有有tag完成条件的任务
    public Dictionary<int, TaskInfo> hasTagConditionTaskInfoDict = new Dictionary<int, TaskInfo>();
     //key为sectionID的所有任务
    public Dictionary<int, Dictionary<int, TaskInfo>> sectionTaskInfoDict = new Dictionary<int, Dictionary<int, TaskInfo>>();

    //缓存key为sectionID的主线任务
    public Dictionary<int,List<TaskInfo>> sectionMainTaskInfoDict=new Dictionary<int, List<TaskInfo>>();

    //缓存有进档可能的任务！不然太多存档点字典了
    public List<int> autoSaveTaskList = new List<int>();
    
    //从Excel表中初始化任务
    public void Init()
    {
        taskInfoDict.Clear();
        hasConditionTaskInfoDict.Clear();
        hasTagConditionTaskInfoDict.Clear();
        sectionTaskInfoDict.Clear();
        sectionMainTaskInfoDict.Clear();
        
        var dictTask = BinaryDataManager.Instance.GetTable<TaskContainer>().dataDic;
        for (int i = 0; i < dictTask.Values.Count; i++)
        {
            // Each table row becomes one TaskInfo; Dictionary.Add throws on a repeated id, so ids
            // must be unique across the table.
            TaskInfo taskInfo = TaskInfo.CreateTaskInfo(dictTask.Values.ElementAt(i));

            taskInfoDict.Add(taskInfo.id, taskInfo);
            
            if (sectionTaskInfoDict.ContainsKey(taskInfo.sectionId))
            {
                sectionTaskInfoDict[taskInfo.sectionId].Add(taskInfo.id,taskInfo);
            }
            else
            {
                // This local shares the field's name, which is why the field is reached through
                // this. below.
                Dictionary<int, TaskInfo> sectionTaskInfoDict = new Dictionary<int, TaskInfo>();
                sectionTaskInfoDict.Add(taskInfo.id,taskInfo);
                this.sectionTaskInfoDict.Add(taskInfo.sectionId,sectionTaskInfoDict);
            }

            if (taskInfo.type == TaskType.Main)
            {
                if (sectionMainTaskInfoDict.ContainsKey(taskInfo.sectionId))
                {
                    sectionMainTaskInfoDict[taskInfo.sectionId].Add(taskInfo);
                }
                else
                {
                    List<TaskInfo> taskInfoList = new List<TaskInfo>();
                    taskInfoList.Add(taskInfo);
                    sectionMainTaskInfoDict.Add(taskInfo.sectionId,taskInfoList);
                }
            }
            
            // Only tasks with at least one condition are scanned by AddTaskId.
            if (taskInfo.conditions.Count > 0)
            {
                hasConditionTaskInfoDict.Add(taskInfo.id,taskInfo);
            }
            if (taskInfo.tagTaskConditions.Count > 0)
            {
                hasTagConditionTaskInfoDict.Add(taskInfo.id,taskInfo);
            }
        }

        foreach (var temp in GameController.manager.archivePointManager.archivePointInfoDict)
        {
            ArchivePointInfo archivePointInfo = temp.Value;
            // Archive points whose taskId is 0 or less are left out.
            if (archivePointInfo.taskId > 0)
            {
                autoSaveTaskList.Add(archivePointInfo.taskId);
            }
        }
    }

    /// <summary>
    /// Main tasks of the current section in table order; the indexer throws KeyNotFoundException
    /// when the section has no main task.
    /// </summary>
    public List<TaskInfo> GetCurSectionTaskInfoList()
    {
        var sectionId = GameController.manager.envInfo.curSection;
        return sectionMainTaskInfoDict[sectionId];
    }


    /// <summary>
    /// Removes only the first occurrence of id; an unknown id is ignored.
    /// </summary>
    public void RemoveTask(int id)
    {
        List<int> curTaskIdList = GameController.manager.envInfo.curTaskIdList;
        if (!curTaskIdList.Contains(id))
        {
            return;
        }

        curTaskIdList.Remove(id);
    }

    /// <summary>
    /// Finds the last occurrence of id and drops everything after it, and also the task itself when
    /// includeCurrent is true. With [5, 7, 9, 11] and id 7, false leaves [5, 7] and true leaves
    /// [5]. An absent id, or a task that is already last with includeCurrent false, leaves the list
    /// unchanged.
    /// </summary>
    public void RemoveTaskFromId(int id,bool includeCurrent=false)
    {
        List<int> curTaskIdList = GameController.manager.envInfo.curTaskIdList;
        if (!curTaskIdList.Contains(id))
        {
            return;
        }

        for (int i=curTaskIdList.Count-1;i>=0;i--)
        {
            if (curTaskIdList[i] == id)
            {
                if (includeCurrent)
                {
                    curTaskIdList.RemoveRange(i,curTaskIdList.Count-i);
                    return;
                }
                if (i + 1 < curTaskIdList.Count)
                {
                    curTaskIdList.RemoveRange(i+1,curTaskIdList.Count-i-1);
                    return;
                }
                return;
            }
        }
    }

    //是否有任务ID
    public bool HasTaskId(int id)
    {
        // Ids of 0 or less never count as present.
        if (id <= 0)
        {
            return false;
        }
        return GameController.manager.envInfo.curTaskIdList.Contains(id);
    }
    
    //动态增加任务
    public void AddTaskId(int id)
    {
        List<int> curTaskIdList = GameController.manager.envInfo.curTaskIdList;
        Debug.Log("willAddTaskId:"+id);
        // 0 and ids already present are ignored; negative ids are not filtered.
        if (id == 0 || curTaskIdList.Contains(id))
        {
            return;
        }
        Debug.Log("AddTaskIdSuccess:"+id);
        curTaskIdList.Add(id);
        AddTaskExtra(id);
        //先检测多条件任务是否有满足条件的
        for (int i = 0; i < hasConditionTaskInfoDict.Values.Count; i++)
        {
            TaskInfo taskInfo = hasConditionTaskInfoDict.Values.ElementAt(i);
            var conditions = taskInfo.conditions;
            // A task with no conditions never qualifies; otherwise every condition id must be in
            // the list. If task 50 needs [10, 20] and 10 is present, AddTaskId(20) adds 20 and
            // then 50.
            bool isTrue = conditions.Count > 0;
            for (int j = 0; j < conditions.Count; j++)
            {
                int conditionId = conditions[j];
                if (!curTaskIdList.Contains(conditionId))
                {
                    isTrue = false;
                }
            }

            if (isTrue)
            {
                //避免重复添加任务
                if (!curTaskIdList.Contains(taskInfo.id))
                {
                    curTaskIdList.Add(taskInfo.id);
                    AddTaskExtra(taskInfo.id);
                }
            }
        }
        // The same loop body runs over the tag-condition tasks.
        for (int i = 0; i < hasTagConditionTaskInfoDict.Values.Count; i++)
        {
            TaskInfo taskInfo = hasTagConditionTaskInfoDict.Values.ElementAt(i);
            var conditions = taskInfo.conditions;
            bool isTrue = conditions.Count > 0;
            for (int j = 0; j < conditions.Count; j++)
            {
                int conditionId = conditions[j];
                if (!curTaskIdList.Contains(conditionId))
                {
                    isTrue = false;
                }
            }

            if (isTrue)
            {
                //避免重复添加任务
                if (!curTaskIdList.Contains(taskInfo.id))
                {
                    curTaskIdList.Add(taskInfo.id);
                    AddTaskExtra(taskInfo.id);
                }
            }
        }

        // Only the id passed in can trigger the autosave; tasks added by the condition loops do
        // not.
        if (autoSaveTaskList.Contains(id))
        {
            GameController.manager.SaveGame("autoSave");
        }
    }

    /// <summary>
    /// Every added id, whether direct or conditional, is published as a FinishTaskMessage.
    /// </summary>
    private void AddTaskExtra(int taskId)
    {
        QA.msgHub.Publish(new FinishTaskMessage(taskId));
    }
}
