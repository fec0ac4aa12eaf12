/*
 * One draggable wheel of a combination lock. The GameObjects in item form a loop: dragging moves
 * content, and each half-item past the baseline rotates the list so the item leaving one end is
 * placed beyond the other end. When not dragging, Update eases content toward baseline + initPosY.
 * Once within one unit it sets number to the name of the item at initItemIndex and fires the
 * callback. MoveUp and MoveDown step by one item without a drag.
 */
using InControl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PasswordLockRoulette : BaseDrag
{
    /// <summary>
    /// Pointer position from the previous OnDrag call, used to measure movement per call.
    /// </summary>
    private Vector2 dragPostion = new Vector2(0f, 0f);

    public List<GameObject> item;
    private bool isFirstPlayingEffect = true;
    public Transform content;
    public int initItemIndex;
    /// <summary>
    /// Spacing between items in content's local units, and the step size for baseline.
    /// </summary>
    public float itemHight = 100;
    /// <summary>
    /// Minimum leftover offset for OnEndDrag to snap one more step.
    /// </summary>
    public float adsorptionArea;
    /// <summary>
    /// Multiplied by unscaled delta time to form the Lerp factor, so larger values settle faster.
    /// </summary>
    public float lerpTime;
    private float initPosY;
    private float newPosY;
    /// <summary>
    /// Offset of the current resting slot from initPosY. It changes by exactly itemHight per step.
    /// </summary>
    private float baseline;
    private GameObject initObj;
    private bool isDraging;
    [HideInInspector] public string number;
    private bool isOpen;

    private Util.NoneParamFunction callback;

    private void Start()
    {
        // Raises content by initItemIndex items. For example, index 2 with itemHight 100 raises it
        // by 200.
        content.transform.localPosition = new Vector2(content.transform.localPosition.x, content.transform.localPosition.y + initItemIndex * itemHight);
        initPosY = content.transform.localPosition.y;
        baseline = 0f;
        // The GameObject name of the selected item is the value this wheel contributes to the
        // code.
        initObj = item[initItemIndex];
        number = initObj.name;
    }

    private void Update()
    {
        if (!isDraging)
        {
            content.transform.localPosition = Vector2.Lerp(content.transform.localPosition, new Vector2(content.transform.localPosition.x, baseline + initPosY), lerpTime * Time.unscaledDeltaTime);

            // While content rests within 1 unit of the target, this fires every frame, not just
            // once.
            if (Vector2.Distance(content.transform.localPosition, new Vector2(content.transform.localPosition.x, baseline + initPosY)) < 1f)
            {
                number = initObj.name;
                callback?.Invoke();
            }
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        isDraging = false;

        // On release, a leftover offset beyond adsorptionArea snaps one more step in its
        // direction. Otherwise content eases back to the current baseline. With itemHight 100 and
        // adsorptionArea 20, an offset of 30 steps up and 15 eases back.
        if (Mathf.Abs(newPosY - baseline) > adsorptionArea)
        {
            if (newPosY - baseline > 0)
            {
                baseline += itemHight;
                ListCycle(item, true);
            }
            else if (newPosY - baseline < 0)
            {
                baseline -= itemHight;
                ListCycle(item, false);
            }
        }

        // Re-read the selected item because ListCycle may have rotated the list.
        initObj = item[initItemIndex];

        // The rotation sound plays only on this wheel's first drag release.
        if (isFirstPlayingEffect)
        {
            isFirstPlayingEffect = false;
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/Mechanical rotation feedback");
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (isOpen)
        {
            return;
        }

        var nowPosition = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        var deltaPosition = dragPostion;
        float deltaPosY = 0;

        // Pointer jumps over 10 units move content by only ±10 per call. The first call of a drag
        // moves nothing, because dragPostion still holds an older position.
        if (Vector2.Distance(nowPosition, deltaPosition) > 10f)
        {
            deltaPosY = nowPosition.y - deltaPosition.y > 0 ? +10 : -10;

            if (!isDraging)
            {
                deltaPosY = 0f;
            }
        }
        else
        {
            deltaPosY = nowPosition.y - deltaPosition.y;
        }

        // Stored after the move as the next call's reference point.
        dragPostion = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        content.transform.localPosition = new Vector2(content.transform.localPosition.x, content.transform.localPosition.y + deltaPosY);

        isDraging = true;

        newPosY = content.transform.localPosition.y - initPosY;

        // itemHight - itemHight / 2 is half an item. With 100, an offset past 50 steps the
        // baseline and rotates the list.
        if (newPosY - baseline > itemHight - itemHight / 2f)
        {
            baseline += itemHight;
            ListCycle(item, true);
        }

        if (newPosY - baseline < -(itemHight - itemHight / 2f))
        {
            baseline -= itemHight;
            ListCycle(item, false);
        }

        initObj = item[initItemIndex];
    }

    /// <summary>
    /// Rotates the list by one and moves the item leaving one end just beyond the other end.
    /// Forward with the last item at y -300 and itemHight 100 places the old first item at -400 and
    /// appends it.
    /// </summary>
    private void ListCycle(List<GameObject> objList, bool isForward)
    {
        GameObject temp;

        if (isForward == true)
        {
            temp = null;
            temp = objList[0];

            (temp.gameObject.GetComponent<RectTransform>()).localPosition = (new Vector2((objList[objList.Count - 1].gameObject.GetComponent<RectTransform>()).localPosition.x, (objList[objList.Count - 1].gameObject.GetComponent<RectTransform>()).localPosition.y - itemHight));
            objList.RemoveAt(0);
            objList.Add(temp);
        }
        else
        {
            GameObject temp_1;

            temp_1 = null;
            temp_1 = objList[objList.Count - 1];

            (temp_1.gameObject.GetComponent<RectTransform>()).localPosition = (new Vector2((objList[0].gameObject.GetComponent<RectTransform>()).localPosition.x, (objList[0].gameObject.GetComponent<RectTransform>()).localPosition.y + itemHight));
            objList.RemoveAt(objList.Count - 1);
            objList.Insert(0, temp_1);
        }
    }

    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }

    //密码前端调用函数
    public void MoveUp()
    {
        baseline += itemHight;
        ListCycle(item, true);
        initObj = item[initItemIndex];
    }

    public void MoveDown()
    {
        baseline -= itemHight;
        ListCycle(item, false);
        initObj = item[initItemIndex];
    }
}
