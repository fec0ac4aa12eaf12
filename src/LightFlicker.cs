/*
 * While enabled, sets the light's intensity every 0.02 to 0.1 s to a random value within 0.15 of
 * the intensity read at enable time. Disabling clears isFlicker and stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 灯光闪烁
/// </summary>
public class LightFlicker : MonoBehaviour
{
    // 光源
    private Light mLight;
    // 光源强度
    private float sourceIntensity;
    // 灯光开关
    private bool isFlicker;
    // 当前灯光强度
    private float curIntensity;

    
    // 显示灯光
    private void Show()
    {   
        // Stopping first means a repeat call never leaves two loops writing the intensity.
        StopCoroutine("Flicker");
        StartCoroutine("Flicker");
    }

    // 闪烁
    private IEnumerator Flicker()
    {
        while (this.isFlicker)
        {
            // 闪烁持续时间
            float sec = UnityEngine.Random.Range(0.02f, 0.1f);
            // 灯光强度偏移 
            float shift = UnityEngine.Random.Range(-0.15f, 0.15f);
            this.mLight.intensity = this.curIntensity + shift;
            yield return new WaitForSeconds(sec);
        }
    }

    // 物体激活时
    private void OnEnable()
    {
        mLight = GetComponent<Light>();
        if (mLight == null)
        {
            return;
        }
        
        // Captured on every enable, so whatever intensity other code left becomes the new base.
        sourceIntensity = mLight.intensity;
        curIntensity = this.sourceIntensity;
        // 打开灯光
        isFlicker = true;
        if (mLight == null)
        {
            return;
        }
        // 显示
        this.Show();
    }
    
    private void OnDisable()
    {
        isFlicker = false;
        StopCoroutine("Flicker");
    }
}
