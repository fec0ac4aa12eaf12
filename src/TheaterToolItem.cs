/*
 * A theater tool that can be clicked or dragged. A click is ignored while TheaterController
 * reports an animation. If the tool's type is in the controller's current tool list, the click
 * marks it selected. Otherwise it also locks the tool and runs the SetContent callback. Dragging
 * moves the tool with the pointer. On drop, it is placed in resultAreaObj if a raycast hits that
 * object, and otherwise it snaps back to its saved parent and position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using static Util;
using DG.Tweening;

public class TheaterToolItem : TheaterBaseObject
{
    public Transform dragContent;

    public TheaterToolType toolType;
    public GameObject resultAreaObj;

    private Vector3 sourcePostion;
    private Transform sourceParent;
    private bool activeDrag;

    /// <summary>
    /// On begin, beginCallback runs before startDragCallback. On a hit, successCallback runs before
    /// endDragCallback(true). On a miss or the fourth handler, failCallback runs before
    /// endDragCallback(false).
    /// </summary>
    public void ConfigDrag(NoneParamFunction startDragCallback, BoolParamFunction endDragCallback, NoneParamFunction successCallback, NoneParamFunction beginCallback = null, NoneParamFunction failCallback = null)
    {  
        QA.dragMan.ConfigDrag(this.gameObject, (item) =>
        { 
            if (!canDrag)
            {
                return;
            }
            this.sourceParent = this.transform.parent;
            this.sourcePostion = this.transform.localPosition;
            this.transform.parent = this.dragContent;

            beginCallback?.Invoke();
            startDragCallback?.Invoke();

            // activeDrag guards move, end and cancel so they only run after a begin that passed
            // the canDrag check.
            this.activeDrag = true;
        }, (item) => 
        {
            if (!canDrag || !this.activeDrag)
            {
                return;
            }

            // Unlike TheaterSpine, the tool follows the pointer without clamping.
            Vector2 pos = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
            this.transform.localPosition = pos;

        }, (item) =>
        { 
            if (!canDrag || !this.activeDrag)
            {
                return ;
            }

            canDrag = false;
            this.activeDrag = false;

            // 检测是否是放在正确的容器中
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position = Util.GetMousePosition();

            List<RaycastResult> raycastResultList = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerEventData, raycastResultList);

            bool isInRightPos = false;

            Vector3 pos = Vector3.zero;
            Transform parentTransform = null;
            // No break, so the position and parent come from the last matching hit.
            for (int i = 0; i < raycastResultList.Count; i++)
            {
                GameObject gameObject = raycastResultList[i].gameObject;

                if (gameObject == this.resultAreaObj)
                {
                    isInRightPos = true;

                    pos = gameObject.transform.position;
                    parentTransform = gameObject.transform;
                }
            }

            if (isInRightPos)
            {
                // 放在了正确的位置

                // 有可能有多个容器
                this.transform.parent = parentTransform;
                // Setting the world position after reparenting lines the tool up with the
                // container's pivot.
                this.transform.position = pos;
                
                // 成功的回调
                successCallback?.Invoke();

                endDragCallback?.Invoke(isInRightPos);

                // canDrag stays false, so a placed tool can no longer be dragged.
                canDrag = false;
                return;
            }

            // 不合群
            this.transform.parent = sourceParent;
            // Duration 0 snaps the tool back, but canDrag and the callbacks still run only in the
            // tween's OnComplete.
            this.transform.DOLocalMove(sourcePostion, 0).SetEase(Ease.Linear).OnComplete(()=>
            {
                canDrag = true;

                failCallback?.Invoke();

                endDragCallback?.Invoke(isInRightPos);
            });
        }, (item) =>
        {
            if (!canDrag || !this.activeDrag)
            {
                return;
            }

            canDrag = false;
            this.activeDrag = false;
            this.transform.parent = sourceParent;

            this.transform.DOLocalMove(sourcePostion, 0).SetEase(Ease.Linear).OnComplete(() =>
            {
                canDrag = true;

                failCallback?.Invoke();

                endDragCallback?.Invoke(false);
            });
        });
    }

    /// <summary>
    /// Both branches show handleSelect. Only the branch for a type that is not in the list clears
    /// both flags and invokes the callback stored by SetContent.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (TheaterController.instance.isAnimation)
        {
            return;
        }

        if (TheaterController.instance.curToolTypeList.Contains(this.toolType))
        {
            base.OnPointerClick(eventData);
            this.handleSelect.gameObject.SetActiveFast(true);
        } 
        else 
        {
            this.handleSelect.gameObject.SetActiveFast(true);

            this.canClick = false;
            this.canDrag = false;
            callback?.Invoke();
        }
    }
}
