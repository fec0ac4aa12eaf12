/*
 * Shows a two-sided photo. The first click plays a sound and cross-fades from the front image to
 * the back, and a later click hides the photo page. OnEnable resets to the front each time, and
 * Update shows the controller hint only in console mode.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class FamilyPhoto : MonoBehaviour
{
    public Button self;
    public Image positive;
    public Image back;
    public GameObject consoleTips;

    private bool isBack;

    private void OnEnable()
    {
        isBack = false;
        positive.DOFade(1, 0);
        back.DOFade(0, 0);
        // The listener is added on every enable; any earlier copy is removed first, so only one
        // ClickPhoto call is registered.
        self.onClick.RemoveListener(ClickPhoto);
        self.onClick.AddListener(ClickPhoto);
    }

    private async void ClickPhoto()
    {
        if (isBack)
        {
            QA.interfaceUIMan.HidePage("ChapterThreePuPuPhoto", null);
        }
        else
        {
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/ZP541");
            positive.DOFade(0, 1);
            await back.DOFade(1, 1).AwaitForComplete();
            // Set only after the fade completes, so a click during the fade replays the flip
            // instead of closing the page.
            isBack = true;
        }
    }

    private void Update()
    {
        consoleTips.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
    }

}
