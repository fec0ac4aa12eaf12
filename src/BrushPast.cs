/*
 * Plays a timed cutscene in which two objects slide toward target points, an eye object appears
 * partway through, and all UI pages then close. OnEnable starts a sound, hides the operating tips
 * and starts the sequence. OnDisable stops that sound and shows the tips again.
 */
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine;

public class BrushPast : MonoBehaviour
{
    public GameObject zdsObj;
    public GameObject ylObj;
    public GameObject eyeObj;
    public Transform zdsTarget;
    public Transform zdsTarget2;
    public Transform ylTarget;
    public Transform ylTarget2;

    private void OnEnable()
    {
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/ylzdsjiaobu");
        GameController.manager.operatingTipsUI.SetShowState(false);
        PlayEventAnim();
    }

    /// <summary>
    /// The sequence waits for the loading screen to hide. Over the first 5 s both objects move, and
    /// the eye appears at 3 s. Both then move to their second targets over 2 s. After a 1 s pause,
    /// all pages close at about 8 s.
    /// </summary>
    private async void PlayEventAnim()
    {
        await GameController.manager.sceneLoadingUI.AsyncHide();
        // Each target's localPosition is copied straight into the moved object, so a target only
        // lines up if it shares the object's parent space. This move is not awaited and runs
        // alongside the next one.
        ylObj.transform.DOLocalMove(ylTarget.localPosition, 5).SetEase(Ease.Linear);
        Util.DelayExecuteWithSecond(3, () =>
        {
            eyeObj.SetActiveFast(true);
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/pengzhuangzds");
        });
        await zdsObj.transform.DOLocalMove(zdsTarget.localPosition, 5).SetEase(Ease.Linear);
        ylObj.transform.DOLocalMove(ylTarget2.localPosition, 2).SetEase(Ease.Linear);
        // Only the zds move is awaited, so the yl move must take no longer than it (both take 2 s)
        // to finish before the pages close.
        await zdsObj.transform.DOLocalMove(zdsTarget2.localPosition, 2).SetEase(Ease.Linear);
        await UniTask.Delay(1000);
        QA.interfaceUIMan.HideAllPage();
    }

    private void OnDisable()
    {
        SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 2/ylzdsjiaobu");
        GameController.manager.operatingTipsUI.SetShowState(true);
    }
}
