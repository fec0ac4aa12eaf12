/*
 * Shows a task's localized title, plus lineImage only when taskMan already holds that task's id.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScheduleText : MonoBehaviour
{
    public Text contentText;
    public Image lineImage;

    private TaskInfo taskInfo;

    public void Refresh(TaskInfo taskInfo)
    {
        this.taskInfo = taskInfo;
        this.contentText.text = I18NManager.instance.GetText(taskInfo.title);
        this.lineImage.gameObject.SetActive(QA.taskMan.HasTaskId(this.taskInfo.id));
    }
}
