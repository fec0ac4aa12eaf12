/*
 * Plays a timed cutscene on a UI page. Start launches parallel tweens that zoom and slide the back
 * and background images and pan the camera image, then chains delays that cross-fade the two
 * portrait images, hide the "ChapterThreeBlackmail" page and fire event "L2". OnEnable, which
 * Unity runs before Start, hides the operating tips and sets the exit state of the page's base
 * input layer to false. OnDisable fades out and stops the effect queued by Start and shows the
 * tips again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Blackmail : MonoBehaviour
{
    public Image zcsSmileImage;
    public Image zcsUnhappyImage;
    public Image cameraImage;
    public Image backImage;
    public Image backGroundImage;
    public Transform cameraTarget;
    public Transform backTarget;
    private KeystrokeLayer layer;

    private void OnDisable()
    {
        // Fades the effect scheduled at 7 s toward zero volume and stops it only in the completion
        // callback, so the stop comes after the fade.
        SoundManager.instance.ChangeEffectVolume("Music/3 ChapterThree/Section 3/xbccgg", 0f, 1f, () =>
        {
            SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 3/xbccgg");
        }, Ease.Linear);
        GameController.manager.operatingTipsUI.SetShowState(true);
    }

    private void Start()
    {
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Interactive key feedback", false, 1f);
        backImage.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 4f);
        DOTween.To(() => { return backImage.transform.localPosition; }, x => { backImage.transform.localPosition = x; }, backTarget.localPosition, 4f).SetEase(Ease.Linear);
        backImage.DOFade(0f, 3f).SetEase(Ease.Linear);
        DOTween.To(() => { return backGroundImage.transform.localScale; }, x => { backGroundImage.transform.localScale = x; }, new Vector3(1.2f, 1.2f, 1.2f), 4f).SetEase(Ease.Linear);
        DOTween.To(() => { return backGroundImage.transform.localPosition; }, x => { backGroundImage.transform.localPosition = x; }, backGroundImage.transform.localPosition - new Vector3(0f, 100f, 0f), 4f).SetEase(Ease.Linear);
        Util.DelayExecuteWithSecond(7f, () =>
        {
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/xbccgg", false, 1f);
        });
        // Timeline from Start: the pan ends at 8 s, the wait ends at 14 s, the cross-fade runs
        // from 14 to 15.5 s, and the page hides at 17.5 s.
        DOTween.To(() => { return cameraImage.transform.localPosition; }, x => { cameraImage.transform.localPosition = x; }, cameraTarget.localPosition, 8f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Util.DelayExecuteWithSecond(6f, () =>
            {
                zcsSmileImage.DOFade(0f, 1.5f);
                zcsUnhappyImage.DOFade(1f, 1.5f);
                Util.DelayExecuteWithSecond(3.5f, () =>
                {
                    QA.interfaceUIMan.HidePage("ChapterThreeBlackmail");
                    QA.eventTriggerCtrl.HandleEventWithId("L2");
                });
            });
        });
    }

    private void OnEnable()
    {
        layer = KeystrokeManager.FindBaseUILayer(transform);
        QA.interfaceUIMan.SetExitState(false, layer);
        GameController.manager.operatingTipsUI.SetShowState(false);
    }
}
