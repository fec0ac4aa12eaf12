/*
 * Changes scene through a door that needs a tool, for feedback of type SCENE. It proceeds when the
 * player holds toolId, or the room already records that tool's article as used, and
 * feedbackInfo.extra names a target. It then marks the use, removes the tool, plays the change
 * effect and loads the scene from the loading UI callback. Other types use the base handling.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
///2场景中，物体的点击反馈：需要材料的点击物体；示例：有学徒证才可以点击下一章节门
/// </summary>
public class ZCHDoor : ClickableObject
{
    // 道具
    public int toolId;
    
    public override void PointerClickDetailOperation()
    {
        ArticleFeedbackInfo feedbackInfo = QA.articleMan.GetCurFeedback(BaseInfo);
        if (QA.articleMan.GetCurFeedback(BaseInfo).type == ArticleFeedbackType.SCENE)
        {
            // 是否已经使用过道具
            bool used = GameController.manager.envInfo.roomObjectInfoDict.ContainsKey(id) &&
                        GameController.manager.envInfo.roomObjectInfoDict[id]
                            .usedInfoList.Contains(QA.toolMan.toolInfoDict[toolId].articleBaseId);
            // 如果有道具 且进入新的场景feedbackInfo.extra进入字段不为空 
            if ((DataUtil.HasTool(toolId) || used) && !string.IsNullOrEmpty(feedbackInfo.extra))
            {
                // The use is recorded before the tool is removed, so later clicks pass through the
                // used check.
                GameController.manager.envInfo.HandleUsed(id, QA.toolMan.toolInfoDict[toolId].articleBaseId, true);
                DataUtil.RemoveTool(toolId);
                QA.sceneLoadMan.PlayChangeSceneEffect(
                    SceneManager.GetActiveScene().name, 
                    feedbackInfo.extra,
                    true
                );
                GameController.manager.sceneLoadingUI.Show(() =>
                {
                    QA.sceneLoadMan.LoadScene(SceneManager.GetActiveScene().name, feedbackInfo.extra, BaseInfo.id, false);
                }, 1f);
                return;
            }
        }
        else
        {
            base.PointerClickDetailOperation();
        }
    }
}
