/*
 * Alternates two objects to make a blinking light, driven by StartBlink and StopBlink; the isBlink
 * flag stops a second StartBlink from launching another loop.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 闪烁的灯
/// </summary>
public class BlinkLight : MonoBehaviour
{
    /// <summary>
    /// 闪烁的灯背景
    /// </summary>
    public GameObject blinkLightObj;
    /// <summary>
    /// 当前激活的背景
    /// </summary>
    public GameObject activeBlinkLightObj;
    /// <summary>
    /// 是否正在闪烁
    /// </summary>
    bool isBlink;
    /// <summary>
    /// 停止闪烁
    /// </summary>
    public void StopBlink()
    {
        // The coroutine was started by name, which is what lets this string-based StopCoroutine
        // find it; afterwards the active object stays lit and the blink object hidden.
        StopCoroutine(nameof(Light));
        activeBlinkLightObj.SetActiveFast(true);
        blinkLightObj.SetActiveFast(false);
        isBlink = false;
    }
    /// <summary>
    /// 开始闪烁
    /// </summary>
    public void StartBlink()
    {
        if (isBlink)
        {
            return;
        }
        StartCoroutine(nameof(Light));
    }
    /// <summary>
    /// Each loop lasts 0.6 s: the active object shows for 0.3 s, then the blink object for 0.3 s.
    /// isBlink is set before the first yield, so it is already true when StartBlink returns.
    /// </summary>
    IEnumerator Light()
    {
        isBlink = true;
        while (true)
        {
            blinkLightObj.SetActiveFast(false);
            activeBlinkLightObj.SetActiveFast(true);
            yield return new WaitForSeconds(0.3f);
            blinkLightObj.SetActiveFast(true);
            activeBlinkLightObj.SetActiveFast(false);
            yield return new WaitForSeconds(0.3f);
        }
    }
    private void OnDisable()
    {
        // Deactivation halts the coroutine, so the flag is cleared to let the next StartBlink
        // restart it.
        isBlink = false;
        StopCoroutine(nameof(Light));
    }
}
