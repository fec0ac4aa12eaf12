/*
 * Plays a scripted flicker on this object's Light each time it is enabled. There are five flashes
 * of random intensity separated by short dark gaps, about 0.52 s in all. The object then goes back
 * to the pool under "LightningSimulator". If the scene has a "SceneSetting/Volume" object, its
 * AutoExposure setting is also looked up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class LightningSimulator : MonoBehaviour
{
    private Light lightning;
    private AutoExposure autoExposure;

    private void OnEnable()
    {
        // Fetched only once, because a pooled object is enabled many times.
        if (lightning == null)
        {
            lightning = GetComponent<Light>();
        }
        var volumeGO = GameObject.Find("SceneSetting/Volume");
        if (volumeGO != null)
        {
            var volume = volumeGO.GetComponent<PostProcessVolume>();
            autoExposure = volume.profile.GetSetting<AutoExposure>();
        }
        StartCoroutine(Simulate());
    }

    /// <summary>
    /// 模仿闪电
    /// </summary>
    /// <returns></returns>
    private IEnumerator Simulate()
    {
        lightning.enabled = true;
        lightning.intensity = 1f;
        yield return new WaitForSeconds(0.025f);
        lightning.enabled = false;
        yield return new WaitForSeconds(0.028f);
        // The flashes run 0.025, 0.21, 0.05, 0.02 and 0.05 s. The third flash is the brightest, at
        // 2.8–3.2.
        lightning.intensity = Random.Range(1.2f, 1.5f);
        lightning.enabled = true;
        yield return new WaitForSeconds(0.21f);
        lightning.enabled = false;
        yield return new WaitForSeconds(0.051f);
        lightning.intensity = Random.Range(2.8f, 3.2f);
        lightning.enabled = true;
        yield return new WaitForSeconds(0.05f);
        lightning.enabled = false;
        yield return new WaitForSeconds(0.020f);
        lightning.intensity = Random.Range(0.2f, 0.5f);
        lightning.enabled = true;
        yield return new WaitForSeconds(0.02f);
        lightning.enabled = false;
        yield return new WaitForSeconds(0.07f);
        lightning.intensity = Random.Range(1.5f, 2.5f);
        lightning.enabled = true;
        yield return new WaitForSeconds(0.05f);
        lightning.enabled = false;
        // Returns the object under the same pool key once the last flash goes dark.
        ObjectPool.instance.ReturnToPool(gameObject, "LightningSimulator");
    }
}
