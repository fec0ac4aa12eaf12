/*
 * Lets the player drag a Spine puppet inside a clamped rectangle and drop it on resultAreaRT. It
 * also slides the puppet up or down to show or hide it. ConfigDrag passes four delegates to
 * QA.dragMan.ConfigDrag: begin, move and drop, plus a fourth that returns the puppet without a hit
 * test. Each delegate is gated by canDrag. isSuccess is shared between the drop handler and
 * SetState. Once a drop succeeds, SetState does nothing and canDrag stays false.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Spine.Unity;
using Cysharp.Threading.Tasks;

public class TheaterSpine : TheaterMoveObject
{
    public SkeletonGraphic graphic;

    public RectTransform resultAreaRT;
    public float bottomMinY;
    public float topMaxY;
    public float leftMinX;
    public float rightMaxX;

    public Transform dragContent;

    private bool isSuccess;
    private CancellationTokenSource cts = new CancellationTokenSource();

    private Transform sourceParent;
    private Vector3 sourcePostion;

    private Util.NoneParamFunction showCallback;
    private Util.NoneParamFunction hideCallback;

    public void ConfigShowAndHide(Util.NoneParamFunction showCallback, Util.NoneParamFunction hideCallback)
    {
        this.showCallback = showCallback;
        this.hideCallback = hideCallback;
    }

    public void ConfigDrag(string dragAnimationKey, string idleAnimationKey, Util.NoneParamFunction successCallback, Util.NoneParamFunction startDragCallback, Util.BoolParamFunction endDragCallback)
    {
        QA.dragMan.ConfigDrag(gameObject, (item) =>
        { 
            if (!canDrag)
            {
                return;
            }

            this.sourceParent = this.transform.parent;
            this.sourcePostion = this.transform.localPosition;
            this.transform.parent = this.dragContent;
            
            this.graphic.AnimationState.SetAnimation(0, dragAnimationKey, false);

            startDragCallback?.Invoke();
            
        }, (item) => 
        {
            if (!canDrag)
            {
                return;
            }

            SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/405/Drag the puppet", false, 1, 0.0f);

            // Clamps the pointer UI position into the box set by the four bounds, for example
            // (900, -50) with rightMaxX 800 and bottomMinY 0 becomes (800, 0).
            Vector2 pos = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);

            pos.y = Mathf.Min(pos.y, this.topMaxY);
            pos.y = Mathf.Max(pos.y, this.bottomMinY);

            pos.x = Mathf.Min(pos.x, this.rightMaxX);
            pos.x = Mathf.Max(pos.x, this.leftMinX);

            this.transform.localPosition = pos;

        }, (item) =>
        { 
            if (!canDrag)
            {
                return;
            }

            // Clearing canDrag makes every handler ignore input until the return tween below sets
            // it again. On success it stays false, so the puppet is locked in place.
            canDrag = false;

            // 检测是否是放在正确的容器中
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position = Util.GetMousePosition();

            List<RaycastResult> raycastResultList = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerEventData, raycastResultList);

            this.isSuccess = false;

            // The drop counts only if some raycast hit is exactly resultAreaRT's own GameObject,
            // not one of its children.
            for (int i = 0; i < raycastResultList.Count; i++)
            {
                if (raycastResultList[i].gameObject == this.resultAreaRT.gameObject)
                {
                    this.isSuccess = true;
                    break;
                }
            }

            if (this.isSuccess)
            {
                // 放在了正确的位置
                successCallback?.Invoke();

                endDragCallback?.Invoke(isSuccess);

                return;
            }

            // 不合群
            this.transform.parent = sourceParent;
            // canDrag is restored and endDragCallback(false) is sent only after the 0.1 s return
            // tween completes.
            RT.DOLocalMove(sourcePostion, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                canDrag = true;

                endDragCallback?.Invoke(isSuccess);
            });
            this.graphic.AnimationState.SetAnimation(0, idleAnimationKey, false);
            
            
        }, (item) =>
        {
            if (!canDrag)
            {
                return;
            }

            this.isSuccess = false;
            canDrag = false;
            this.transform.parent = sourceParent;

            RT.DOLocalMove(sourcePostion, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                canDrag = true;

                endDragCallback?.Invoke(isSuccess);
            });

            graphic.AnimationState.SetAnimation(0, idleAnimationKey, false);
            
        });
    }

    /// <summary>
    /// Returns early after a successful drop, so a placed puppet is never slid away.
    /// </summary>
    public async UniTask SetState (bool isShow) 
    {
        if (this.isSuccess)
        {
            return;
        }

        if (isShow)
        {
            // Showing slides to showPosY over 0.4 s, then does one 10-unit jump in place over 0.4
            // s, and showCallback runs when the jump ends. Each tween is killed if cts is
            // cancelled.
            await RT.DOAnchorPos(new Vector2(RT.anchoredPosition.x, this.showPosY), 0.4f).SetEase(Ease.Linear).ToUniTask(TweenCancelBehaviour.Kill, cts.Token);
            await RT.DOJumpAnchorPos(RT.anchoredPosition, 10, 1, 0.4f).OnComplete(() =>
            {
                showCallback?.Invoke();
            }).ToUniTask(TweenCancelBehaviour.Kill, cts.Token);
        } 
        else 
        {
            await RT.DOAnchorPos(new Vector2(RT.anchoredPosition.x, this.hidePosY), 0.4f).SetEase(Ease.Linear).OnComplete(() =>
            {
                hideCallback?.Invoke();
            }).ToUniTask(TweenCancelBehaviour.Kill, cts.Token);
        }
        // Runs only after the slide ends, so dragging is allowed only once the puppet is fully
        // shown and is disabled after hiding.
        this.canDrag = isShow;
    }
}
