/*
 * Plays a shorter, timer-driven eye-and-watch scene with no stage changes. OnEnable resets the
 * mask, glow and eye scale, and 1 s later PlayAnimation starts the pupil coroutines and the
 * sounds. PlayAnimation also sets the hands and gears spinning in endless constant-speed tweens
 * and grows the eye to full size over 5 s. Seven seconds after that, both sounds go through volume
 * fades, the mask fades in over 3 s and SetActiveFast(false) is called. OnDisable stops the sounds
 * and removes the UI camera noise.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EyeWatchFast : MonoBehaviour
{
    /// <summary>
    /// 抓到眼睛的動畫
    /// </summary>
    public Transform eyeGroupTransform;
    /// <summary>
    /// 眼球
    /// </summary>
    public Transform pupilTransform;
    private Image pupilImage;
    /// <summary>
    /// 眼睛被掐的rat
    /// </summary>
    public Material eyeMaterial;
    /// <summary>
    /// 背景色的遮罩
    /// </summary>
    public Image maskImage;
    /// <summary>
    /// 齒輪
    /// </summary>
    public List<Transform> gearTransforms;
    /// <summary>
    /// 手錶(0:秒針，1:長針)
    /// </summary>
    public List<Transform> handTransforms;
    /// <summary>
    /// OnEnable leaves this at 0 and nothing else in this class writes it, so the pupil coroutines
    /// use their level-0 ranges.
    /// </summary>
    public int animationLv;
    void OnDisable()
    {
        GameController.manager.cameraEffect.RemoveNoiseEffect(RalnoVik.CameraType.UI_CAMERA, 0f);
        // The slow-spaced clip goes through ChangeEffectVolume with a callback that stops it,
        // while the tick clip is stopped at once.
        SoundManager.instance.ChangeEffectVolume("Music/1 ChapterOne/Section 1/Imaging Slow Spaced 02", 0, 1, ()=>
        {
            SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/Imaging Slow Spaced 02");
        },Ease.Linear);
        SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/wristwatchtictac01");
    }
    void OnEnable()
    {
        GameController.manager.cameraEffect.PlayNoise(0.5f, 0, RalnoVik.CameraType.UI_CAMERA);
        animationLv = 4;
        maskImage.DOFade(0, 0);
        pupilImage = pupilTransform.GetComponent<Image>();
        pupilImage.material.DOFloat(0, "_Glow", 0);
        // The eye starts at scale 0.3, and PlayAnimation grows it to 1 over 5 s.
        eyeGroupTransform.DOScale(3f / 10f, 0f);
        animationLv = 0;

        // Started with Invoke here, so every enable restarts both coroutines.
        Invoke("PlayAnimation", 1f);
    }
    
    void PlayAnimation()
    {
                StartCoroutine("PupilPinchAnimation");
        StartCoroutine("PupilMoveAnimation");

        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/wristwatchtictac01", true);
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Imaging Slow Spaced 02");

        //齒輪
        handTransforms[0].DOKill();
        handTransforms[1].DOKill();
        gearTransforms[0].DOKill();
        gearTransforms[1].DOKill();
        // Each loop adds 360 degrees, linearly and without end. Hand 0 turns at 360 deg/s, hand 1
        // at 1440 deg/s, gear 0 at 180 deg/s and gear 1 at 360 deg/s, all in the same direction.
        handTransforms[0].DOLocalRotate(new Vector3(0,0,360),1,RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);;
        handTransforms[1].DOLocalRotate(new Vector3(0,0,360),0.25f,RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);;

        gearTransforms[0].DOLocalRotate(new Vector3(0,0,360),2,RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);;
        gearTransforms[1].DOLocalRotate(new Vector3(0,0,360),1,RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);;


        
        eyeGroupTransform.DOScale(1,5);

        // Fires about 8 s after enable. The 3 s mask fade then stops both sounds and calls
        // SetActiveFast(false), roughly 11 s after enable.
        Util.DelayExecuteWithSecondsRealtime(7, () =>
        {
                            SoundManager.instance.ChangeEffectVolume("Music/1 ChapterOne/Section 1/Imaging Slow Spaced 02", 0, 2.5f, null, Ease.Linear);
            SoundManager.instance.ChangeEffectVolume("Music/1 ChapterOne/Section 1/wristwatchtictac01", 0, 2.5f, null, Ease.Linear);
            maskImage.DOFade(1, 3).SetEase(Ease.Linear).OnComplete(() =>
{
    SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/Imaging Slow Spaced 02");
    SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/wristwatchtictac01");

    gameObject.SetActiveFast(false);
});

        });
    }


    /// <summary>
    /// 眼球被捏
    /// </summary>
    IEnumerator PupilPinchAnimation()
    {
        // With animationLv at 0 this runs the default cycle: pinch out to 0.01 to 0.03, then 6 to
        // 8 jitters, a 2 to 2.5 s hold, an ease back, and a rest of 2 to 4 s.
        do
        {
            float[] pinchUvAmountLaps = { 0.01f, 0.03f };
            float[] stopTime = { 2f, 4f };
            if (animationLv == 1)
            {
                stopTime = new float[2] { 1, 2 };
                pinchUvAmountLaps = new float[2] { 0.03f, 0.05f };
            }
            else if (animationLv == 2 || animationLv == 3)
            {
                stopTime = new float[2] { 0.5f, 0.8f };
                pinchUvAmountLaps = new float[2] { 0.04f, 0.07f };
            }
            else if (animationLv == 4)
            {
                stopTime = new float[2] { 0.1f, 0.1f };
                pinchUvAmountLaps = new float[2] { 0f, 0.001f };
            }
            float pinchOutTime = UnityEngine.Random.Range(0.2f, 0.6f);
            float pinchOutValue = UnityEngine.Random.Range(pinchUvAmountLaps[0], pinchUvAmountLaps[1]);
            eyeMaterial.DOFloat(pinchOutValue, "_PinchUvAmount", pinchOutTime);
            float shotQuickPinchTime = UnityEngine.Random.Range(2f, 2.5f);
            int pinchTime = UnityEngine.Random.Range(6, 9);
            if (animationLv < 5)
            {
                for (int i = 0; i < pinchTime; i++)
                {
                    float animationTime = UnityEngine.Random.Range(0.1f, 0.2f);
                    yield return new WaitForSeconds(animationTime * 1.2f);
                    // Jitter targets add between -0.02 and 0.015 to the pinch value; for example,
                    // 0.02 becomes 0.0 to 0.035.
                    eyeMaterial.DOFloat(pinchOutValue + UnityEngine.Random.Range(-0.02f, 0.015f), "_PinchUvAmount", animationTime);
                }
            }
            yield return new WaitForSeconds(shotQuickPinchTime);
            float resetPinchTime = 0.3f;
            eyeMaterial.DOFloat(UnityEngine.Random.Range(0f, 0.02f), "_PinchUvAmount", resetPinchTime).SetEase(Ease.Linear);
            yield return new WaitForSeconds(pinchOutTime);
            float stayOutTime = UnityEngine.Random.Range(stopTime[0], stopTime[1]);
            yield return new WaitForSeconds(stayOutTime);
        } while (animationLv != 4);

        StopCoroutine("PupilPinchAnimation");
    }
    /// <summary>
    /// 眼球移動
    /// </summary>
    IEnumerator PupilMoveAnimation()
    {
        // At level 0 the pupil moves every 1 to 1.3 s to a random point within ±5 units over 0.8
        // s, until the coroutine is stopped.
        while (true)
        {
            float[] moveTimeLaps = new float[2] { 1, 1.3f };
            float[] movePositionX = new float[2] { -5, 5f };
            float[] movePositionY = new float[2] { -5f, 5f };
            float duration = 0.8f;
            if (animationLv == 1)
            {
                moveTimeLaps = new float[2] { 1, 1.5f };
                duration = 0.5f;
                movePositionX = new float[2] { -8f, 8f };
                movePositionY = new float[2] { -10f, 10f };
            }
            else if (animationLv == 2)
            {
                moveTimeLaps = new float[2] { 0.2f, 0.3f };
                duration = 0.15f;
                movePositionX = new float[2] { -13, 13 };
                movePositionY = new float[2] { -15f, 15f };
            }
            else if (animationLv >= 3)
            {
                moveTimeLaps = new float[2] { 0.08f, 0.12f };
                duration = 0.05f;
                movePositionX = new float[2] { -3, 3 };
                movePositionY = new float[2] { -3f, 3f };
            }
            float suspensionTime = UnityEngine.Random.Range(moveTimeLaps[0], moveTimeLaps[1]);
            yield return new WaitForSeconds(suspensionTime);
            float moveX = UnityEngine.Random.Range(movePositionX[0], movePositionX[1]);
            float moveY = UnityEngine.Random.Range(movePositionY[0], movePositionY[1]);
            if (animationLv == 2)
            {
                moveX = moveX + moveX < 0 ? 5 : -5;
                moveY = moveY + moveY < 0 ? 10 : -10;
            }
            pupilTransform.DOLocalMove(new Vector3(moveX, moveY,0), duration);
        }
    }
}
