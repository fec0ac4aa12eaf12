/*
 * Switches an option's text color and background sprite between index 0 (normal) and index 1
 * (selected), on hover or when SetSelected is called, so both arrays need at least two entries.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeStyle : BasePointer
{
    public Color[] colors;
    public Sprite[] spriteList;

    public Text optionText;
    public Image bgImage;

    private void OnEnable()
    {
        // Every enable starts in the unselected look.
        optionText.color = colors[0];
        bgImage.sprite = spriteList[0];
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        SetSelected(true);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        SetSelected(false);
    }

    public void SetSelected(bool isSelected)
    {
        optionText.color = colors[isSelected ? 1 : 0];
        bgImage.sprite = spriteList[isSelected ? 1 : 0];
    }
}
