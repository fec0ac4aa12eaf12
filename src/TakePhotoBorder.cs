/*
 * Gives gamepad control over two photo pointers: the triggers choose which pointer is active, the
 * bumpers move it, and Update shows matching hints. It relies on pointerList holding at least two
 * entries, since the triggers select indices 0 and 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class TakePhotoBorder : MonoBehaviour
{
    public List<TakePhotoPointer> pointerList;
    public GameObject consoleTips;
    public GameObject leftTips;
    public GameObject rightTips;
    public UnityEngine.UI.Image leftGroundTips;
    public UnityEngine.UI.Image rightGroundTips;

    private int curIndex = 0;
    private KeystrokeLayer layer;
    private float addValue = 0;
    private void OnEnable()
    {
        Util.DelayExecuteByMono(this, delegate
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            layer.RegisterHandle(InControl.InputControlType.LeftTrigger, delegate (InControl.InputControl inputControl)
            {
                curIndex = 0;
            }, null);
            layer.RegisterHandle(InControl.InputControlType.RightTrigger, delegate (InControl.InputControl inputControl)
            {
                curIndex = 1;
            }, null);
            layer.RegisterHandle(InControl.InputControlType.LeftBumper, delegate (InControl.InputControl inputControl)
            {
                // Holding a bumper sets a per-frame step of +2 (left) or -2 (right) and clears the
                // pointer's hint arrows. Release resets the step to zero and fires the pointer's
                // up callback, as a mouse release does.
                addValue = 2;
                pointerList[curIndex].HandlePointerDownCallback();
            }, delegate (InControl.InputControl inputControl)
            {
                addValue = 0;
                pointerList[curIndex].HandlePointerUpCallback();
            });
            layer.RegisterHandle(InControl.InputControlType.RightBumper, delegate (InControl.InputControl inputControl)
            {
                addValue = -2;
                pointerList[curIndex].HandlePointerDownCallback();
            }, delegate (InControl.InputControl inputControl)
            {
                addValue = 0;
                pointerList[curIndex].HandlePointerUpCallback();
            });
        }, delegate
        {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        });
    }
    private void Update()
    {
        consoleTips.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
        leftTips.SetActiveFast(curIndex == 0);
        rightTips.SetActiveFast(curIndex != 0);
        // The selected side is drawn in full white and the other at 40% alpha.
        leftGroundTips.color = curIndex == 0 ? Color.white : Util.GetColorFromString("#FFFFFF", 0.4f);
        rightGroundTips.color = curIndex == 0 ? Util.GetColorFromString("#FFFFFF", 0.4f) : Color.white;
        // Movement happens only in console mode and adds the step every frame, so holding a bumper
        // for 30 frames moves the pointer 60 units before the pointer's own clamping.
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            pointerList[curIndex].SliderValue += addValue;
        }
    }
}
