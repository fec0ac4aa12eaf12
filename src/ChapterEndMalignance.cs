/*
 * Runs the closing cutscene of one chapter ending as a single timed, non-interactive sequence.
 * OnEnable unlocks an achievement, hides the exit control, the operating tips and the backpack
 * button, stops all sound and starts a new track at volume 0. Start then launches End3, which
 * steps through the scenes in a fixed order: police, podium, a white flash, newspaper, the pupu
 * images, a fade to black, the title end tween and the ending song. Each step waits on the
 * previous dialog, delay or tween, so the awaits alone set the pacing.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//通知世界女人车祸了
public class ChapterEndMalignance : MonoBehaviour
{
    public GameObject police;
    public GameObject podium;
    public GameObject truth;

    public CanvasGroup pupuImage;
    public CanvasGroup pupuImage2;
    public Image newspaperImage;

    public GameObject pupu;
    public GameObject newspaper;

    public CanvasGroup bg;

    private void OnEnable()
    {
        GameController.manager.steamAchi.UnlockAchievements("A New Lease On Life");
        QA.interfaceUIMan.SetExitState(false);
        QA.operatingTipsUI.SetShowState(false);
        GameUI.instance.ShowBackpackBtn = false;
        
        SoundManager.instance.StopAllEffect();
        SoundManager.instance.StopMusic();
        
        // Volume goes to 0 here, and End3 raises it with ChangeMusicVolume(1, 2) one second in, so
        // the track starts silent and comes up with the first scene.
        SoundManager.instance.ChangeMusicVolume(0, 1);
        SoundManager.instance.PlayMusic("Music/5 Background/chunebgm", 1);
    }

    private void Start ()
    {
        QA.interfaceUIMan.SetExitState(false);
        End3();
    }

    /// <summary>
    /// async void, started from Start and never awaited. Each await holds the next scene until the
    /// previous dialog or delay ends, so changing a delay shifts every later step.
    /// </summary>
    private async void End3()
    {
        GameController.manager.operatingTipsUI.SetShowState(false);
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        SoundManager.instance.ChangeMusicVolume(1, 2);
        police.SetActiveFast(true);
        police.transform.DOLocalMove(new Vector3(0, 0, 0), 5);
        police.transform.DOScale(new Vector3(1, 1, 0), 5);
        await QA.dialogUI.AsyncShowDialog(500706);
        GameController.manager.sceneLoadingUI.Show();
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        police.SetActiveFast(false);
        // The police object is swapped for the podium while the loading overlay shown just above
        // still covers the screen, so the cut is hidden.
        podium.SetActiveFast(true);
       
        GameController.manager.sceneLoadingUI.Hide();
        await QA.dialogUI.AsyncShowDialog(500707);
        
        SoundManager.instance.PlayEffect("Music/4 ChapterFinal/vjxjs");
        // A white overlay covers the change from podium to newspaper and is hidden again about 0.5
        // s after the podium scale tween starts.
        GameController.manager.sceneLoadingUI.Show(Color.white);
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        
        // truth is shown only when this 1 s scale tween completes, even though the podium itself
        // is deactivated 0.5 s in.
        podium.transform.DOScale(new Vector3(1, 1, 1), 1).OnComplete(() =>
        {
            truth.SetActiveFast(true);
        });
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        podium.SetActiveFast(false);
        newspaper.SetActiveFast(true);
        GameController.manager.sceneLoadingUI.Hide();
        await UniTask.Delay(TimeSpan.FromSeconds(3));
        // The target alpha is 0, so over 3 s the newspaper greys toward 0.65 and fades out while
        // pupuImage fades in.
        newspaperImage.DOColor(new Color(0.65f, 0.65f, 0.65f, 0),3);

        pupuImage.DOFade(1, 3);
        pupu.transform.DOLocalMove(new Vector3(-480f, 267, 1), 3);
        pupu.transform.DOScale(new Vector3(1.5f, 1.5f ,1), 3);
        
        await UniTask.Delay(TimeSpan.FromSeconds(3));
        // Crossfades the two pupu images over 3 s while dialog 500708 runs.
        pupuImage.DOFade(0, 3);
        pupuImage2.DOFade(1, 3);
        await QA.dialogUI.AsyncShowDialog(500708);

        await UniTask.Delay(TimeSpan.FromSeconds(3));
       
       GameController.manager.sceneLoadingUI.Show(Color.black, null, 0.5f);
        await UniTask.Delay(TimeSpan.FromSeconds(3));
        pupu.SetActiveFast(false);
        bg.DOFade(0, 1.5f);
		GameController.manager.sceneLoadingUI.Show();
        // The music fade and the ending song wait until the title end tween for TitleType.End2
        // finishes.
        await GameController.manager.titleUI.AsyncGameEndTween(TitleType.End2);

        SoundManager.instance.ChangeMusicVolume(0, 1);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        
        GameUI.instance.endingSong.Show();
        

    }
}
