/*
 * Swaps the trash can's sprite on hover, using index 0 while the pointer is over it and index 1
 * after it leaves. SetNativeSize then resizes the image to the new sprite's pixel size.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class SaveAndReadTrashCan : BasePointer
{
    public List<Sprite> trashCanEnterSpriteList = new List<Sprite>();
    private Image trashCanImage;
    void Start()
    {
        trashCanImage = GetComponent<Image>();
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        trashCanImage.sprite = trashCanEnterSpriteList[0];
        trashCanImage.SetNativeSize();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        trashCanImage.sprite = trashCanEnterSpriteList[1];
        trashCanImage.SetNativeSize();
    }
}
