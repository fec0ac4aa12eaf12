/*
 * Plays the standard game-over sequence each time it is enabled. It stops music and breathing,
 * hides the QTE prompt, resets two portraits to their start marks and tweens them over 2 s to
 * their end marks. ShowRedImage flashes a red overlay, then shakes the cameras and shows blood.
 * Two seconds after the second tween completes, about 4 s after enabling, the end menu opens and
 * the game-over page hides.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverNormalUI : MonoBehaviour
{
    public Image zdsImage;
    public Image zcyImage;
    public GameObject redImageGo;
    public GameObject bloodImageGo;
    public GameObject zdsImageOriginPos;
    public GameObject zdsImageEndPos;
    public GameObject zcyImageOriginPos;
    public GameObject zcyImageEndPos;

    void OnEnable()
    {
        Show();
    }

    private void Show()
    {
        // Overlays and positions are reset first so a repeated enable replays from the start.
        redImageGo.SetActiveFast(false);
        bloodImageGo.SetActiveFast(false);

        SoundManager.instance.StopMusic();
        SoundManager.instance.StopEffect("Music/0 Prologue/breathe");
        QA.qteUI.Hide();
        zdsImage.transform.localPosition = zdsImageOriginPos.transform.localPosition;
        zcyImage.transform.localPosition = zcyImageOriginPos.transform.localPosition;
        DOTween.To(() =>
        {
            return zdsImage.transform.localPosition;
        },
         (x) =>
        {
            zdsImage.transform.localPosition = x;
        }, zdsImageEndPos.transform.localPosition, 2);
        DOTween.To(() =>
        {
            return zcyImage.transform.localPosition;
        },
         (x) =>
         {
             zcyImage.transform.localPosition = x;
         }, zcyImageEndPos.transform.localPosition, 2).OnComplete(() =>
         {
             Util.DelayExecuteWithSecond(2f, () =>
             {
                 // Show() without a callback keeps the retry action already stored in the end
                 // menu.
                 GameController.manager.gameEndUI.Show();
                 QA.normalUIMan.HidePage(NormalUIType.GameOverUI);
             });
         });

        StartCoroutine(ShowRedImage());
    }

    /// <summary>
    /// Timeline: wait 0.5 s, red on 0.05 s, off 0.1 s, on 0.05 s, off 0.5 s, then shake with blood
    /// and red left on, and the shake removed 0.5 s later, about 1.7 s in all.
    /// </summary>
    IEnumerator ShowRedImage()
    {
        yield return new WaitForSeconds(0.5f);
        redImageGo.SetActiveFast(true);
        yield return new WaitForSeconds(0.05f);
        redImageGo.SetActiveFast(false);
        yield return new WaitForSeconds(0.1f);

        redImageGo.SetActiveFast(true);
        yield return new WaitForSeconds(0.05f);
        redImageGo.SetActiveFast(false);

        yield return new WaitForSeconds(0.5f);
        GameController.manager.cameraEffect.PlayShake(0.5f, RalnoVik.CameraType.BOTH);
        bloodImageGo.SetActiveFast(true);
        redImageGo.SetActiveFast(true);
        yield return new WaitForSeconds(0.5f);
        GameController.manager.cameraEffect.RemoveShake(RalnoVik.CameraType.BOTH);
    }
}
