/*
 * Blinks lightObj while the object is enabled. A coroutine turns it on for 0.68 s and off for 0.68
 * s in an endless loop. Each enable starts a fresh loop, and OnDisable stops it.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine; using Cysharp.Threading.Tasks; using UnityEngine.UI; using DG.Tweening;
using InControl;
using TinyMessenger;

public class RecordingPen : MonoBehaviour
{
    public GameObject lightObj;

    private Coroutine lightningCoroutine;

    private void OnEnable()
    {
        lightningCoroutine = StartCoroutine(PlayLightningAnim());
    }

    private void OnDisable()
    {
        // The handle is cleared after stopping, so a later disable does not stop a coroutine that
        // has already been stopped.
        if (lightningCoroutine != null)
        {
            StopCoroutine(lightningCoroutine);
            lightningCoroutine = null;
        }
    }

    private IEnumerator PlayLightningAnim()
    {
        while (true)
        {
            lightObj.SetActiveFast(true);
            yield return new WaitForSeconds(0.68f);
            lightObj.SetActiveFast(false);
            yield return new WaitForSeconds(0.68f);
        }
    }
}
