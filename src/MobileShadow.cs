/*
 * A clickable phone shadow that turns into the phone once a tool is used on it. It records this in
 * shared state under the key marriageMobile, so that on a later enable the shadow for id 800586 or
 * 800587 is restored to its phone at once. MobileShadowMidMsgInfo holds the two flags and reads
 * them from JSON.
 */
using UnityEngine;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 手机阴影
/// </summary>
public class MobileShadow : ClickableUI
{
    public Image mobileShadowImage;
    public Sprite mobileSprite;
    public GameObject mobileObj;

    MobileShadowMidMsgInfo mobileShadowInfo;

    private void OnEnable()
    {
        mobileShadowInfo = DataUtil.GetMidMsgInfo<MobileShadowMidMsgInfo>("marriageMobile");

        // Restores an already placed phone without animation: swaps the sprite, shows the phone
        // and hides this shadow.
        if (this.id == 800586 && mobileShadowInfo.hasDeathMobile)
        {
            mobileShadowImage.sprite = mobileSprite;
            mobileObj.SetActiveFast(true);
            this.gameObject.SetActiveFast(false);
        }

        if (this.id == 800587 && mobileShadowInfo.hasMarriageMobile)
        {
            mobileShadowImage.sprite = mobileSprite;
            mobileObj.SetActiveFast(true);
            this.gameObject.SetActiveFast(false);
        }
    }

    //当使用潜影手机时 有动画
    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        //物品消失
        mobileShadowImage.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            DataUtil.RemoveTool(1200087);
            mobileShadowImage.sprite = mobileSprite;           
            
            mobileShadowImage.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() =>
            {
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/Key tone");
                mobileShadowImage.gameObject.SetActiveFast(false);
                mobileObj.SetActiveFast(true);
            });

        });

        //记录手机阴影状态
        if(this.id == 800586)
        {
            mobileShadowInfo.hasDeathMobile = true;
        }
        else
        {
            mobileShadowInfo.hasMarriageMobile = true;
        }
    }

}

public class MobileShadowMidMsgInfo : ToObjectInfo
{
    public bool hasMarriageMobile = false;
    public bool hasDeathMobile = false;
    public override void ParseData(string str)
    {
        // Both keys are read from the JSON text and cast to bool.
        JsonData data = JsonMapper.ToObject(str);
        hasMarriageMobile = (bool)data["hasMarriageMobile"];
        hasDeathMobile = (bool)data["hasDeathMobile"];
    }
}
