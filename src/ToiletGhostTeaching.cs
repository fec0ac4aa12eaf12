/*
 * Loops a key-press prompt while enabled: a mask grows, an arrow flashes while the key sprite
 * shows its pressed frame, then the mask shrinks and the heart material pulses a fish-eye amount.
 * OnEnable resets the visuals and starts the loop, and OnDisable stops it through Cancel. Sprites
 * come from the list matching GameController's operating mode, so each list needs an idle frame at
 * [0] and a pressed frame at [1].
 */
using DG.Tweening;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using System;

public class ToiletGhostTeaching : MonoBehaviour
{
    public Image circleFrame;//计算位置的圆圈
    public Image circleMask;//画动的遮罩
    public Image heartImage;

    public Image spaceImage;
    public Image arrowImage;
    public List<Sprite> spaceSpriteList;

    public List<Sprite> aSpriteList;
    private List<Sprite> curSpriteList = new List<Sprite>();
    private bool isAnimation;

    private CancellationTokenSource cts = new CancellationTokenSource();

    void OnEnable()
    {
        circleMask.transform.DOScale(0, 0);
        spaceImage.sprite = spaceSpriteList[0];
        arrowImage.DOFade(0, 0);

        isAnimation = true;
        Animation();

        if (GameController.manager.operatingMode == OperatingMode.Standalone)
        {
            spaceImage.sprite = spaceSpriteList[0];
        }
        else
        {
            // Overrides the earlier reset so the first idle frame matches the current mode.
            spaceImage.sprite = aSpriteList[0];
        }
    }

    void OnDisable()
    {
        Cancel();
    }

    private async void Animation()
    {
        // The token is captured once, so this run stays bound to the source that existed when it
        // started, even after Cancel replaces cts.
        CancellationToken token = cts.Token;
        try
        {
            while (isAnimation)
            {
                // Tweens awaited with the token are killed on cancel. The Delay waits take no
                // token, so a stop is noticed only at a tween await or at the isAnimation check.
                await circleMask.transform.DOScale(1f, 1f).SetEase(Ease.OutExpo).ToUniTask(TweenCancelBehaviour.Kill, token);
                arrowImage.DOFade(1, 0.1f).SetEase(Ease.Linear);
                await UniTask.Delay(TimeSpan.FromSeconds(0.1f));
                // The mode is read again on every pass, so a mode change while the prompt is shown
                // switches the sprite set.
                if (GameController.manager.operatingMode == OperatingMode.Standalone)
                {
                    curSpriteList = spaceSpriteList;
                }
                else
                {
                    curSpriteList = aSpriteList;
                }
                spaceImage.sprite = curSpriteList[1];
                await UniTask.Delay(TimeSpan.FromSeconds(0.1f));
                arrowImage.DOFade(0, 0.1f).SetEase(Ease.Linear);

                if (GameController.manager.operatingMode == OperatingMode.Standalone)
                {
                    curSpriteList = spaceSpriteList;
                }
                else
                {
                    curSpriteList = aSpriteList;
                }
                spaceImage.sprite = curSpriteList[0];
                // The 0.4-second heart pulse starts when the shrink completes and is not awaited,
                // so it plays while the next pass's grow begins.
                await circleMask.transform.DOScale(0, 1f).SetEase(Ease.InExpo).OnComplete(() =>
                {
                    var seq = DOTween.Sequence();
                    seq.Append(heartImage.material.DOFloat(0.25f, "_FishEyeUvAmount", 0.2f).SetEase(Ease.OutExpo));
                    seq.Append(heartImage.material.DOFloat(0, "_FishEyeUvAmount", 0.2f).SetEase(Ease.InExpo));
                    seq.Play().WithCancellation(token);
                }).ToUniTask(TweenCancelBehaviour.Kill, token);
            }
        }
        catch (Exception)
        {

        }
    }

    private void Cancel()
    {
        // The token source is recreated after cancelling, so a loop started on the next enable
        // gets a live token.
        isAnimation = false;
        cts.Cancel();
        cts.Dispose();
        cts = new CancellationTokenSource();
    }
}
