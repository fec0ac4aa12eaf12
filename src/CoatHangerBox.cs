/*
 * Gives out three tools with a flying-icon animation on the first click, unless the section is
 * 200006, where the base click handling runs instead. For each tool id, a pooled icon starts at
 * the box's screen position and rises 50 units. It then flies to the player's center, where the
 * tool is added and the icon goes back to the pool. The feedback's task is added when the last
 * icon arrives.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/*
    存放衣架的盒子物体
*/
public class CoatHangerBox : ClickableObject
{
    // 衣架id列表
    private List<int> toolIdList;
    /// <summary>
    /// Cleared before any delay starts, so clicks during the animation, and all later clicks, start
    /// no new flights.
    /// </summary>
    private bool isFirst;
    /// <summary>
    /// Shared by all delayed callbacks; each one overwrites it right before using it.
    /// </summary>
    private Vector3 startPos;
    
    public CoatHangerBox()
    {
        toolIdList= new List<int>{1200012, 1200020, 1200021};
        isFirst = true;
    }
    
    public override void PointerClickDetailOperation()
    {
        if (GameController.manager.envInfo.curSection == 200006)
        {
            base.PointerClickDetailOperation();
            return;
        }
        // 点击盒子物品飞行
        if (isFirst)
        {
            isFirst = false;
            // Read once at click time and captured, so the task added at the end comes from this
            // feedback.
            ArticleFeedbackInfo feedbackInfo = QA.articleMan.GetCurFeedback(BaseInfo);
            for (int i = 0; i < toolIdList.Count; i++)
            {
                // 中间变量
                var index = i;
                // Icon i starts after i*0.2 s; index is a per-iteration copy so each closure keeps
                // its own value.
                Util.DelayExecuteWithSecond(index * 0.2f, () =>
                {
                    // 初始化位置 盒子的完整位置
                    startPos = Util.GetScreenPosition(gameObject);
                    // 生成图片
                    GameObject moveImageGo = ObjectPool.instance.GetItem("MoveImage");
                    // 建立父节点下，生成对应图片
                    moveImageGo.transform.SetParent(GameUI.instance.transform, false);
                    ToolIconMoving changeMoveImage = moveImageGo.GetComponent<ToolIconMoving>();
                    // 改变成对应的ID
                    changeMoveImage.ChangeMovingImage(toolIdList[index]);
                    // 设置其位置
                    changeMoveImage.transform.localPosition = startPos;
                    // 位置Y增加50
                    changeMoveImage.transform.DOLocalMove(changeMoveImage.transform.localPosition + new Vector3(0f, 50f, 0f), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        // The extra i*0.3 s wait gives arrival times of 0.9, 1.4 and 1.9 s, so the
                        // last index always lands last.
                        Util.DelayExecuteWithSecond(index * 0.3f, () =>
                        {
                            // 移动到玩家位置
                            changeMoveImage.transform.DOLocalMove(Util.GetScreenPosition(PlayerControl.instance.center), 0.4f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                DataUtil.AddTool(toolIdList[index]);
                                ObjectPool.instance.ReturnToPool(moveImageGo, "MoveImage");
                                // 最后一个衣架到达后执行任务
                                if (index == toolIdList.Count - 1)
                                {
                                    // Only index 2 reaches this, and by the timing above all three
                                    // tools are already added.
                                    QA.taskMan.AddTaskId(feedbackInfo.taskId);
                                }
                            });
                        });
                    });
                });
            }
        }
    }
}
