/*
 * Game-over sequence for the second character, run as an async method on each enable. It applies
 * double-image and radial-blur effects to the UI camera and moves both portraits linearly to their
 * targets in 1 s. After the second move completes and 2 s more pass, it fades the loading overlay
 * in, removes the effects, opens the end menu and hides the page. Then it fades the overlay out
 * after 0.5 s and restores the recorded positions.
 */
using DG.Tweening;
using Cysharp.Threading.Tasks;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameOverUIWY : BaseNormalUI
{
    public Image zcyImage;
    public Image wyImage;
    public Transform wyTarget;
    public Transform zcyTarget;

    Vector3 zcyOriginPos;
    Vector3 wyOriginPos;

    void OnEnable()
    {
        Show();
    }

    private void Start()
    {
        // Start follows the first OnEnable before the tweens have moved the images, so these still
        // record the starting positions.
        zcyOriginPos = zcyImage.transform.position;
        wyOriginPos = wyImage.transform.position;
    }

    async void Show() 
    {

        SoundManager.instance.StopMusic();
        SoundManager.instance.StopEffect("Music/0 Prologue/breathe");
        QA.qteUI.Hide();


        GameController.manager.cameraEffect.PlayDoubleImage(1f, -0.0064f, -0.0064f, -0.0064f, RalnoVik.CameraType.UI_CAMERA);
        GameController.manager.cameraEffect.PlayRadialBlur(2.7f, 0.24f , 0f ,  RalnoVik.CameraType.UI_CAMERA);

        // 通用女游戏失败动画
         this.zcyImage.transform.DOMove(zcyTarget.position, 1).SetEase(Ease.Linear);

        // 无影男游戏失败动画
         await this.wyImage.transform.DOMove(wyTarget.position, 1).SetEase(Ease.Linear);

        // Counted from the end of the move that was awaited.
        await UniTask.Delay(TimeSpan.FromSeconds(2));

        await GameController.manager.sceneLoadingUI.AsyncShow();

        // Effects are removed while the overlay covers the screen, so the change is not seen.
        GameController.manager.cameraEffect.RemoveDoubleImage(RalnoVik.CameraType.UI_CAMERA);
        GameController.manager.cameraEffect.RemoveRadialBlur(RalnoVik.CameraType.UI_CAMERA);

        GameController.manager.gameEndUI.Show();
        QA.normalUIMan.HidePage(NormalUIType.GameOverUI);

        await UniTask.Delay(TimeSpan.FromSeconds(0.5));

        await GameController.manager.sceneLoadingUI.AsyncHide();

        // 恢复原位
        this.zcyImage.transform.position = zcyOriginPos;
        // Done last, after the overlay has faded out, so the next enable moves the images from the
        // recorded positions again.
        this.wyImage.transform.position = wyOriginPos;
    }
}
