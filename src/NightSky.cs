/*
 * Runs a scripted night-sky scene on a scroll view. Dialogs and scroll tweens play first, then the
 * player clicks a star, and after the star group draws and links its lines the character images
 * swap and a tips button appears. The tips button, or Action1 while it is visible, opens a gift
 * page. A later GiftMessage reverses the image swap, scrolls upward, shows the loading UI and
 * chapter title, and loads scene "305". The shared canClickStar flag decides whether Action1 input
 * goes to the star or to the tips button.
 */
using System;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NightSky : MonoBehaviour
{
    public StarGroup starGroup;
    public ScrollRect scrollRect;
    public Image ppBackImage;
    public Image ppSideImage;
    public Image zcyBackImage;
    public Image zcySideImage;
    public Image ylBackImage;
    public Image ylSideImage;
    public Button clickTipsBtn;
    
    /// <summary>
    /// True only between the second dialog and the DrawStar callback; while true, Action1 press and
    /// release go to the star's ClickSelf and EndClick.
    /// </summary>
    private bool canClickStar;
    KeystrokeLayer layer;
    /// <summary>
    /// Kept so OnDestroy can unsubscribe, which stops the handler from running against a destroyed
    /// component.
    /// </summary>
    private TinyMessenger.TinyMessageSubscriptionToken token;

    private void Start()
    {
        PlayNightSpeak();
        // The handler is async, so the hub call returns at once; the awaits keep its steps in
        // order, with the loading UI covering the scene before it switches.
        token = QA.msgHub.Subscribe<GiftMessage>(async (m) =>
        {
            Debug.LogError("对话完毕后，此处bgm变为诡异版本");
            ppBackImage.gameObject.SetActiveFast(true);
            await ppSideImage.DOFade(0, 0.8f).SetEase(Ease.Linear);
            ppSideImage.gameObject.SetActiveFast(false);
            await ppBackImage.DOFade(1, 0.8f).SetEase(Ease.Linear);
            zcyBackImage.gameObject.SetActiveFast(false);
            zcyBackImage.gameObject.SetActiveFast(true);
            zcySideImage.gameObject.SetActiveFast(false);
            ylBackImage.gameObject.SetActiveFast(true);
            ylSideImage.gameObject.SetActiveFast(false);
            GameController.manager.storyUI.Hide();
            await DOTween.To(() => scrollRect.verticalNormalizedPosition, (x) => scrollRect.verticalNormalizedPosition = x,
                    1.02f, 7f)
                .SetEase(Ease.Linear);
            await GameController.manager.sceneLoadingUI.AsyncShow(0.2f);
            SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 2/XIXIlianx");
            QA.interfaceUIMan.HideAllPage(null);
            GameController.manager.envInfo.UnRegisterModelState("ElectricBrakeLight");
            QA.taskMan.AddTaskId(300521);
            GameController.manager.operatingTipsUI.SetShowState(true);
            await GameController.manager.titleUI.AsyncPlayFadeTween(TitleType.ChapterFour);
            await UniTask.Delay(TimeSpan.FromSeconds(1));
            QA.sceneLoadMan.LoadScene("", "305", -1, false);
            await UniTask.Delay(TimeSpan.FromSeconds(1.2f));
            GameUI.instance.ShowBackpackBtn = true;
            await GameController.manager.sceneLoadingUI.AsyncHide();
            // Fades the effect to volume 0 over 0.5 seconds and stops it in the completion
            // callback, so it ends before the background music starts.
            SoundManager.instance.ChangeEffectVolume("Music/3 ChapterThree/Section 3/Star Connection", 0f, 0.5f,
                () => { SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 3/Star Connection"); },
                Ease.Linear);
            SoundManager.instance.PlayMusic("Music/5 Background/3tansuo", 1f);
            GameController.manager.steamAchi.UnlockAchievements("Moon On The Beams");
        });
    }

    void OnEnable()
    {
        // Runs on every enable and blocks star clicks until the dialog sequence turns them on.
        GameUI.instance.ShowBackpackBtn = false;
        canClickStar = false;
        // Setup is deferred until the predicate finds a base UI layer above this transform, since
        // input registration needs that layer.
        Util.DelayExecuteByMono(this,
            () =>
            {
                layer = KeystrokeManager.FindBaseUILayer(transform);
                QA.interfaceUIMan.SetExitState(false, layer);
                GameController.manager.operatingTipsUI.SetShowState(false);
                layer.RegisterHandle(InControl.InputControlType.Action1,
                    (input) =>
                    {
                        // Star clicks take priority; tips are reached only when star clicking is
                        // off and the button is active in the hierarchy.
                        if (canClickStar)
                        {
                            starGroup.star.ClickSelf();
                        }
                        else if (clickTipsBtn.gameObject.activeInHierarchy)
                        {
                            ClickTips();
                        }
                    }, (input) =>
                    {
                        if (canClickStar)
                        {
                            starGroup.star.EndClick();
                        }
                    }
                );
            },
            () => { return KeystrokeManager.FindBaseUILayer(transform) != null; });
    }

    /// <summary>
    /// Declared async void, so Start does not wait for it; the rest of the sequence continues
    /// through awaits and nested callbacks.
    /// </summary>
    async void PlayNightSpeak()
    {
        // Starts near the bottom (0.1), so the tween to 1.02 scrolls upward over 3.5 seconds.
        scrollRect.verticalNormalizedPosition = 0.1f;
        await GameController.manager.sceneLoadingUI.AsyncHide();
        await UniTask.Delay(TimeSpan.FromSeconds(1.2));
        await QA.dialogUI.AsyncShowDialog(500502);
        await DOTween.To(() => scrollRect.verticalNormalizedPosition, (x) => scrollRect.verticalNormalizedPosition = x,
                1.02f, 3.5f)
            .SetEase(Ease.Linear);
        await UniTask.Delay(TimeSpan.FromSeconds(0.8));
        await QA.dialogUI.AsyncShowDialog(500503);
        canClickStar = true;
        starGroup.DrawStar(() =>
        {
            GameObject.Find("CakeLight").transform.GetChild(0).gameObject.SetActiveFast(false);
            GameController.manager.envInfo.UnRegisterModelState("CakeLight");
            GameController.manager.steamAchi.UnlockAchievements("Unspoken Agreement");
            // Turned off before LinkLine so Action1 no longer reaches the star during the line
            // animation.
            canClickStar = false;
            starGroup.LinkLine(async () =>
            {
                await QA.dialogUI.AsyncShowDialog(500504);
                // Scrolls back to 0.1 over 2.8 seconds through the getter and setter below.
                await DG.Tweening.DOTween.To(GetMoveDistance, SetMoveDistance, 0.1f,
                    2.8f).SetEase(Ease.Linear);
                //太棒了
                await UniTask.Delay(TimeSpan.FromSeconds(0.8));
                //深夜
                await ppBackImage.DOFade(0, 0.8f).SetEase(Ease.Linear);
                ppBackImage.gameObject.SetActiveFast(false);
                await ppSideImage.DOFade(1, 0.8f).SetEase(Ease.Linear);
                //蜡烛熄灭
                zcyBackImage.gameObject.SetActiveFast(false);
                zcySideImage.gameObject.SetActiveFast(true);
                await UniTask.Delay(TimeSpan.FromSeconds(0.38));
                //引力湮灭
                ylBackImage.gameObject.SetActiveFast(false);
                ylSideImage.gameObject.SetActiveFast(true);
                await QA.dialogUI.AsyncShowDialog(500505);
                clickTipsBtn.gameObject.SetActiveFast(true);
                // ClickTips hides the button, so the listener fires only while it is shown.
                clickTipsBtn.onClick.AddListener(ClickTips);
            });
        });
    }

    float GetMoveDistance() => scrollRect.verticalNormalizedPosition;
    void SetMoveDistance(float x) => scrollRect.verticalNormalizedPosition = x;
    
    void ClickTips()
    {
        // The scene continues only when a GiftMessage reaches the handler registered in Start.
        QA.interfaceUIMan.ShowPage("ChapterThreeGift");
        clickTipsBtn.gameObject.SetActiveFast(false);
        GameController.manager.envInfo.RegisterModelState("ChuanC_cc_PP", true);
        GameController.manager.envInfo.RegisterModelState("ChuanC_cc_YL", true);
    }

    void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    }
}
