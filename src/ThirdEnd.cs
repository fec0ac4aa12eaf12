/*
 * Plays a scripted cutscene as a chain of storyboard steps. Start hides helper UI, makes the mask
 * opaque and adds a Beautify component to the UICamera object, then starts Step1 once the loading
 * UI has hidden. Each step fades storyboard CanvasGroups and animates RectTransforms with DOTween.
 * Control passes on through dialog completion callbacks, Invoke, or awaited tweens and delays, and
 * ends in Step6, which loads scene "301" and unlocks an achievement. The HandMove loops started in
 * Step3 share cts, which StopHandMove cancels in Step4 and OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using Cysharp.Threading.Tasks;
using System;
using System.Threading;
using BeautifyEffect;

public class ThirdEnd : MonoBehaviour
{
    /// <summary>
    /// Indexed 0 to 5 by the steps, so it needs at least six entries, each with a CanvasGroup and a
    /// RectTransform.
    /// </summary>
    public List<GameObject> storyBoardList;
    /// <summary>
    /// Faded to 1 to hide the switch between storyboards and back to 0 to reveal the next one.
    /// </summary>
    public Image maskImage;

    public RectTransform zcyRTStep6;
    public RectTransform zcyRTStep1;

    public List<RectTransform> handListStep2;

    public RectTransform zypHandRTStep3;
    public List<RectTransform> zcyListStep3;
    public List<RectTransform> handListStep3;

    public List<CanvasGroup> zypListStep6;

    /// <summary>
    /// Added at runtime in Start; Step3 tweens its bloom, and Step4 and Step5 tween its vignetting
    /// blink.
    /// </summary>
    Beautify beautify;

    /// <summary>
    /// Both completion callbacks in Step3 can call Step3Next, so this flag lets its body run only
    /// once.
    /// </summary>
    bool isPlayStep3Next;

    /// <summary>
    /// One source shared by every HandMove loop. Step3 replaces it, and StopHandMove cancels,
    /// disposes and clears it.
    /// </summary>
    CancellationTokenSource cts;

    KeystrokeLayer layer;

    private void OnEnable()
    {
        SoundManager.instance.ChangeMusicVolume(0f, 1f);
        // The layer found here is the one whose exit state is turned off and which OnDisable
        // removes.
        layer = KeystrokeManager.FindBaseUILayer(this.transform);
        QA.interfaceUIMan.SetExitState(false, layer);
    }

    private void OnDisable()
    {
        QA.keystrokeMan.RemoveLayer(layer);
    }

    private void OnDestroy()
    {
        StopHandMove();
    }

    private void StopHandMove()
    {
        // Clearing cts after disposal lets this run again from Step3, Step4 and OnDestroy without
        // touching a disposed source.
        if (cts == null)
            return;
        cts.Cancel();
        cts.Dispose();
        cts = null;
    }


    void Start()
    {
        QA.operatingTipsUI.SetShowState(false);
        QA.virtualMouseUI.SetShowState(false);
        // A zero-duration fade sets the mask opaque at once, so the scene starts covered.
        maskImage.DOFade(1f, 0);
        beautify = GameObject.Find("UICamera").AddComponent<Beautify>();
        beautify.enabled = true;
        GameController.manager.sceneLoadingUI.Hide(() =>
        {
            Util.DelayExecuteWithSecond(0.6f, () =>
                {
                    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/KBsodsal");
                });
            // Step1 is invoked by name 0.5 s after the loading UI hides, and the sound effect
            // follows at 0.6 s.
            Invoke("Step1", 0.5f);
        });
    }

    async private void Step1()
    {
        // Waits 1.5 s, shows storyboard 0 instantly, fades the mask out over 1 s, then starts
        // dialog 500417. Its completion goes to DelayStep2, while the 15 s pan and zoom run on
        // their own.
        await UniTask.Delay(TimeSpan.FromSeconds(1.5f));
        storyBoardList[0].GetComponent<CanvasGroup>().DOFade(1, 0f).SetEase(Ease.Linear);
        await maskImage.DOFade(0, 1).ToUniTask();
        QA.dialogUI.ShowDialog(500417, DelayStep2);

        RectTransform rk0 = storyBoardList[0].GetComponent<RectTransform>();
        float talkTime = 15f;
        float moveTime = 12f;
        rk0.DOAnchorPos(Vector2.zero, talkTime).SetEase(Ease.Linear);
        zcyRTStep1.DOAnchorPos(new Vector2(287, 0), moveTime).SetEase(Ease.Linear);
        await rk0.DOScale(1f, talkTime).SetEase(Ease.Linear).ToUniTask();
    }

    private void DelayStep2()
    {
        // Step2 starts 2 s after dialog 500417 ends.
        Invoke("Step2", 2f);
    }

    //发话
    async private void Step2()
    {
        storyBoardList[0].GetComponent<CanvasGroup>().DOFade(0f, 1).SetEase(Ease.Linear);//短片
        storyBoardList[1].GetComponent<CanvasGroup>().DOFade(1, 1).SetEase(Ease.Linear);//故事板

        RectTransform rk1 = storyBoardList[1].GetComponent<RectTransform>();
        float talkTime = 20f;
        QA.dialogUI.ShowDialog(500418, () =>
        {
            //手 竖向出现
            float moveVTime = 3f;
            for (int i = 0; i < handListStep2.Count; i++)
            {
                // The first and last hands slide to x 0 and the others to y 0, all over 3 s. Step3
                // follows 4 s (moveVTime + 1) after dialog 500418 ends, in real time.
                if (i == 0 || i == handListStep2.Count - 1)
                    handListStep2[i].DOAnchorPosX(0, moveVTime);
                else
                    handListStep2[i].DOAnchorPosY(0, moveVTime);
            }
            Util.DelayExecuteWithSecondsRealtime(moveVTime + 1, Step3);
        });
        // The pan and zoom start right away and don't wait for the dialog.
        rk1.DOAnchorPosY(-101, talkTime).SetEase(Ease.Linear);
        await rk1.DOScale(1.4f, talkTime).SetEase(Ease.Linear).ToUniTask();
    }

    async private void Step3()
    {
        bool talkFinish = false;
        bool moveFinish = false;
        //视频隐藏
        storyBoardList[1].GetComponent<CanvasGroup>().DOFade(0, 1).SetEase(Ease.Linear);
        //帐篷出现
        storyBoardList[2].GetComponent<CanvasGroup>().DOFade(1, 1).SetEase(Ease.Linear);
        
        //手 横移
        StopHandMove();
        // StopHandMove above ends any earlier loops before this new source is made.
        cts = new CancellationTokenSource();
        for (int i = 0; i < handListStep3.Count; i++)
        {
            // Not awaited, so every hand loops at the same time.
            HandMove(handListStep3[i], cts);
        }
        //帐篷横移
        RectTransform storyBoard2RT = storyBoardList[2].GetComponent<RectTransform>();
        storyBoard2RT.DOScale( 1.4f, 30f).SetEase(Ease.Linear);
        storyBoard2RT.DOAnchorPos(new Vector2(-141, 78), 30f).SetEase(Ease.Linear);
        //zyp字幕
        float talkTime = 8f;
        float fadeTime = 0.4f;
        zcyListStep3[0].DOAnchorPos(new Vector2(446, -124), talkTime).SetEase(Ease.Linear);
        // Waits 8 - 0.4 = 7.6 s, so the 0.4 s subtitle swap below ends just as the first
        // subtitle's 8 s move does.
        await UniTask.Delay(TimeSpan.FromSeconds(talkTime - fadeTime));
        //zyp有动作路线图
        zypHandRTStep3.DOAnchorPos(new Vector2(12, -128), talkTime*2).SetEase(Ease.Linear);
        // A move of 8 + 0.4 = 8.4 s. Step3Next is triggered by whichever comes second, this
        // completion or the end of dialog 500512.
        zcyListStep3[1].DOAnchorPos(new Vector2(388, -276), talkTime + fadeTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            moveFinish = true;
            if (moveFinish && talkFinish)
                Step3Next();
        });
        //字幕替换
        zcyListStep3[0].GetComponent<Image>().DOFade(0, fadeTime).SetEase(Ease.Linear);
        await zcyListStep3[1].GetComponent<Image>().DOFade(1, fadeTime).SetEase(Ease.Linear).ToUniTask();

        //bloom 升起
        beautify.bloom = true;
        // Raises bloomIntensity from its current value to 0.26 over 8 s.
        DOTween.To(() => beautify.bloomIntensity,
                    (x) => beautify.bloomIntensity = x,
                    0.26f, talkTime)
                    .SetEase(Ease.Linear);

        //zyp语音
        QA.dialogUI.ShowDialog(500512, () =>
        {
            talkFinish = true;
            if (moveFinish && talkFinish)
                Step3Next();
        });
    }

    async private void Step3Next()
    {
        if (isPlayStep3Next)
            return;
        isPlayStep3Next = true;
        //字幕替换
        float handmovetime = 8f;
        float fadeTime = 0.4f;
        zcyListStep3[1].GetComponent<Image>().DOFade(0, fadeTime).SetEase(Ease.Linear);
        zcyListStep3[2].GetComponent<Image>().DOFade(1, fadeTime).SetEase(Ease.Linear);

        // Waits 7.5 s for subtitle 2's move, then 2 s for the mask to go opaque, then calls Step4.
        await zcyListStep3[2].DOAnchorPos(new Vector2(376, 68), handmovetime - 0.5f).SetEase(Ease.Linear).ToUniTask();
        //mask出现
        await maskImage.DOFade(1, 2f).SetEase(Ease.Linear).ToUniTask();

        Step4();
    }

    async private void Step4()
    {
        // Hides storyboard 2 at once while the mask still covers it.
        storyBoardList[2].GetComponent<CanvasGroup>().DOFade(0, 0).SetEase(Ease.Linear);
        StopHandMove();
        //弹回故事板3
        await storyBoardList[3].GetComponent<CanvasGroup>().DOFade(1, 0).SetEase(Ease.Linear).ToUniTask();

        await UniTask.Delay(TimeSpan.FromSeconds(2f));

        //mask消失
        beautify.vignettingBlink = 1f;
        beautify.vignetting = true;
        maskImage.DOFade(0, 0f).SetEase(Ease.Linear);
        //眨眼
        await DOTween.To(() => beautify.vignettingBlink,
                    (x) => beautify.vignettingBlink = x,
                    0.5f, 1f)
                    .SetEase(Ease.Linear).ToUniTask();
       
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        //计算机 可视化界面出现
        await DOTween.To(() => beautify.vignettingBlink,
                    (x) => beautify.vignettingBlink = x,
                    1f, 1f)
                    .SetEase(Ease.Linear).ToUniTask();
        Step5();
    }

    async private void Step5()
    {
        storyBoardList[3].GetComponent<CanvasGroup>().DOFade(0, 0).SetEase(Ease.Linear);

        await storyBoardList[4].GetComponent<CanvasGroup>().DOFade(1, 0).SetEase(Ease.Linear).ToUniTask();

        await UniTask.Delay(TimeSpan.FromSeconds(2f));

        // Step5 takes the blink value to 0 over 1 s, then waits 2 s before fading the mask in.
        await DOTween.To(() => beautify.vignettingBlink,
                    (x) => beautify.vignettingBlink = x,
                    0, 1f)
                    .SetEase(Ease.Linear).ToUniTask();

        await UniTask.Delay(TimeSpan.FromSeconds(2f));

        await maskImage.DOFade(1, 1f).ToUniTask();

        Step6();
    }

    async private void Step6()
    {
        storyBoardList[4].GetComponent<CanvasGroup>().DOFade(0, 0).SetEase(Ease.Linear);

        await storyBoardList[5].GetComponent<CanvasGroup>().DOFade(1, 0).SetEase(Ease.Linear).ToUniTask();

        await UniTask.Delay(TimeSpan.FromSeconds(2f));

        await maskImage.DOFade(0, 1f).ToUniTask();

        //zyp Start
        RectTransform rk = storyBoardList[5].GetComponent<RectTransform>();
        float talkTime = 15f;
        // No ease is set here, so this scale uses the DOTween default.
        rk.DOScale(1f, talkTime);
        zcyRTStep6.DOAnchorPos(new Vector2(569, 86), talkTime).SetEase(Ease.Linear);
        //字幕
        await UniTask.Delay(TimeSpan.FromSeconds(4f));
        // Starts 4 s after the pan. The following 15 s wait brings the mask fade to 19 s in, after
        // both 15 s tweens have ended.
        zypListStep6[0].DOFade(0, 8f).SetEase(Ease.Linear);
        await UniTask.Delay(TimeSpan.FromSeconds(talkTime));

        //zcy End
        await maskImage.DOFade(1, 1f).ToUniTask();
        GameController.manager.sceneLoadingUI.Show();

        //停止所有循环音效
        await UniTask.Delay(TimeSpan.FromSeconds(3f));
        SoundManager.instance.StopAllEffect();
        SoundManager.instance.UnRegisterAllLoopEffect();

        // Chapter and section are set before the scene load begins.
        GameController.manager.envInfo.curChapter = 100004;
        GameController.manager.envInfo.curSection = 200014;
        await QA.sceneLoadMan.WaitForLoadScene("", "301");

        // After the load this page is hidden and the backpack button is restored.
        QA.interfaceUIMan.HidePage("ChapterTwoThirdEnd");
        GameUI.instance.ShowBackpackBtn = true;

        GameController.manager.steamAchi.UnlockAchievements("Nothing But Trouble");
    }

    /// <summary>
    /// Moves the hand down to a random y between -80 and -30, then up to between -10 and 0. Each
    /// leg takes 2.1–2.6 s and is followed by a 0.15 s pause. Only the tweens and the loop check
    /// take the token, so a cancel during a pause is seen at the next tween.
    /// </summary>
    async void HandMove(RectTransform handTransform, CancellationTokenSource cts)
    {
        try
        {
            while (!cts.IsCancellationRequested)
            {
                float moveTime = UnityEngine.Random.Range(2.1f, 2.6f);
                await handTransform.DOAnchorPosY(UnityEngine.Random.Range(-30f, -80f), moveTime).SetEase(Ease.Linear).ToUniTask(cancellationToken: cts.Token);
                await UniTask.Delay(TimeSpan.FromSeconds(0.15f));
                moveTime = UnityEngine.Random.Range(2.1f, 2.6f);
                await handTransform.DOAnchorPosY(UnityEngine.Random.Range(-10f, 0f), moveTime).SetEase(Ease.Linear).ToUniTask(cancellationToken: cts.Token);
                await UniTask.Delay(TimeSpan.FromSeconds(0.15f));
            }
        }
        catch (Exception ex)
        {
            // Canceling makes the awaited tween throw. Any exception lands here, is logged and
            // ends this loop.
            Debug.Log("取消HandMove");
        }
        
    }
}
