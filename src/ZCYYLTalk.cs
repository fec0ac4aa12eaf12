/*
 * Tracks the talk scene's progress. Each item click advances stage and fades in the matching blood
 * image, and stage 2 reveals the liar text. Enabling hides the images and text and turns off exit
 * and operating tips; disabling stops the horror effect and restores the tips.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ZCYYLTalk : MonoBehaviour
{
    public Image[] bloodArr;

    public int stage = -1;

    public Text lierText;

    private void OnEnable()
    {
        QA.interfaceUIMan.SetExitState(false, null);
        QA.operatingTipsUI.SetShowState(false);
        lierText.gameObject.SetActiveFast(false);
        foreach (var item in bloodArr)
        {
            item.DOFade(0, 0);
        }
    }

    public async void GetItemClick()
    {
        stage++;
        Debug.LogError(stage);

        // Clamps stage to the last image, so with three images a fourth click stays at 2 and
        // replays the reveal.
        while (stage >= bloodArr.Length)
        {
            stage--;
        }

        bloodArr[stage].DOFade(1, 1);

        if (stage == 2)
        {
            await UniTask.Delay(System.TimeSpan.FromSeconds(3));
            lierText.gameObject.SetActiveFast(true);
            // The text ignores clicks until its 2 s fade-in completes.
            lierText.raycastTarget = false;
            lierText.DOFade(0, 0);
            await lierText.DOFade(1, 2).SetEase(Ease.Linear);
            lierText.raycastTarget = true;
        }
    }

    private void OnDisable()
    {
        SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 5/Horror music002");
        QA.operatingTipsUI.SetShowState(true);
    }
}
