/*
 * Lets the player drag a panel vertically between two rest positions while the desk object follows
 * it smoothly. While no drag or forced move is active, Update eases the panel toward a rest
 * position each frame and flips the arrow to match. OnDrag moves the panel by the pointer's
 * vertical change, within set limits. The moveToTop and moveToDown flags place the panel directly
 * at one of the rest positions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class SwitchDesktop : BaseDrag
{
    private Vector2 dragPostion = new Vector2(0, 0);
    public List<GameObject>desktops;
    public GameObject content;
    public GameObject desk;
    public Image arrows;
    private bool isDraging = false;
    public bool isTopPos = false;
    public bool moveToTop = false;
    public bool moveToDown = false;
    void Update()
    {
        // The desk trails the panel on unscaled time, so it keeps moving even when Time.timeScale
        // is zero.
        desk.transform.localPosition = Vector2.Lerp(desk.transform.localPosition, content.transform.localPosition, 5 * Time.unscaledDeltaTime);
        if (!moveToTop&&!moveToDown)
        {
            if (!isDraging)
            {
                // The threshold is 1080-552 = 528. At or below it, the panel eases to 185
                // (1080-895), isTopPos is set and the arrow is flipped; above it, the panel eases
                // to 816 (1080-264).
                if (content.transform.localPosition.y <= 1080 - 552f)
                {
                    content.transform.localPosition = Vector2.Lerp(content.transform.localPosition, new Vector2(content.transform.localPosition.x, 1080 - 895f), 12 * Time.unscaledDeltaTime);
                    this.isTopPos = true;
                    arrows.transform.localScale = new Vector3(1, -1, 1);
                }
                else if (content.transform.localPosition.y >= 1080 - 552f)
                {
                    content.transform.localPosition = Vector2.Lerp(content.transform.localPosition, new Vector2(content.transform.localPosition.x, 1080 - 264f), 12 * Time.unscaledDeltaTime);
                    this.isTopPos = false;
                    arrows.transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }
        else
        {
            if (moveToTop)
            {
                // The position is set directly, so the distance check passes at once and both
                // flags clear in the same frame.
                content.transform.localPosition = new Vector2(content.transform.localPosition.x, 1080 - 895f);
                if (Vector2.Distance(content.transform.localPosition, new Vector2(content.transform.localPosition.x, 1080 - 895f))<20)
                {
                    this.moveToTop = false;
                    this.moveToDown = false;
                }
            }
            if (moveToDown)
            {
                content.transform.localPosition = new Vector2(content.transform.localPosition.x, 1080 - 264f);
                if (Vector2.Distance(content.transform.localPosition,new Vector2(content.transform.localPosition.x, 1080 - 264f))<20)
                {
                    this.moveToTop = false;
                    this.moveToDown = false;
                }
            }
        }
        
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        isDraging = false;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        this.moveToTop = false;
        this.moveToDown = false;
        Vector2 vector2 = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        Vector2 temp = dragPostion;
        // The first drag event gives a zero step and only records the pointer; later events add
        // the pointer's y change since the last accepted event.
        float idnex = 0;
        idnex = vector2.y - temp.y;
        if (!isDraging)   idnex = 0;
        // A step that would take the panel above 1016 or below 140 is dropped without updating
        // dragPostion. For example, y 1000 plus 20 is rejected, and that change carries into the
        // next event's step.
        if (content.transform.localPosition.y + idnex > 1016) return;
        if (content.transform.localPosition.y + idnex < 140) return;
        dragPostion = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        content.transform.localPosition = new Vector2(content.transform.localPosition.x, content.transform.localPosition.y + idnex);
        isDraging = true;
    }
}
