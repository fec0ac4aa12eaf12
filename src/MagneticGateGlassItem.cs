/*
 * Breaks one pane of glass in stages. Each accepted click plays one of two smash sounds, swaps the
 * image to the next break sprite and records that stage under this pane's index in the shared
 * magnetic-gate info. A 0.38 s lock between clicks keeps stages from being skipped. Once the last
 * sprite is shown, the callback set through SetContent runs. SetState restores a saved stage
 * without sound or callback.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MagneticGateGlassItem : BasePointer
{
    public int index;
    /// <summary>
    /// 玻璃图片
    /// </summary>
    public Image glassImage;
    /// <summary>
    /// 破碎变化形态图片
    /// </summary>
    public List<Sprite> changeSprites;
    /// <summary>
    /// 是否可以点击
    /// </summary>
    public bool canClick;
    /// <summary>
    /// 当前点击次数
    /// </summary>
    private int clickCount = 0;
    /// <summary>
    /// 是否可以继续点击
    /// </summary>
    private bool canContinueClick = true;
    /// <summary>
    /// 敲碎玻璃音效名称列表
    /// </summary>
    private List<string> smashGlassMusicNameList = new List<string>()
    {
        "Music/2 ChapterTwo/Section 3/The sound of broken glass",
        "Music/2 ChapterTwo/Section 3/The sound of broken glass2"
    };
    /// <summary>
    /// 回调函数
    /// </summary>
    private Util.NoneParamFunction callback;
    /// <summary>
    /// 磁力门中间插入信息
    /// </summary>
    private ManeticGateMidMsgInfo maneticGateMidMsgInfo;
    private void Start()
    {
        maneticGateMidMsgInfo = (ManeticGateMidMsgInfo)GameController.manager.midMsgInfoDict["magneticGate"];
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // Clicks are ignored while clicking is disabled, while the previous stage is still
        // animating, or once every sprite has been shown; with three sprites the fourth click
        // stops here.
        if (!canClick || clickCount >= changeSprites.Count || !canContinueClick)
        {
            return;
        }
        canContinueClick = false;
        // Random.Range with int bounds excludes the upper bound, so this picks index 0 or 1.
        SoundManager.instance.PlayEffect(smashGlassMusicNameList[UnityEngine.Random.Range(0, 2)]);
        PlayBreakGlassAnim();
    }
    /// <summary>
    /// 播放破碎动画
    /// </summary>
    async private void PlayBreakGlassAnim()
    {
        glassImage.DOFade(1f, 0);
        glassImage.sprite = changeSprites[clickCount];
        // The stored value is the index of the sprite now shown, taken before the counter moves
        // on.
        maneticGateMidMsgInfo.glassInfoDict[index] = clickCount;
        clickCount++;
        await UniTask.Delay(TimeSpan.FromSeconds(0.38f));
        canContinueClick = true;
        // Example: with three sprites, clicks show sprites 0, 1 and 2; after the third click
        // clickCount is 3 and the callback fires once the delay ends.
        if (clickCount >= changeSprites.Count)
        {
            callback?.Invoke();
        }
    }
    /// <summary>
    /// 设置内容
    /// </summary>
    /// <param name="callback"></param>
    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }
    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="count"></param>
    public void SetState(int count)
    {
        clickCount = count;
        glassImage.DOFade(1f, 0);
        glassImage.sprite = changeSprites[count];
    }
    /// <summary>
    /// 设置点击状态
    /// </summary>
    /// <param name="canClick"></param>
    public void SetClickState(bool canClick)
    {
        this.canClick = canClick;
    }
}
