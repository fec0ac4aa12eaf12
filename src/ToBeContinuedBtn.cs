/*
 * Button that scales to 1.08 while the pointer is over it and swaps its image every frame by
 * operating mode: index 0 in Console mode, index 1 otherwise. spriteList therefore needs at least
 * two entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToBeContinuedBtn : BasePointer
{
    public Image showImage;

    public List<Sprite> spriteList;
    
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        transform.localScale = new Vector3(1.08f, 1.08f, 1.08f);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    private void Update()
    {
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            showImage.sprite = spriteList[0];
        }
        else
        {
            showImage.sprite = spriteList[1];
        }
    }
}
