/*
 * Marks an interactive map building that registers itself as QA.dragMan's current target while the
 * pointer hovers over it, so an ongoing drag can be finished by clicking here. It also resets,
 * opens its door, and rings its bell; the ring is an endless shake loop tagged "RingBell", which
 * ResetSelf stops by that id.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//地图交互节点,可交互的建筑(图形1)
public class FloorMapCircle : BasePointer
{
    public int index;
    public Image bellImage;
    public Image bellEmotionImage;//响铃效果
    public GameObject doorObj;
    public Transform roleTarget;//角色终点位置
    public FloorMapRole teacher;//这是第一个老师
    public FloorMapRole teacher2;//这是第二个老师
    public List<Sprite> bellSpriteList;
    [HideInInspector] public FloorMapRole floorMapRole;         //交互后角色

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        QA.dragMan.floorMapCircle = this;
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        QA.dragMan.floorMapCircle = null;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        // A click only has an effect mid-drag: it plays a sound and ends the current drag item's
        // drag with this click's event.
        if (QA.dragMan.isDragging)
        {
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/ckti");
            QA.dragMan.curDragItem.OnEndDrag(eventData);
        }
    }

    public void ResetSelf()
    {
        if (doorObj != null)
        {
            doorObj.SetActiveFast(false);
        }

        if (bellImage != null && bellSpriteList.Count > 0 && bellEmotionImage != null)
        {
            bellImage.sprite = bellSpriteList[0];
            bellEmotionImage.gameObject.SetActiveFast(false);
            // Killing by id stops every tween tagged "RingBell", including those on other circles,
            // not just this one.
            DOTween.Kill("RingBell");
        }
    }

    public void OpenDoor()
    {
        if (doorObj == null) return;
        doorObj.SetActiveFast(true);
    }

    public void RingBell() {
        if (bellImage == null || bellEmotionImage == null || bellSpriteList.Count <= 0) return;
        bellImage.gameObject.SetActiveFast(true);
        bellEmotionImage.gameObject.SetActiveFast(true);
        // Switches to the second sprite in the list, while ResetSelf restores the first.
        bellImage.sprite = bellSpriteList[1];

        //效果
        Tween tween1 = bellEmotionImage.transform.DORotate(new Vector3(0, 0, 3f), 0.05f);
        Tween tween2 = bellEmotionImage.transform.DORotate(new Vector3(0, 0, 0f), 0.05f);
        Tween tween3 = bellEmotionImage.transform.DORotate(new Vector3(0, 0, -3f), 0.05f);
        Tween tween4 = bellEmotionImage.transform.DORotate(new Vector3(0, 0, 0f), 0.05f);

        Sequence bellSequence = DOTween.Sequence();
        bellSequence.Append(tween1);
        bellSequence.Append(tween2);
        bellSequence.Append(tween3);
        bellSequence.Append(tween4);
        // A loop count of -1 repeats forever, until ResetSelf kills it by this id.
        bellSequence.SetLoops(-1).SetId("RingBell");
    }
}
