/*
 * A clickable tile that steps through four faces and records its current face in the shared
 * "thirdDoole" puzzle record under its own index. When enabled, it waits for that record. If the
 * puzzle is already solved, it shows the revealed face and its tip images and locks clicks. Each
 * click fades to the next face and blocks further clicks while fading, then invokes the callback
 * stored by SetContent. ReverseSide and ResetSide switch the tile to the revealed face from
 * outside the click path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Cysharp.Threading.Tasks;

public class ThirdDoodleItem : BasePointer
{
    public int index;
    public Image roleImage;
    public Image symbolTipImage;
    public Image colorTipImage;
    public List<Sprite> zdsSpriteList;
    public Sprite ylSprite;
    public Sprite ylSprite2;
    public int state;
    public Image backgroundImage;
    private Util.NoneParamFunction callback;
    private ThirdDooldeMidMsg thirdDooldeMidMsg;
    private bool canClick = true;

    private void OnEnable()
    {
        // The second delegate checks that the "thirdDoole" entry exists, and the first reads it.
        // OnPointerClick writes through the thirdDooldeMidMsg field that this assignment sets.
        Util.DelayExecute(delegate ()
        {
            thirdDooldeMidMsg = (ThirdDooldeMidMsg)GameController.manager.midMsgInfoDict["thirdDoole"];
            if (thirdDooldeMidMsg.isSucceed)
            {
                SetClickState(false);
                symbolTipImage.gameObject.SetActiveFast(true);
                if (colorTipImage != null)
                {
                    colorTipImage.gameObject.SetActiveFast(true);
                }
                roleImage.sprite = ylSprite;
                roleImage.rectTransform.anchoredPosition = new Vector2(0, 0);
                roleImage.SetNativeSize();
            }
            // This check runs after the solved branch and independently of it, so ylSprite2
            // replaces ylSprite whenever both flags are set.
            if (thirdDooldeMidMsg.hasAcquireAwl && ylSprite2 != null)
            {
                roleImage.sprite = ylSprite2;
            }
        }, () => GameController.manager.midMsgInfoDict["thirdDoole"] != null);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (!canClick)
            return;
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/FANZHUAN1");

        // Faces wrap around, so zdsSpriteList needs at least four sprites; for example, from 3 a
        // click gives 4, which resets to 0.
        state++;
        if (state > 3)
        { state = 0; }
        PlayChangeAnim(state);
        // PlayChangeAnim runs synchronously until its first await, so the record is updated before
        // the fade ends and before the callback fires.
        thirdDooldeMidMsg.thirdDooldeItemInfoDict[index] = state;
    }

    /// <summary>
    /// Clicks stay blocked for both 0.15 second fades, so the sprite is swapped while the image is
    /// invisible.
    /// </summary>
    public async void PlayChangeAnim(int state)
    {
        canClick = false;
        await roleImage.DOFade(0, 0.15f);
        SetState(state);
        await roleImage.DOFade(1, 0.15f);
        canClick = true;
        callback?.Invoke();
    }
    /// <summary>
    /// Changes only the sprite and field; unlike a click, it neither animates nor updates the
    /// shared record.
    /// </summary>
    public void SetState(int state)
    {
        this.state = state;
        roleImage.sprite = zdsSpriteList[state];
    }

    public void SetClickState(bool canClick)
    {
        this.canClick = canClick;
    }

    public void ResetSide()
    {
        roleImage.sprite = ylSprite;
        roleImage.rectTransform.anchoredPosition = new Vector2(0, 0);
        roleImage.SetNativeSize();
    }

    /// <summary>
    /// Squashes the tile to zero width, swaps in the revealed face and tips while it is edge-on,
    /// then restores full width, taking 0.3 seconds in total.
    /// </summary>
    public async void ReverseSide()
    {
        backgroundImage.color = backgroundImage.color = Util.GetColorFromString("#FFFFFF",0);
        await transform.DOScale(new Vector3(0, 1, 1), 0.15f).SetEase(Ease.Linear);
        symbolTipImage.gameObject.SetActiveFast(true);
        if (colorTipImage != null)
        {
            colorTipImage.gameObject.SetActiveFast(true);
        }
        roleImage.sprite = ylSprite;
        roleImage.rectTransform.anchoredPosition = new Vector2(0, 0);
        roleImage.SetNativeSize();
        await transform.DOScale(new Vector3(1, 1, 1), 0.15f).SetEase(Ease.Linear);
    }

    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }
    
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        // The hover highlight only toggles the background alpha, and only in Console operating
        // mode.
        if(GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0);
        }
    }
}
