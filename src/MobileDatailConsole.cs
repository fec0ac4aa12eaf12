/*
 * Waits until a base UI layer can be found above this transform, then binds the right stick's Y
 * axis to the scrollbar. A push beyond ±0.02 shifts the value by 0.1, clamped to 0–1. For example,
 * 0.95 + 0.1 becomes 1.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class MobileDatailConsole : MonoBehaviour
{
    public Scrollbar scrollbar;
    private KeystrokeLayer layer;
    private void OnEnable()
    {

        // The second delegate is the readiness condition, and the registration runs in the first
        // delegate.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            layer.RegisterHandle(InputControlType.RightStickY, (inputControl) =>
            {
                if (inputControl.Value > 0.02f)
                {
                    scrollbar.value = Mathf.Clamp01(scrollbar.value + 0.1f);
                }
                else if(inputControl.Value < -0.02f)
                {
                    scrollbar.value = Mathf.Clamp01(scrollbar.value - 0.1f);
                }
            });
        }, () =>
        {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        });
    }
}
