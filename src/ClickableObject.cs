/*
 * Base behaviour for scene objects the player can click or use a tool on. BaseInfo fetches the
 * article record by id on first access and links it to this GameObject. Clicks run the shared
 * clickable operation and may publish a click-count message and add a task. Tool drops go through
 * SpecialJudge, consume the tool, then call PointerUpDetailOperation for subclasses to override.
 */
using UnityEngine;

public class ClickableObject : MonoBehaviour
{
    public int id;

    public bool canInteractByTool;
    public bool canDrag;
    public ClickableRange clickableRange;

    public ArticleBaseInfo baseInfo;

    public ArticleBaseInfo BaseInfo
    {
        get
        {
            if (baseInfo == null)
            {
                // On first access the shared record gets this GameObject assigned, and it is
                // cached after that.
                baseInfo = QA.articleMan.articleBaseInfoDict[id];
                baseInfo.gameObject = gameObject;
            }
            return baseInfo;
        }
    }

    public GameObject clickPosGo;

    public virtual bool SpecialJudge(ToolInfo toolInfo)
    {
        return false;
    }

    public virtual void PointerUpDetailJudgeOperation(ToolInfo toolInfo, GameObject dragObject)
    {
        // A subclass returning true handles the tool itself and skips the default consumption.
        if (SpecialJudge(toolInfo))
        {
            return;
        }

        print(toolInfo.name + " 与物体发生了交互");

        // Reusable tools stop here and never reach PointerUpDetailOperation.
        if (!toolInfo.repeatUse)
        {
            // A single-use tool is removed from the inventory if it is held there. Otherwise the
            // dragged object is hidden instead.
            if (DataUtil.HasTool(toolInfo.id))
            {
                DataUtil.RemoveTool(toolInfo.id);
            }
            else
            {
                dragObject.SetActiveFast(false);
            }
            PointerUpDetailOperation(toolInfo);
        }
    }

    public virtual void PointerUpDetailOperation(ToolInfo toolInfo)
    {
    }

    public virtual void PointerClickDetailOperation()
    {
        if (BaseInfo != null)
        {
            Util.ClickableOperation(BaseInfo);

            // The click is counted by message only in section 200004, and only for non-prefab
            // feedback.
            if (QA.articleMan.GetCurFeedback(BaseInfo).type != ArticleFeedbackType.PREFAB &&
                GameController.manager.envInfo.curSection == 200004)
            {
                QA.msgHub.Publish(new NumberOfClickMessage(QA.articleMan.GetCurFeedback(BaseInfo).id));
            }

            // A taskId of 0 means the feedback adds no task.
            if (QA.articleMan.GetCurFeedback(id).taskId != 0)
            {
                QA.taskMan.AddTaskId(QA.articleMan.GetCurFeedback(id).taskId);
            }
        }
    }
}
