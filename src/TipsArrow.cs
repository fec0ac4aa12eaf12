/*
 * Loops a hint arrow: on enable it makes the image opaque, tweens toward destObj for one second,
 * rests, and snaps back every two seconds. OnDisable kills the tween and restores the start
 * position, so the next enable records the same start.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipsArrow : MonoBehaviour
{
    public GameObject destObj;

    private Vector3 startPos;
    private void OnDisable()
    {
        transform.DOKill();
        transform.localPosition = startPos;
    }
    private void OnEnable()
    {
        startPos = transform.localPosition;
        transform.GetComponent<Image>().DOFade(1.0f, 0);
        StartCoroutine(ArrowMove());
    }
    IEnumerator ArrowMove()
    {
        while (gameObject.activeSelf)
        {
            transform.DOLocalMove(destObj.transform.localPosition, 1f, false);
            yield return new WaitForSeconds(2.0f);
            gameObject.transform.localPosition = startPos;
        }
    }
}
