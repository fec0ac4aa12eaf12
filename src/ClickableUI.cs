/*
 * Ties a scene object to an article id. At Start it sets its own visibility from the saved article
 * state; while shown, it publishes tip-label messages on hover and runs the article's click
 * operation on a left click. During a drag, hovering makes this object the drag manager's drop
 * target. A dropped tool enters through PointerUpOperation, passes SpecialJudge, is consumed if
 * not repeat-use, and then reaches ToolUpOperation; subclasses override those hooks and OwnTool.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickableUI : BasePointer
{
    public int id;
    public bool shouldHideInInit;

    [Header("某些任务完成,该物件不显示")] public int hiddenTaskId;

    private bool isShow;

    // 是否能点击
    public bool canClick = true;

    private ArticleBaseInfo baseInfo;

    /// <summary>
    /// Looked up once by id and stamped with this GameObject; an id missing from the dictionary
    /// throws KeyNotFoundException from the indexer.
    /// </summary>
    public ArticleBaseInfo BaseInfo
    {
        get
        {
            if (baseInfo == null)
            {
                baseInfo = QA.articleMan.articleBaseInfoDict[id];
                baseInfo.gameObject = gameObject;
            }

            return baseInfo;
        }
    }

    protected virtual void Start()
    {
        RefreshStatus();
    }


    /// <summary>
    /// With no section for this id, or no saved entry for that section, the active state is left as
    /// it is.
    /// </summary>
    private void RefreshStatus()
    {
        if (QA.articleMan.FindArticleSectionByBaseId(id) != null)
        {
            // 记录当前的物体
            ArticleSectionInfo sectionInfo = QA.articleMan.FindArticleSectionByBaseId(id);

            // 如果状态文件里面包含当前物体
            if (QA.articleMan.articleInfoDict.ContainsKey(sectionInfo.id))
            {
                // 根据物体的存储是否存在来设定当前组建的显示和隐藏
                isShow = QA.articleMan.articleInfoDict[sectionInfo.id].isShow == 1;

                // A saved visible object still hides when its tool is already owned, its
                // interaction has been used, or the task manager holds hiddenTaskId.
                if (isShow)
                {
                    bool a = OwnTool(BaseInfo);
                    bool b = Util.IsInteractionBeUsed(BaseInfo);
                    if (a || b)
                    {
                        gameObject.SetActiveFast(false);
                        return;
                    }
                    if (QA.taskMan.HasTaskId(hiddenTaskId))
                    {
                        gameObject.SetActiveFast(false);
                        return;
                    }

                    gameObject.SetActiveFast(true);
                }
                else
                {
                    gameObject.SetActiveFast(false);
                }
            }
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // The base click, which may begin or end a Console drag, runs even when canClick is false.
        if (!canClick) return;

        if (eventData.button == PointerEventData.InputButton.Left)
        {
            PointerClickDetailOperation();
        }
    }

    /// <summary>
    /// True only when a tool is linked to this article and that tool is in the player's data.
    /// </summary>
    protected virtual bool OwnTool(ArticleBaseInfo info)
    {
        bool own = false;

        ToolInfo curTool = QA.toolMan.FindToolByArticleBaseId(info.id);
        if (curTool != null && DataUtil.HasTool(curTool.id))
        {
            own = true;
        }

        return own;
    }

    #region 鼠标移入移出事件

    public override void OnPointerEnter(PointerEventData eventData)
    {
        // The hovered object becomes the drop target during a drag, and OnPointerExit clears it
        // again.
        if (QA.dragMan.isDragging)
        {
            Debug.LogError("OnPointerEnter : " + transform.name);
            QA.dragMan.interactClickableUI = this;
        }

        // In Console mode, an enter whose position equals the current mouse position returns early
        // without showing a tip.
        if (GameController.manager.operatingMode == OperatingMode.Console &&
            eventData.position == new Vector2(Input.mousePosition.x, Input.mousePosition.y))
        {
            return;
        }
        ShowTipLabel();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (QA.dragMan.isDragging)
        {
            Debug.LogError("OnPointerExit : " + transform.name);
            QA.dragMan.interactClickableUI = null;
        }
        HideTipLabel();
    }

    public void ShowTipLabel()
    {
        ArticleFeedbackInfo curFeedback = QA.articleMan.GetCurFeedback(BaseInfo);
        // A tip is requested only for a current feedback whose type is not NONE, while hiding is
        // always published.
        if (curFeedback != null && curFeedback.type != ArticleFeedbackType.NONE)
        {
            QA.msgHub.Publish(new ShowTipLabelMessage(id));
        }
    }

    public void HideTipLabel()
    {
        QA.msgHub.Publish(new ShowTipLabelMessage(id, false));
    }

    public void PointerUpOperation(ToolInfo toolInfo)
    {
        // Only tools listed in this article's interactionProps go on to drop handling.
        if (QA.articleMan.articleBaseInfoDict[id].interactionProps.Contains(toolInfo.id))
        {
            ToolUpJudgeOperation(toolInfo);
        }
    }

    private void ToolUpJudgeOperation(ToolInfo toolInfo)
    {
        // A subclass returns true here to take over the drop before the tool is removed.
        if (SpecialJudge(toolInfo))
        {
            return;
        }

        if (!QA.articleMan.articleBaseInfoDict[id].interactionProps.Contains(toolInfo.id))
        {
            return;
        }

        // A single-use tool is removed and recorded as used on this article before the subclass
        // reacts to it.
        if (!toolInfo.repeatUse)
        {
            DataUtil.RemoveTool(toolInfo.id);
            GameController.manager.envInfo.HandleUsed(id, toolInfo.articleBaseId, true);
        }

        ToolUpOperation(toolInfo);
    }

    public virtual bool SpecialJudge(ToolInfo toolInfo)
    {
        return false;
    }

    public virtual void ToolUpOperation(ToolInfo toolInfo)
    {
    }

    public virtual void PointerClickDetailOperation()
    {
        // The tip is hidden before the click operation runs.
        QA.msgHub.Publish(new ShowTipLabelMessage(id, false));
        Util.ClickableOperation(BaseInfo);
    }

    #endregion
}
