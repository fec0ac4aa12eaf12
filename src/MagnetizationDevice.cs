/*
 * Tracks a device that holds a card, using two flags read from the "magnetizationDevice" message
 * data. On enable, the screen and card images are set to match hasCard. Releasing a tool on the
 * device puts a card in and fades both images in. Clicking while it holds a card clears the flag
 * and sends the card to the backpack as one of two items, chosen by isMagnetized.
 */
using LitJson;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MagnetizationDeviceMidMsgInfo : ToObjectInfo
{
    public bool hasCard;
    public bool isMagnetized;

    /// <summary>
    /// Both keys must be present and boolean, otherwise the cast fails.
    /// </summary>
    public override void ParseData(string str)
    {
        JsonData jsonData = JsonMapper.ToObject(str);
        hasCard = (bool)jsonData["hasCard"];
        isMagnetized = (bool)jsonData["isMagnetized"];
    }
}

public class MagnetizationDevice : ClickableUI
{
    public Image screenImage;
    public Image wordCard;

    private MagnetizationDeviceMidMsgInfo magnetizationDeviceMidMsgInfo;

    private void OnEnable()
    {
        magnetizationDeviceMidMsgInfo = DataUtil.GetMidMsgInfo<MagnetizationDeviceMidMsgInfo>("magnetizationDevice");
        if (magnetizationDeviceMidMsgInfo.hasCard)
        {
            screenImage.DOFade(1, 1).SetEase(Ease.Linear);
            wordCard.gameObject.SetActiveFast(true);
            wordCard.DOFade(1, 0);
        }
        else
        {
            screenImage.DOFade(0, 0).SetEase(Ease.Linear);
            wordCard.gameObject.SetActiveFast(false);
            wordCard.DOFade(0, 0);
        }
    }

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/JSNskxn414");
        // The flag is set on the object returned by GetMidMsgInfo in OnEnable, so OnEnable must
        // have run first.
        magnetizationDeviceMidMsgInfo.hasCard = true;
        wordCard.gameObject.SetActiveFast(true);
        wordCard.DOFade(1, 1).SetEase(Ease.Linear);
        screenImage.DOFade(1, 1).SetEase(Ease.Linear);
    }

    public override void PointerClickDetailOperation()
    {
        // With no card held, the click falls back to the base behavior.
        if (!magnetizationDeviceMidMsgInfo.hasCard)
        {
            base.PointerClickDetailOperation();
            return;
        }
        magnetizationDeviceMidMsgInfo.hasCard = false;
        Debug.LogError(magnetizationDeviceMidMsgInfo.isMagnetized);
        if (magnetizationDeviceMidMsgInfo.isMagnetized)
        {
            Util.MoveToBackpack(wordCard.transform, 1200100);
        }
        else
        {
            Util.MoveToBackpack(wordCard.transform, 1200091);
        }       
    }
}
