/*
 * A click area for one end of the SwitchDesktop on goParent, with isTop saying which end it leads
 * to. Update makes the Image a raycast target only while the desktop is at the other end, and a
 * click then sets that end's move flag and clears the opposite one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DeskClickEnable : BasePointer
{
    public bool isTop;
    public GameObject goParent;

    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // This repeats Update's rule, so a click that arrives while the area is not a raycast
        // target changes nothing.
        if (transform.GetComponent<Image>().raycastTarget)
        {
            if (isTop)
            {
                goParent.GetComponent<SwitchDesktop>().moveToTop = true;
                goParent.GetComponent<SwitchDesktop>().moveToDown = false;
            }
            else
            {
                goParent.GetComponent<SwitchDesktop>().moveToTop = false;
                goParent.GetComponent<SwitchDesktop>().moveToDown = true;
            }
        }
    }

    private void Update()
    {
        if (goParent.GetComponent<SwitchDesktop>().isTopPos)
        {
            if (isTop)
            {
                transform.GetComponent<Image>().raycastTarget = false;
            }
            else
            {
                transform.GetComponent<Image>().raycastTarget = true;
            }
        }
        else
        {
            if (isTop)
            {
                transform.GetComponent<Image>().raycastTarget = true;
            }
            else
            {
                transform.GetComponent<Image>().raycastTarget = false;
            }
        }
    }
}
