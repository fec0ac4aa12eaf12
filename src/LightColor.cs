/*
 * While enabled, light1 repeats an 8-second cycle: it snaps to red and tweens intensity to 10 over
 * 2 s, then back to 1, then does the same in blue.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class LightColor : MonoBehaviour
{
    public Light light1;

    private Light light2;

    void OnEnable()
    {
        StartCoroutine(Light());
    }

    private IEnumerator Light()
    {
        while (true)
        {
            light1.DOIntensity(10f, 2f);
            // A zero duration makes the color change immediate, at the start of each brightening.
            light1.DOColor(new Color(1f, 0f, 0f, 1f), 0f);
            yield return new WaitForSeconds(2f);

            light1.DOIntensity(1f, 2f);
            yield return new WaitForSeconds(2f);

            light1.DOIntensity(10f, 2f);
            light1.DOColor(new Color(0f, 0f, 1f, 1f), 0f);
            yield return new WaitForSeconds(2f);

            light1.DOIntensity(1f, 2f);
            yield return new WaitForSeconds(2f);
        }
    }
}
