/*
 * Makes a red wire that can be placed on the wirePlace holder once. The "clickRedWrie" record
 * remembers that this has happened. After placement, this component removes itself and
 * ElectricBrake is told to reposition the red wire.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WireRed : ClickableUI
{

    public GameObject wirePlace;
    public Image backgroundImage;
    private CommonMidMsgInfo<bool> clickRedInfo;

    void OnEnable()
    {
        // The record is fetched on every enable so the click check sees the stored value.
        clickRedInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("clickRedWrie");
    }

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();

        // Placement needs three conditions: the wire has not been clicked before, the holder is
        // empty, and no wire is moving.
        if (!clickRedInfo.key && wirePlace.transform.childCount <= 0 && !ElectricBrake.instance.wireMoving)
        {
            gameObject.transform.localEulerAngles = Vector3.zero;
            ElectricBrake.instance.ChangeWireParent(gameObject, wirePlace.transform);
            clickRedInfo.key = true;
            // Destroy(this) removes only this component, not the wire object, so later clicks on
            // the wire are no longer handled here.
            Destroy(this);
            ElectricBrake.instance.ChangeRedWirePlace();
        } else
        {
            // Otherwise the three checked conditions are logged, joined by ">>".
            Debug.LogError(clickRedInfo.key.ToString()+">>"+ wirePlace.transform.childCount + ">>"+ ElectricBrake.instance.wireMoving);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            // Hover highlighting works the same as in the other clickable wire elements.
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
