using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//普通结局
public class ChapterEndOrdinary : MonoBehaviour
{
    public GameObject journalism;
    public Image pupu;
    public GameObject letter;

    private void OnEnable()
    {
		GameController.manager.steamAchi.UnlockAchievements("Lifelong Regret");
        // These subscriptions are removed in OnDisable. Without that pairing, the handlers would
        // keep firing on later dialogs after this object is disabled.
        QA.dialogUI.startSpeakCallback += StartSpeak;
        QA.dialogUI.stopSpeakCallback += StopSpeak;
        QA.interfaceUIMan.SetExitState(false);
        QA.operatingTipsUI.SetShowState(false);
        GameUI.instance.ShowBackpackBtn = false;

        SoundManager.instance.StopAllEffect();
        SoundManager.instance.StopMusic();

        SoundManager.instance.ChangeMusicVolume(0, 1);
        SoundManager.instance.PlayMusic("Music/5 Background/yibanbgm", 1);
    }

    private void StartSpeak(DialogContentInfo info)
    {
        if (info.id == 602197)
        {
            // The image first becomes opaque white over 2 s, and only then does the 8 s move and
            // scale begin, so the two motions never overlap.
            pupu.DOColor(new Color(1, 1, 1, 1), 2).OnComplete(() =>
            {
                pupu.transform.DOLocalMove(new Vector3(0, 0, 0), 8);
                pupu.transform.DOScale(new Vector3(1, 1, 0), 8);
            });
        }
            
    }

    private void StopSpeak(DialogContentInfo info)
    {
        if (info.id == 602195)
        {
            journalism.transform.DOScale(new Vector3(1, 1, 0), 2);
        }
    }

    void Start()
    {
        QA.interfaceUIMan.SetExitState(false);
        End2();
    }

    private async void End2()
    {
        GameController.manager.operatingTipsUI.SetShowState(false);
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        SoundManager.instance.ChangeMusicVolume(1, 1);
        journalism.SetActiveFast(true);
        await QA.dialogUI.AsyncShowDialog(500703);
        // Neither this show nor the next dialog is awaited, so dialog 500704 starts at the same
        // time as the transition and keeps running through the hide and the 8 s wait.
        GameController.manager.sceneLoadingUI.AsyncShow();
        QA.dialogUI.AsyncShowDialog(500704);
        await GameController.manager.sceneLoadingUI.AsyncHide();
        await UniTask.Delay(TimeSpan.FromSeconds(8));
        await GameController.manager.sceneLoadingUI.AsyncShow();
        letter.SetActiveFast(true);
        GameController.manager.sceneLoadingUI.Hide();
        await QA.dialogUI.AsyncShowDialog(500705);
        await UniTask.Delay(TimeSpan.FromSeconds(5));
    }

    private void OnDisable()
    {
        QA.dialogUI.startSpeakCallback -= StartSpeak;
        QA.dialogUI.stopSpeakCallback -= StopSpeak;
    }
}
