/*
 * Handles a single piano key. A click plays the sound at its index, shows the pressed sprite for
 * 0.38 s and passes the index to the callback set by SetContent. Hovering highlights the key in
 * console mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PianoKeyItem : BasePointer
{
    public int index;
    public Image pianoKeyImage;
    public Image backgroundImage;
    public Sprite pianoKeyUpSprite;
    public Sprite pianoKeyDownSprite;
    private List<string> keySoundNameList;
    private bool canClick;
    private Util.IntParamFunction callback;

    public PianoKeyItem()
    {
        // Nine sound paths are looked up by index, so index must lie in 0–8.
        keySoundNameList = new List<string>()
        {
            "Music/2 ChapterTwo/Section 2/pianoso",
            "Music/2 ChapterTwo/Section 2/pianola",
            "Music/2 ChapterTwo/Section 2/pianoxi",
            "Music/2 ChapterTwo/Section 2/pianodo",
            "Music/2 ChapterTwo/Section 2/pianore",
            "Music/2 ChapterTwo/Section 2/pianomi",
            "Music/2 ChapterTwo/Section 2/pianofa",
            "Music/2 ChapterTwo/Section 2/pianoso1",
            "Music/2 ChapterTwo/Section 2/pianola1"
        };

        canClick = true;
    }
    
    
    private void OnEnable()
    {
        // Clears any hover highlight left over from a previous enable.
        backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // Clicks within 0.38 s of an accepted one are dropped, so neither the sound nor the
        // callback repeats.
        if (!canClick)
        {
            return;
        }

        canClick = false;
        SoundManager.instance.PlayEffect(keySoundNameList[index]);
        pianoKeyImage.sprite = pianoKeyDownSprite;
        Util.DelayExecuteWithSecond(0.38f, () =>
        {
            canClick = true;
            pianoKeyImage.sprite = pianoKeyUpSprite;
        });
        
        // The callback is called only when SetContent was given one.
        callback?.Invoke(index);
    }

    public override void OnPointerEnter(PointerEventData eventData) {
        base.OnPointerEnter(eventData);
        // The highlight is shown only in the console operating mode; other modes leave the
        // background transparent.
        if (GameController.manager.operatingMode==OperatingMode.Console)
        {
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1);
        }
    }

    public override void OnPointerExit(PointerEventData eventData) {
        base.OnPointerExit(eventData);
        if (GameController.manager.operatingMode==OperatingMode.Console)
        {
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0);   
        }
    }


    /// <summary>
    /// Piano passes a handler that adds the index to its answer string.
    /// </summary>
    public void SetContent(Util.IntParamFunction callback = null)
    {
        this.callback = callback;
    }
}
