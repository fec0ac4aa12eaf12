/*
 * Gives a button hover feedback: on pointer enter and exit it can scale it, set its image alpha,
 * swap its sprite and recolor a label, each part switched by its own flag. Lists use index 0 for
 * the hovered look and 1 for the normal look, so each enabled part needs two entries.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MouseEnterBtn : BasePointer
{
    public bool isChangeScale;
    public float enterScaleValue;

    public bool isChangeColor;
    public float enterColorPercent;
    public float enxitColorPercent;

    public bool isChangeSprite;

    public Text text;
    public List<Sprite> btnSpriteList;
    public List<Color> colors;

    private Image btnImage;
    private Button btn;

    private float localBtnScale;

    void Start()
    {
        btn = GetComponent<Button>();
        if(isChangeColor || isChangeSprite)
        {
            btnImage = GetComponent<Image>();
        }

        // Keeps only the sign of the vertical scale so a flipped button stays flipped: with y = -1
        // and enterScaleValue 1.2, hover gives (1.2, -1.2, 1.2).
        localBtnScale = btn.transform.localScale.y > 0 ? 1 : -1;
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // Non-interactable buttons get no hover changes on enter or exit.
        if(!btn.interactable)
        {
            return;
        }

        if(isChangeScale)
        {
            transform.localScale = new Vector3(enterScaleValue, enterScaleValue * localBtnScale, enterScaleValue);
        }
        if(isChangeColor)
        {
            // A zero-length tween sets the alpha immediately.
            btnImage.DOFade(enterColorPercent, 0);
        }
        if(isChangeSprite)
        {
            btnImage.sprite = btnSpriteList[0];
        }
        if(text != null)
        {
            text.color = colors[0];
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        if (!btn.interactable)
        {
            return;
        }
        if (isChangeScale)
        {
            transform.localScale = new Vector3(1, 1 * localBtnScale, 1);
        }
        if (isChangeColor)
        {
            btnImage.DOFade(enxitColorPercent, 0);
        }
        if (isChangeSprite)
        {
            btnImage.sprite = btnSpriteList[1];
        }
        if (text != null)
        {
            text.color = colors[1];
        }
    }
}
