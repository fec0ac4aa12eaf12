/*
 * Drives a locked hatch page. OnEnable wires the lock button to ShowLock and caches both canvas
 * groups. ShowLock swaps this page for the locker view, and HideLock reverses that swap and plays
 * an unlock sequence before hiding all pages. Task 300416, which the password script records on
 * success, keeps the lock button and tip hidden on later openings.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using InControl;

public class TrapDoor : MonoBehaviour
{
    public CanvasGroup lockCanvasGroup;
    public ThreeTrapdoorLock lockButton;
    public Transform lockCatchTransform;
    public GameObject locker;
    public GameObject handleSelectGroup;

    public GameObject tipUI;

    private CanvasGroup canvasGroup;
    private CanvasGroup lockerCanvasGroup;

    private void OnEnable()
    {
        lockButton.SetContent(() =>
        {
            ShowLock();
        });
        canvasGroup = GetComponent<CanvasGroup>();
        lockerCanvasGroup = locker.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
        locker.SetActiveFast(false);
        lockButton.gameObject.SetActiveFast(!QA.taskMan.HasTaskId(300416));

        tipUI.SetActiveFast(!QA.taskMan.HasTaskId(300416));
    }

    public void ShowLock()
    {
        tipUI.SetActiveFast(false);
        // Turns off raycasts before the fade, so this page ignores clicks while the locker is
        // shown.
        canvasGroup.blocksRaycasts = false;
        DOTween.To(() => { return canvasGroup.alpha; }, x => canvasGroup.alpha = x, 0f, 0.5f).SetEase(Ease.Linear);
        locker.SetActiveFast(true);
        lockerCanvasGroup.alpha = 0f;
        DOTween.To(() => { return lockerCanvasGroup.alpha; }, x => lockerCanvasGroup.alpha = x, 1f, 0.5f).SetEase(Ease.Linear);
    }

    public async void HideLock()
    {
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Unlock the door", false, 1f);
        DOTween.To(() => { return canvasGroup.alpha; }, x => canvasGroup.alpha = x, 1f, 0.5f).SetEase(Ease.Linear);
        // Both fades start together, but only the locker fade is awaited, so the steps below begin
        // after 0.5 s.
        await DOTween.To(() => { return lockerCanvasGroup.alpha; }, x => lockerCanvasGroup.alpha = x, 0f, 0.5f).SetEase(Ease.Linear);
        locker.SetActiveFast(false);
        lockButton.gameObject.GetComponent<Button>().interactable = false;
        await lockCanvasGroup.DOFade(0f, 0.5f).SetEase(Ease.Linear);
        // Scaling X to -1 mirrors the catch. With each awaited 0.5 s step plus the final delay,
        // pages hide about 2 s after HideLock starts.
        await lockCatchTransform.transform.DOScaleX(-1f, 0.5f);
        canvasGroup.blocksRaycasts = true;
        Util.DelayExecuteWithSecond(0.5f, () =>
        {
            QA.interfaceUIMan.HideAllPage();
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Unlock the door1", false, 1f);
        });
    }

    public void OpenBox()
    {

    }
}
