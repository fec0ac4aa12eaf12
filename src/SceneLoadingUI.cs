/*
 * Provides a full-screen fade mask built from a CanvasGroup and an Image. Show and AsyncShow tween
 * alpha up to 1 and block input from the first frame. Hide and AsyncHide tween it down and then
 * release input. The callback overloads and awaitable overloads share the same steps. Every tween
 * uses SetUpdate(true), so it runs even while Time.timeScale is 0. The color overloads tint the
 * image first, and each finished hide resets the tint to black.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SceneLoadingUI : MonoBehaviour
{
    /// <summary>
    /// Duration used whenever a time argument is left at -1.
    /// </summary>
    private float              fadeTime = 1f;

    public Image               image;
    public CanvasGroup         cg;

    // 异步分帧加载状态 用于动作序列播放过程中判断
    public bool                isInLoading;

    #region 遮罩

    public void Show(Color color, Util.NoneParamFunction callback = null, float time = -1f)
    {
        image.color = color;
        Show(callback, time);
    }

    /// <summary>
    /// -1 is the sentinel for fadeTime; for example, time 0.5 gives a half-second fade. With the
    /// defaults, the callback runs about 1.38 s after the call, once the mask is opaque plus 0.38
    /// real seconds.
    /// </summary>
    public void Show(Util.NoneParamFunction callback = null, float time = -1)
    {
        var t = fadeTime;
        cg.interactable = true;
        cg.blocksRaycasts = true;
        if (!Mathf.Approximately(time, -1)) t = time;
        isInLoading = true;
        // The tween starts from the current alpha, so a show over a half-faded mask still takes
        // the full t to reach 1.
        var ot = DOTween.To(() => cg.alpha, x => cg.alpha = x, 1, t).SetUpdate(true).SetEase(Ease.Linear);
        ot.OnComplete(() =>
        {
            Util.DelayExecuteWithSecondsRealtime(0.38f, () => callback?.Invoke());
        });
    }

    public async UniTask AsyncShow(float time = -1)
    {
        var t              = fadeTime;
        var isAsyncWaiting = false;
        cg.interactable = true;
        cg.blocksRaycasts = true;
        if (!Mathf.Approximately(time, -1)) t = time;
        isInLoading = true;
        var ot = DOTween.To(() => cg.alpha, x => cg.alpha = x, 1, t).SetUpdate(true).SetEase(Ease.Linear);
        ot.OnComplete(() =>
        {
            // isAsyncWaiting is a captured local that only this delayed action sets; WaitUntil
            // polls it each frame.
            Util.DelayExecuteWithSecondsRealtime(0.38f, () => { isAsyncWaiting = true; });
        });

        await UniTask.WaitUntil(() => isAsyncWaiting);
    }

    public async UniTask AsyncShow(Color color, float time = -1)
    {
        image.color = color;
        await AsyncShow(time);
    }

    public void Hide(Color color, Util.NoneParamFunction callback = null, float time = -1, float alpha = 0f)
    {
        image.color = color;
        Hide(callback, time, alpha);
    }

    /// <summary>
    /// alpha lets the mask stop partly visible, yet on completion input is still released and
    /// isInLoading cleared.
    /// </summary>
    public void Hide(Util.NoneParamFunction callback = null, float time = -1, float alpha = 0f)
    {
        var t = fadeTime;
        if (!Mathf.Approximately(time, -1)) t = time;
        var ot = DOTween.To(() => cg.alpha, x => cg.alpha = x, alpha, t).SetUpdate(true).SetEase(Ease.Linear);
        ot.OnComplete(() =>
        {
            // The callback runs before the reset below, so it still sees isInLoading true and the
            // tint that was passed in.
            callback?.Invoke();
            isInLoading     = false;
            cg.interactable = false;
            cg.blocksRaycasts = false;
            image.color     = Color.black;
        });
    }

    /// <summary>
    /// Unlike Show, this adds no 0.38 s delay and resumes on the first frame after the tween
    /// completes.
    /// </summary>
    public async UniTask AsyncHide(float time = -1, float alpha = 0f)
    {
        var t              = fadeTime;
        var isAsyncWaiting = false;
        if (!Mathf.Approximately(time, -1)) t = time;
        var ot = DOTween.To(() => cg.alpha, x => cg.alpha = x, alpha, t).SetUpdate(true).SetEase(Ease.Linear);
        ot.OnComplete(() =>
        {
            isInLoading        = false;
            cg.interactable    = false;
            cg.blocksRaycasts  = false;
            isAsyncWaiting     = true;
            image.color        = Color.black;
        });

        await UniTask.WaitUntil(() => isAsyncWaiting);
    }

    #endregion
}
