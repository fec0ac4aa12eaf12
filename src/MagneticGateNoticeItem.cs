/*
 * Runs a paper notice that flaps in the wind and is torn off by clicks. A coroutine alternates
 * language-specific wind sprites until the first accepted click. A notice with canClickNum of 1
 * fades out in one tear; otherwise the first tear reveals a broken image and the second removes
 * the object. Each tear saves its count under index in the shared magnetic-gate info, the removing
 * tear reports index through intCallback, and SetState rebuilds the look from a saved count.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MagneticGateNoticeItem : BasePointer
{
    public int index;
    /// <summary>
    /// 可点击次数
    /// </summary>
    public int canClickNum;
    /// <summary>
    /// notice图片
    /// </summary>
    public Image noticeImage;
    /// <summary>
    /// broken notice图片
    /// </summary>
    public Image brokenNoticeImage;
    /// <summary>
    /// 回调函数int型参数
    /// </summary>
    public Util.IntParamFunction intCallback;
    /// <summary>
    /// 中文Wind动效图片
    /// </summary>
    public List<Sprite> windSpriteList;
    /// <summary>
    /// 英文Wind动效图片
    /// </summary>
    public List<Sprite> windENSpriteList;
    /// <summary>
    /// 是否可以点击
    /// </summary>
    public bool canClick;
    /// <summary>
    /// 已经点击的次数
    /// </summary>
    private int hasClickCount = 0;
    /// <summary>
    /// 当前Wind动效图片
    /// </summary>
    private List<Sprite> curWindeSpriteList = new List<Sprite>();

    /// <summary>
    /// 磁力门中间插入信息
    /// </summary>
    private ManeticGateMidMsgInfo maneticGateMidMsgInfo;
    private void OnEnable()
    {
        // Chinese variants use windSpriteList and English uses windENSpriteList; any other
        // language leaves the list as it was, empty by default, so Start skips the wind loop.
        switch (I18NManager.instance.curLanguage.ToString())
        {
            case "cn":
            case "tw":
                curWindeSpriteList = windSpriteList;
                break;
            case "en":
                curWindeSpriteList = windENSpriteList;
                break;
        }
    }
    private void Start()
    {
        if (curWindeSpriteList.Count > 0)
        {
            // OnEnable runs before Start, so the language list is already chosen here; starting
            // the coroutine by name is what lets StopCoroutine with the same string end it.
            this.StartCoroutine("PlayWindAnim");
        }
        maneticGateMidMsgInfo = (ManeticGateMidMsgInfo)GameController.manager.midMsgInfoDict["magneticGate"];
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // Clicks past canClickNum are dropped; with canClickNum 2, a third click stops here.
        if (!canClick || hasClickCount >= canClickNum)
        {
            return;
        }
        StopCoroutine("PlayWindAnim");
        PlayTearAnim();
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Tear paper");
    }
    /// <summary>
    /// 播放撕扯动画
    /// </summary>
    async private void PlayTearAnim()
    {
        hasClickCount++;
        if (canClickNum == 1)
        {
            await noticeImage.DOFade(0, 0.5f);
            noticeImage.gameObject.SetActiveFast(false);
            intCallback?.Invoke(index);
        }
        else
        {
            // First of two tears: the notice fades out while the broken image fades in, both over
            // 0.5 s and without waiting.
            if (hasClickCount < 2)
            {
                noticeImage.DOFade(0, 0.5f);
                brokenNoticeImage.DOFade(1f, 0.5f);
            }
            else
            {
                await brokenNoticeImage.DOFade(0, 0.5f);
                gameObject.SetActiveFast(false);
                intCallback?.Invoke(index);
            }
        }
        // For a one-tear notice this write happens only after the 0.5 s fade has finished.
        maneticGateMidMsgInfo.noticeInfoDict[index] = hasClickCount;
    }
    /// <summary>
    /// 播放风飘动画
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayWindAnim()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            // Swaps between the first two sprites every 0.2 s, a 0.4 s cycle, until stopped.
            noticeImage.sprite = curWindeSpriteList[0];
            yield return new WaitForSeconds(0.2f);
            noticeImage.sprite = curWindeSpriteList[1];
        }
    }
    /// <summary>
    /// 设置内容
    /// </summary>
    /// <param name="intCallback"></param>
    public void SetContent(Util.IntParamFunction intCallback = null)
    {
        this.intCallback = intCallback;
    }
    /// <summary>
    /// 设置点击状态
    /// </summary>
    /// <param name="canClick"></param>
    public void SetClickState(bool canClick)
    {
        this.canClick = canClick;
    }
    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="count"></param>
    public void SetState(int count)
    {
        hasClickCount = count;
        if (canClickNum == 1)
        {
            if (hasClickCount == 1)
            {
                gameObject.SetActiveFast(false);
            }
        }
        else
        {
            if (hasClickCount == 1)
            {
                // Matches the look after the first of two tears: the notice is transparent and the
                // broken image opaque.
                noticeImage.color = Util.GetColorFromString("#FFFFFF", 0f);
                brokenNoticeImage.color = Util.GetColorFromString("#FFFFFF", 1f);
            }
            else if (hasClickCount == 2)
            {
                gameObject.SetActiveFast(false);
            }
        }
    }
    private void OnDisable()
    {
        StopCoroutine("PlayWindAnim");
    }
}
