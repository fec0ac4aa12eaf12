/*
 * Pulses a button image between normal size and 1.3 times its size while the pointer is away, and
 * tweens it back to normal size on hover. The isEnter flag drives the pulse coroutine: enabling
 * and pointer exit set it and start the loop, and pointer enter clears it so the loop ends after
 * its current cycle.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ConfuteBtn : BasePointer
{
    public GameObject cnfuteBtnImage;

    private bool isEnter = true;

    private void OnEnable()
    {
        isEnter = true;
        StartCoroutine("CnfuteBtnScale");
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        isEnter = false;
        cnfuteBtnImage.transform.DOScale(new Vector3(1f, 1f, 1f), 2f);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        isEnter = true;
        StartCoroutine("CnfuteBtnScale");
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        isEnter = true;
    }


    IEnumerator CnfuteBtnScale()
    {
        while (isEnter)
        {
            cnfuteBtnImage.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 2f);
            yield return new WaitForSeconds(1f);
            cnfuteBtnImage.transform.DOScale(new Vector3(1f, 1f, 1f), 2f);
            yield return new WaitForSeconds(1f);
        }
    }
}
