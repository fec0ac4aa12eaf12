/*
 * Fills the schedule rows from the current section's task list each time it is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TinyMessenger;

public class ScheduleItem : MonoBehaviour 
{
    private TinyMessageSubscriptionToken token;

    public List<ScheduleText> scheduleTexts;

    private void OnEnable()
    {
        RefreshData();
    }

    private void RefreshData()
    {
        var taskInfoList = QA.taskMan.GetCurSectionTaskInfoList();
        for (int i = 0; i < scheduleTexts.Count; i++)
        {
            var scheduleText = scheduleTexts[i];
            // Rows beyond the list are hidden: with five rows and three tasks, rows 0 to 2 show
            // tasks 0 to 2 and rows 3 and 4 are hidden.
            if (i < taskInfoList.Count)
            {
                scheduleText.gameObject.SetActive(true);
                var taskInfo = taskInfoList[i];
                scheduleText.Refresh(taskInfo);
            }
            else
            {
                scheduleText.gameObject.SetActive(false);
            }
        }
    }

    private void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    }
}
