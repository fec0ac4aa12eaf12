/*
 * Clicking this object runs the base click handling, shows the open-book image, then hides this
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickPhotoAlbum : BasePointer
{
    public GameObject showBookOpenImage;

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        showBookOpenImage.SetActive(true);

        this.gameObject.SetActive(false);
    }
}
