/*
 * Lets the player pick up a clickable duster once. The click records the pickup in the shared
 * SecondDoodleMidMsg entry and shows the mask. After a delay it fades the role image out, swaps
 * its sprite and fades it back in. Start reads the same entry, deferred until the "secondDoole"
 * entry is non-null, so the mask reflects an earlier pickup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DusterClickUI : ClickableUI
{
    public Image roleImage;
    public Sprite zcyCloseMouthSprite;
    public GameObject mask;
    /// <summary>
    /// Cleared on the first click, so the pickup and its animation run only once per instance.
    /// </summary>
    private bool canPickup = true;

    private SecondDoodleMidMsg secondDoodleMidMsg;

    protected override void Start()
    {
        base.Start();
        Util.DelayExecute(() =>
        {
            secondDoodleMidMsg = (SecondDoodleMidMsg)GameController.manager.midMsgInfoDict["secondDoole"];
            mask.SetActiveFast(secondDoodleMidMsg.isHadDuster);
        }, () =>
        {
            return GameController.manager.midMsgInfoDict["secondDoole"] != null;
        });
    }

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        if (canPickup)
        {
            canPickup = false;
            secondDoodleMidMsg.isHadDuster = true;
            mask.SetActiveFast(true);
            Util.DelayExecuteWithSecond(1f, () =>
            {
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Horror sound effect");
                roleImage.DOFade(0, 1.2f).OnComplete(() =>
                {
                    roleImage.sprite = zcyCloseMouthSprite;
                    roleImage.DOFade(1, 1.2f);
                });
            });
        }
    }
}
