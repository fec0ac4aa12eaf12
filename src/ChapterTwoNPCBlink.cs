/*
 * Makes an NPC blink by toggling an eye object forever. After a random 1 to 1.5 seconds the eye is
 * hidden, and after another random 1 to 1.5 seconds it is shown again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChapterTwoNPCBlink : MonoBehaviour
{
    public GameObject eye;

    private void Start() {
        StartCoroutine(PlayBlinkAnim());
    }

    private IEnumerator PlayBlinkAnim()
    {
        while(true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f,1.5f));
            eye.SetActiveFast(false);
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f,1.5f));
            eye.SetActiveFast(true);
        }
    }
}
