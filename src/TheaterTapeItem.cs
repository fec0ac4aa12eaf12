/*
 * Shows a tape being loaded, then its two hole images spinning. A static flag from the shared
 * "theaterTape" message info records that loading happened. A re-enabled item with the flag set
 * jumps straight to the loaded pose and spins. OnDestroy kills both spin tweens.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static Util;

public class TheaterTapeItem : MonoBehaviour
{
    public Image tapeIamge;
    public Image leftHole;
    public Image rightHole;
    public Transform target;
    public GameObject tapeOpen;
    public GameObject tapeClose;
    public CanvasGroup tapeCanvasGroup;

    private Tween leftHoleRotation;
    private Tween rightHoleRotation;

    /// <summary>
    /// Static, so every item shares one reference, reloaded on each enable.
    /// </summary>
    static CommonMidMsgInfo<bool> theaterTapeMidMsgInfo;
    void OnEnable()
    {
        theaterTapeMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("theaterTape");
        if (theaterTapeMidMsgInfo.key)
        {
            tapeCanvasGroup.alpha = 1;
            tapeCanvasGroup.transform.localPosition = target.localPosition;
            // Turns -360 degrees every 3.8 s at constant speed, looping forever.
            leftHoleRotation = leftHole.transform.DOLocalRotate(new Vector3(0, 0, -360), 3.8f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            rightHoleRotation = rightHole.transform.DOLocalRotate(new Vector3(0, 0, -360), 3.8f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        }
    }

    public void PlayInstallTapeAnim(NoneParamFunction callback = null)
    {
        // Relies on OnEnable having loaded the shared info first.
        theaterTapeMidMsgInfo.key = true;
        tapeCanvasGroup.DOFade(0, 0);
        tapeCanvasGroup.gameObject.SetActiveFast(true);
        tapeClose.SetActiveFast(false);
        tapeOpen.SetActiveFast(true);
        // Waits 0.38 s, fades in over 0.8 s, waits 0.5 s, then moves for 0.68 s, about 2.36 s
        // before the callback.
        Util.DelayExecuteWithSecond(0.38f, () =>
        {
            tapeCanvasGroup.DOFade(1, 0.8f).SetEase(Ease.Linear).OnComplete(()=> {
                Util.DelayExecuteWithSecond(0.5f, () =>
                {
                    DOTween.To(() => tapeCanvasGroup.transform.localPosition, x => tapeCanvasGroup.transform.localPosition = x, target.localPosition, 0.68f)
                    .SetEase(Ease.Linear).OnComplete(() =>
                    {
                        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Put in tape");
                        tapeClose.SetActiveFast(true);
                        tapeOpen.SetActiveFast(false);
                        leftHole.gameObject.SetActiveFast(true);
                        rightHole.gameObject.SetActiveFast(true);
                        // The callback runs before the spin tweens start.
                        callback?.Invoke();
                        leftHoleRotation = leftHole.transform.DOLocalRotate(new Vector3(0, 0, -360), 3.8f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                        rightHoleRotation = rightHole.transform.DOLocalRotate(new Vector3(0, 0, -360), 3.8f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                    });
                });
            });
            
        });
    }

    void OnDestroy()
    {
        leftHoleRotation.Kill();
        rightHoleRotation.Kill();
    }
}
