/*
 * A keypad button. Pressing it shows the second sprite, plays a per-digit sound for keys other
 * than '*' and '#', and passes keyNum to the callback stored by SetContent. Releasing it restores
 * the first sprite. In console mode, the pointer entering or leaving the key toggles the
 * background alpha between 1 and 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TelephoneKey : BasePointer
{
    public string keyNum;
    /// <summary>
    /// Must hold at least two sprites: index 0 is idle and index 1 is pressed.
    /// </summary>
    public List<Sprite> keySpriteList;
    public Image backgroundImage;

    private Image keyImage;
    private Util.StringParamFunction callback;

    private void Start()
    {
        // keyImage is only set here, so pointer handlers depend on Start having run.
        keyImage = GetComponent<Image>();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        keyImage.sprite = keySpriteList[1];
        if (keyNum != "*" && keyNum != "#")
        {
            // The sound path ends with keyNum, so key "5" plays "…Phone button5".
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Phone button" + keyNum);
        }
        // The callback runs on press, not release, so Phone reacts as soon as a key goes down.
        callback?.Invoke(keyNum);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        keyImage.sprite = keySpriteList[0];
    }

    public void SetContent(Util.StringParamFunction callback = null)
    {
        this.callback = callback;
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // The highlight applies only in console mode.
        if(GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1f);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0f);
        }
    }
}
