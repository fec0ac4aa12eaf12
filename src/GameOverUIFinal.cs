/*
 * Final game-over sequence: stops all sound, hides the QTE prompt, plays two effects and slowly
 * rotates the kill image to 3° over 3 s, then snaps it to -19° in 0.2 s. After the snap it plays a
 * stab effect and runs the red and blood flashes, and 2 s later opens the end menu and hides the
 * game-over page.
 */
using DG.Tweening;
using Cysharp.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverUIFinal : MonoBehaviour
{
    public GameObject killImage;
    public GameObject redImageGo;
    public GameObject bloodImageGo;

    void OnEnable()
    {
        Show();
    }
    private void Show() 
    {
        SoundManager.instance.StopMusic();
        SoundManager.instance.StopAllEffect();
        redImageGo.SetActiveFast(false);
        bloodImageGo.SetActiveFast(false);
        QA.qteUI.Hide();

        SoundManager.instance.AsyncPlayEffect("Music/5 Background/Horro45",false, 1, 0);
        SoundManager.instance.AsyncPlayEffect("Music/5 Background/Knife out of sheath1", false, 1, 0);

        // DORotate targets absolute Euler angles, so the second tween swings from 3° to -19°
        // rather than adding to it.
        killImage.transform.DORotate(new Vector3(0, 0, 3), 3).OnComplete(() => 
        {
           killImage.transform.DORotate(new Vector3(0,0,-19),0.2f).OnComplete(() =>
            {
                SoundManager.instance.AsyncPlayEffect("Music/5 Background/cisha1", false, 1, 0);
                StartCoroutine(ShowRedImage());
                // Counted from the snap, so the 1.2 s flash and shake sequence ends before the end
                // menu opens.
                Util.DelayExecuteWithSecond(2f, () =>
                {
                    GameController.manager.gameEndUI.Show();
                    QA.normalUIMan.HidePage(NormalUIType.GameOverUI);
                });
            });
        });


        

    }
    /// <summary>
    /// Same flashes as the standard game over but without the first 0.5 s wait, since it starts
    /// after the blade snap.
    /// </summary>
    IEnumerator ShowRedImage()
    {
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
