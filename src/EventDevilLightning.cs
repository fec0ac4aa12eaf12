/*
 * Runs a repeating lightning pattern on one Light and publishes its state through two static flags
 * that EventDevilEnemy reads every frame. Show restarts the pattern coroutine; Hide and OnEnable
 * turn the light off and clear isInLightningState.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventDevilLightning : MonoBehaviour
{
    public Light lightning;
    /// <summary>
    /// One duration per on/off toggle; an empty or odd-length list means the pattern never starts.
    /// </summary>
    public List<float> changeStateTimeList;
    public float cdTime = 9;
    public static bool isInLightningState = false;
    public static bool enteringDrak = false;

    private string[] thunderNames =
    {
        "Music/1 ChapterOne/Section 5/dalei1",
        "Music/1 ChapterOne/Section 5/dalei2",
        "Music/1 ChapterOne/Section 5/dalei3",
    };

    /// <summary>
    /// Stored in Awake and restored at each pass, because the darkening step tweens the intensity
    /// down to 0.
    /// </summary>
    private float originIntensity;

    private void OnEnable()
    {
        lightning.enabled = false;
        isInLightningState = false;
    }

    private void Awake()
    {
        originIntensity = lightning.intensity;
    }

    public void Show()
    {
        gameObject.SetActiveFast(true);
        StopCoroutine("ShowLightning");
        StartCoroutine("ShowLightning");
    }

    public void Hide()
    {
        StopCoroutine("ShowLightning");
        lightning.enabled = false;
        isInLightningState = false;
    }

    /// <summary>
    /// Each entry toggles the light and waits its duration. With [0.2, 0.1, 2.0, 3.0]: on with a
    /// thunder for 0.2 s, off for 0.1 s, on with the third thunder; because 2.0 &gt; 1.5 it waits
    /// 0.5 s, sets enteringDrak, fades to 0 over 1.5 s and clears the flag; off for 3.0 s; then
    /// cdTime.
    /// </summary>
    private IEnumerator ShowLightning()
    {
        if (changeStateTimeList.Count <= 0 || changeStateTimeList.Count%2==1)
        {
            yield break;
        }
        
        enteringDrak = false;
        while (true)
        {
            lightning.intensity = originIntensity;
            for (int i = 0; i < changeStateTimeList.Count; i++)
            {
                lightning.enabled = !lightning.enabled;
                isInLightningState = lightning.enabled;
                //第一个闪电音效
                if (lightning.enabled && i == 0)
                {
                    // Integer Random.Range excludes its maximum, so only the first two sounds are
                    // picked here.
                    int randomIndex = Random.Range(0, 2);
                    SoundManager.instance.PlayEffect(thunderNames[randomIndex]);
                }
                //进入黑暗往外广播音效
                if (lightning.enabled && i == changeStateTimeList.Count - 2)
                {
                    int randomIndex = 2;
                    SoundManager.instance.PlayEffect(thunderNames[randomIndex]);

                    if (changeStateTimeList[i] > 1.5f)
                    {
                        yield return new WaitForSeconds(changeStateTimeList[i] - 1.5f);
                        enteringDrak = true;
                        DOTween.To(() => lightning.intensity, x => lightning.intensity = x, 0f, 1.5f);
                        yield return new WaitForSeconds(1.5f);
                        enteringDrak = false;
                    }
                    else
                    {
                        yield return new WaitForSeconds(changeStateTimeList[i]);
                    }
                }
                else
                {
                    yield return new WaitForSeconds(changeStateTimeList[i]);
                }
            }

            yield return new WaitForSeconds(cdTime);
        }
    }
}
