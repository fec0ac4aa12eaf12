/*
 * A clickable card that cycles through three role faces, fading out, swapping sprites and fading
 * back in on each click. It uses the shared FirstDoodleMidMsgInfo, fetched from GameController's
 * message dictionary. Its isSpell and isUsedAwl flags gate clicks, and its itemStateDict receives
 * each new state under this card's index. SetState itself only changes visuals and the state
 * field; the dictionary is written by the click path alone. canClick blocks input during the fade
 * and can be set from outside through SetClickState. In Console mode the background image serves
 * as a hover highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class FirstDoodleItem : BasePointer
{
    public int index;
    public Image roleImage, symbolTipImage, colorTipImage, InkMarkImage;
    public Sprite ppSprite, ylSprite, zcySprite;
    public Sprite ppSymbolTipSprite, ylSymbolTipSprite, zcySymbolTipSprite;
    public CanvasGroup canvas;
    [HideInInspector]
    public int state;

    public Image backgroundImage; // 背景图

    bool canClick = true;

    Util.NoneParamFunction callback;
    FirstDoodleMidMsgInfo firstDoodleMidMsgInfo;

    void Start()
    {
        // The dictionary entry may not exist yet when this card starts, so the cache is assigned
        // through Util.DelayExecute with a condition that checks the entry is non-null.
        Util.DelayExecute(() =>
        {
            firstDoodleMidMsgInfo = (FirstDoodleMidMsgInfo)GameController.manager.midMsgInfoDict["firstDoole"];
        }, () =>
        {
            return GameController.manager.midMsgInfoDict["firstDoole"] != null;
        });
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        if (!canClick || firstDoodleMidMsgInfo.isSpell || firstDoodleMidMsgInfo.isUsedAwl)
        {
            return;
        }

        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/FANZHUAN1");

        // States run 0, 1, 2 and then wrap back to 0.
        state++;

        if (state > 2)
        {
            state = 0;
        }

        // Stays false until both 0.3 second fades finish. Clicks during the 0.6 second swap are
        // dropped, so the state cannot skip ahead.
        canClick = false;

        canvas.DOFade(0f, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            // The state is stored and the sprites are swapped while the canvas is fully
            // transparent, so the change happens out of sight.
            firstDoodleMidMsgInfo.itemStateDict[index] = state;
            SetState(state);

            canvas.DOFade(1f, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                canClick = true;

                if (callback != null)
                {
                    callback();
                }
            });
        });
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        // 控制台模式高亮
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1f);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        // 控制台模式不高亮
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0f);
        }
    }

    // 设置点击状态
    public void SetClickState(bool canClick)
    {
        this.canClick = canClick;

        // 设置高亮状态
        backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0f);
    }

    public void SetState(int state)
    {
        this.state = state;

        // Only state 0 shows the optional colour tip and ink mark images. Any value outside 0 to 2
        // leaves the sprites as they were but still stores the value and resizes the symbol tip.
        switch (state)
        {
            case 0:
                roleImage.sprite = ppSprite;

                if (colorTipImage != null)
                {
                    colorTipImage.gameObject.SetActiveFast(true);
                }

                if (InkMarkImage != null)
                {
                    InkMarkImage.gameObject.SetActiveFast(true);
                }

                symbolTipImage.sprite = ppSymbolTipSprite;

                break;
            case 1:
                roleImage.sprite = ylSprite;
                symbolTipImage.sprite = ylSymbolTipSprite;

                if (colorTipImage != null)
                {
                    colorTipImage.gameObject.SetActiveFast(false);
                }

                if (InkMarkImage != null)
                {
                    InkMarkImage.gameObject.SetActiveFast(false);
                }

                break;
            case 2:
                roleImage.sprite = zcySprite;
                symbolTipImage.sprite = zcySymbolTipSprite;

                if (colorTipImage != null)
                {
                    colorTipImage.gameObject.SetActiveFast(false);
                }

                if (InkMarkImage != null)
                {
                    InkMarkImage.gameObject.SetActiveFast(false);
                }

                break;
        }

        symbolTipImage.SetNativeSize();
    }

    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }
}
