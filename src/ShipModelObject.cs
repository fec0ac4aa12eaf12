/*
 * When a FinishTaskMessage with id 300198 arrives, the tool 1200049 is granted and a pooled icon
 * is animated from this object's screen position, first upward and then to the player's center.
 * While the icon moves, dragging is flagged and Escape is disabled. Both are restored, and the
 * icon is returned to the pool, when the final tween completes.
 */
using DG.Tweening;
using TinyMessenger;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShipModelObject : ClickableObject
{
    private TinyMessageSubscriptionToken token;
    private Vector3 startPos;
    private void Start()
    {
        token = QA.msgHub.Subscribe<FinishTaskMessage>((m) =>
        {
            if (m.id == 300198)
            {
                QA.dragMan.isDragging = true;
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
                DataUtil.AddTool(1200049);
                var start = Util.GetScreenPosition(this.transform.gameObject);
                startPos = start;
                GameObject moveImageGo = ObjectPool.instance.GetItem("MoveImage");
                moveImageGo.transform.SetParent(GameUI.instance.transform, false);
                ToolIconMoving changeMoveImage = moveImageGo.GetComponent<ToolIconMoving>();
                changeMoveImage.ChangeMovingImage(1200049);
                changeMoveImage.transform.localPosition = start;
                // The icon rises 30 units over 0.5s, then rests until the 2s delay below ends.
                DOTween.To(() => changeMoveImage.transform.localPosition, x => changeMoveImage.transform.localPosition = x, changeMoveImage.transform.localPosition + new Vector3(0, 30, 0), 0.5f).SetEase(Ease.Linear);

                Util.DelayExecuteWithSecond(2f, () =>
                 {
                     // The target is read when the delayed callback runs, so the icon flies to the
                     // player's position at that moment.
                     DOTween.To(() => changeMoveImage.transform.localPosition, x => changeMoveImage.transform.localPosition = x, Util.GetScreenPosition(PlayerControl.instance.center), 0.4f).SetEase(Ease.Linear).OnComplete(() =>
                     {
                         GameController.manager.disablePlayerMove = false;
                         QA.dragMan.isDragging = false;
                         ObjectPool.instance.ReturnToPool(moveImageGo, "MoveImage");
                         GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, true);
                     });
                 });
            }
        });
    }
    private void OnDestroy()
    {
        // This releases the subscription made in Start, so the hub stops invoking the handler
        // after this object is destroyed.
        QA.msgHub.Unsubscribe(token);
    }
}
