/*
 * Clickable fuse-box door: a click fades this door out while the open-door image fades in. After
 * one second it deactivates itself and has the ElectricBrake instance switch to wire selection. In
 * console mode, hovering turns the background highlight between opaque and transparent white.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ElectricBrakeDoor : ClickableUI
{
    public Image backgroundImage;
    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        gameObject.GetComponent<Image>().DOFade(0, 1);

        GameObject.Find("DoorON").GetComponent<Image>().DOFade(1, 1);
        Util.DelayExecuteWithSecond(1f, delegate
        {
            gameObject.SetActiveFast(false);
            ElectricBrake.instance.OpenDoor();
        });
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1);
        }
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0);
        }
    }
}
