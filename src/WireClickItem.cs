/*
 * Makes a clickable wire slot that exchanges wires with the shared wirePlace holder. Clicks are
 * ignored while ElectricBrake reports a wire in motion. An empty slot takes the held wire; an
 * occupied slot swaps its wire with the held one. Hover highlighting applies in Console mode only.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class WireClickItem : ClickableUI {

    public GameObject wirePlace;
    public Image backgroundImage;

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();

        if (ElectricBrake.instance.wireMoving)
        {
            return;
        }

        // The slot counts as empty when it has no children, and only the first child is treated as
        // its wire.
        if (transform.childCount <= 0)
        {
            if (wirePlace.transform.childCount > 0)
            {
                ElectricBrake.instance.ChangeWireParent(wirePlace.transform.GetChild(0).gameObject, transform);
            }
        } else
        {

            if (wirePlace.transform.childCount > 0)
            {
                GameObject tmpGames = wirePlace.transform.GetChild(0).gameObject;
                // SetParent appends the incoming wire as the last child, so GetChild(0) below
                // still returns this slot's original wire.
                tmpGames.transform.SetParent(transform);
                // The incoming wire slides to the slot's centre directly, while the outgoing wire
                // is moved through ChangeWireParent.
                tmpGames.transform.DOLocalMove(Vector3.zero, 1f);
            }

            ElectricBrake.instance.ChangeWireParent(transform.GetChild(0).gameObject, wirePlace.transform);

        }


    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1.0f);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0f);
        }
    }

}
