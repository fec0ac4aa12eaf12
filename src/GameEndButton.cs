/*
 * A hover-selectable end-screen button. Pointer enter and exit write the shared static
 * GameEndUI.selectedBtn, and each button's Update compares itself with it to switch its own look.
 * A click, or ClickSelf, runs the callback set by SetContent, if there is one.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameEndButton : BasePointer
{
    public List<Sprite> spriteList;
    public List<Color> colorList;

    public Image backgroundImage;
    public Text showText;
    public Image iconImage;

    private Util.NoneParamFunction clickCallback;

    private bool selected;

    public void ClickSelf()
    {
        clickCallback?.Invoke();
    }

    public void SetContent(Util.NoneParamFunction clickCallback)
    {
        this.clickCallback = clickCallback;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        ClickSelf();
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        GameEndUI.selectedBtn = this;
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        // Exit clears the shared selection no matter which button holds it.
        GameEndUI.selectedBtn = null;
    }

    private void SetStatus(bool selected)
    {
        // Index 1 of spriteList and colorList is the selected look and index 0 the normal one, so
        // each list needs two entries.
        backgroundImage.sprite = spriteList[selected ? 1 : 0];
        iconImage.gameObject.SetActiveFast(selected);
        showText.color = colorList[selected ? 1 : 0];
        if (selected)
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/Sliding ui",false,0.7f,0f,null);
        }
    }

    private void Update()
    {
        // The selected flag makes SetStatus run only on a change, so the slide sound plays once
        // per selection instead of on every frame.
        if (GameEndUI.selectedBtn == this && !selected)
        {
            selected = true;
            SetStatus(true);
        }
        else if (GameEndUI.selectedBtn != this && selected)
        {
            selected = false;
            SetStatus(false);
        }
    }

}
