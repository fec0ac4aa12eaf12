/*
 * Forwards each click to the controller's ClickDoor, passing which side this door is on.
 */
using UnityEngine;



public class EnterNowhereDoor: ClickableObject
{
    /// <summary>
    /// 是否是左边的门
    /// </summary>
    public bool isLeft;
    public EnterNowhereController controller;
    public override void PointerClickDetailOperation()
    {
        controller.ClickDoor(isLeft);
    }
}
