/*
 * Maps keys, gamepad stick and input axes onto MountainPath.ChooseDirection, with 1 for W or
 * upward input and 0 for D or rightward input. Util.DelayExecuteByMono defers registration until
 * the second delegate finds a base UI key layer for this transform; every binding is then added to
 * that layer.
 */
using InControl;
using UnityEngine;

public class MountainPathChooseKeyBoard : MonoBehaviour
{
    public MountainPath mountainPath;
    public GameObject upArrow;
    public GameObject downArrow;
    
    private KeystrokeLayer layer;

    private void OnEnable()
    {
        // The layer is looked up again inside the action because it isn't stored until the
        // condition below has found it.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            layer.RegisterKey(KeyCode.W, () =>
            {
                mountainPath.ChooseDirection(1);
            });
            layer.RegisterKey(KeyCode.D, () =>
            {
                mountainPath.ChooseDirection(0);
            });
            layer.RegisterHandle(InputControlType.LeftStickX, (inputControl) =>
            {
                // Only positive stick values count: X above zero chooses 0, Y above zero chooses
                // 1, and negative values are ignored.
                if (inputControl.Value > 0)
                {
                    mountainPath.ChooseDirection(0);
                }
            });
            layer.RegisterHandle(InputControlType.LeftStickY, (inputControl) =>
            {
                if (inputControl.Value > 0)
                {
                    mountainPath.ChooseDirection(1);
                }
            });
            layer.RegisterAxis("Vertical", () =>
            {
                // The second delegate is empty, so only the first callback makes a choice.
                mountainPath.ChooseDirection(1);
            }, () => { });
            layer.RegisterAxis("Horizontal", () =>
            {
                mountainPath.ChooseDirection(0);
            }, () => { });
        }, () =>
        {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        });
    }
}
