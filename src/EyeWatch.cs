/*
 * Plays a staged eye-and-wristwatch scene on a UI object, driven by the integer animationLv.
 * OtherAnimation acts as the stage switch. Level 0 starts the PlayCrown hand sequence, which
 * raises the level to 1. Levels 1 to 3 each schedule the next increment after a fixed delay, and
 * level 4 sets level 5 itself after its mask flash. Update reads the same level every frame to
 * ramp gear and hand spin speeds, and the two pupil coroutines read it each cycle to pick their
 * pinch and movement ranges. Level 5 ends with a pinch tremor and a mask fade before
 * SetActiveFast(false) is called; OnEnable resets the level and visuals for the next run.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EyeWatch : MonoBehaviour
{
    /// <summary>
    /// 抓到眼睛的動畫
    /// </summary>
    public Transform eyeGroupTransform;
    /// <summary>
    /// 眼白
    /// </summary>
    public Image eyeWhiteImage;
    /// <summary>
    /// 眼球
    /// </summary>
    public Transform pupilTransform;
    /// <summary>
    /// Cached from pupilTransform in OnEnable so its material's _Glow can be reset on every enable.
    /// </summary>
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
    /// 眼皮
    /// </summary>
    public List<Image> eyelids;
    /// <summary>
    /// 齒輪
    /// </summary>
    public List<Transform> gearTransforms;
    /// <summary>
    /// 手錶(0:秒針，1:長針)
    /// </summary>
    public List<Transform> handTransforms;
    public Image armImage;
    public List<Image> fingerList;
    public List<Image> handList;
    /// <summary>
    /// Current stage, 0 to 5. Update and both pupil coroutines read it. In this class it is raised
    /// only through AddAnimationLv or by the level-4 callback that jumps it to 5.
    /// </summary>
    public int animationLv;
    /// <summary>
    /// 判定要不要改其他動畫
    /// </summary>
    private int otherAnimationLv;
    private bool pupilStarted;

    /// <summary>
    /// Source of the tick clip, looked up at level 1 so its pitch can be tweened.
    /// </summary>
    private AudioSource tickSoundAudioSource;
    void OnDisable()
    {
        // Counterpart of OnEnable: stops the looping tick started at level 1 and the clip started
        // by PlayCrown, and removes the UI camera noise added in OnEnable.
        SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/wristwatchtictac01");
        SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/Imaging Slow Spaced 02");
        GameController.manager.cameraEffect.RemoveNoiseEffect(RalnoVik.CameraType.UI_CAMERA, 0f);
    }
    void OnEnable()
    {
        GameController.manager.cameraEffect.PlayNoise(0.5f, 0, RalnoVik.CameraType.UI_CAMERA);


        // Zero-duration tweens reset the visuals instantly so every enable starts from the same
        // state: arm shown, first hand and finger frames transparent, mask clear and glow off.
        armImage.DOFade(1, 0);
        handList[0].DOFade(0, 0).SetEase(Ease.Linear);
        fingerList[0].DOFade(0, 0).SetEase(Ease.Linear);
        maskImage.DOFade(0, 0);
        pupilImage = pupilTransform.GetComponent<Image>();
        pupilImage.material.DOFloat(0, "_Glow", 0);
        // The eye starts at scale 0.3. Level 2 grows it to 0.6 over 5 s, and level 5 snaps it to
        // 1.
        eyeGroupTransform.DOScale(3f / 10f, 0f);
        animationLv = 0;
        otherAnimationLv = 0;
        // Eyelids close and the hands take the nearSixAngle pose before OtherAnimation starts
        // stage 0.
        ShowEyelid(true);
        HandStop();
        OtherAnimation();
        // On the first activation OnEnable runs before Start, so the flag is still false here and
        // the coroutines are not started twice.
        if (pupilStarted)
        {
            StartCoroutine("PupilPinchAnimation");
            StartCoroutine("PupilMoveAnimation");
        }
    }
    /// <summary>
    /// 時針停止
    /// </summary>
    private void HandStop(int type = 0)
    {
        // Type 0 picks nearSixAngle, 1 picks nearSevenAngle and 2 picks sevenAngle; any other
        // value falls back to nearSixAngle. angles[i] becomes hand i's world z rotation, so
        // handTransforms must not hold more entries than the two angles.
        float[] angles = nearSixAngle;
        if (type == 1)
        {
            angles = nearSevenAngle;
        }
        else if (type == 2)
        {
            angles = sevenAngle;
        }
        for (int i = 0; i < handTransforms.Count; i++)
        {
            handTransforms[i].rotation = Quaternion.Euler(new Vector3(0, 0, angles[i]));
        }
    }
    /// <summary>
    /// The pupil coroutines are started in Start on the first enable; later enables start them
    /// again in OnEnable, since deactivation stops them.
    /// </summary>
    void Start()
    {
        pupilStarted = true;
        StartCoroutine("PupilPinchAnimation");
        StartCoroutine("PupilMoveAnimation");
    }
    void Update()
    {
        // Both run every frame but act only within their level ranges: the gears at levels 1 to 4
        // and the hands at levels 1 to 3.
        GearAnimation();
        HandAnimation();
    }
    /// <summary>
    /// 改變動畫等級
    /// </summary>
    void AddAnimationLv()
    {
        // Called when PlayCrown ends and by the delayed callbacks scheduled at levels 1 to 3.
        animationLv++;
        OtherAnimation();
    }
    void OtherAnimation()
    {
        // The early exit keeps a level's actions from running twice. Level 0 is let through even
        // when otherAnimationLv is already 0, so OnEnable can start stage 0 after resetting both
        // fields.
        if (animationLv != 0 && otherAnimationLv == animationLv)
        {
            return;
        }
        else
        {
            otherAnimationLv = animationLv;

            // Each delay is indexed by level minus 1: level 1 waits 2.5 s, level 2 waits 5 s and
            // level 3 waits 2.8 s. Levels 0, 4 and 5 schedule no increment here.
            float[] animationTime = { 2.5f, 5f, 2.8f };
            if (otherAnimationLv > 0 && otherAnimationLv < 4)
            {
                Util.DelayExecuteWithSecondsRealtime(animationTime[otherAnimationLv - 1], AddAnimationLv);
            }
        }
        // Level 3 has no branch below. It changes only the speeds in Update and the pupil
        // coroutines until its 2.8 s timer raises the level to 4.
        if (animationLv == 0)
        {
            // PlayCrown starts 1.5 s later and calls AddAnimationLv when it finishes, which moves
            // the scene to level 1.
            Util.DelayExecuteWithSecond(1.5f, () =>
            {
                StartCoroutine("PlayCrown");
            });
        }
        else if (animationLv == 1)
        {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/wristwatchtictac01", true);
            tickSoundAudioSource = SoundManager.instance.effectAudioSourceDict["Music/1 ChapterOne/Section 1/wristwatchtictac01"].audioSource;
            // The tick starts at pitch 0.6 and is tweened linearly to 1 over 10 s, speeding up
            // along with the hands.
            tickSoundAudioSource.pitch = 0.6f;
            if (tickSoundAudioSource)
            {
                tickSoundAudioSource.DOPitch(1, 10).SetEase(Ease.Linear);
            }
        }
        else if (animationLv == 2)
        {
            // The eyelids open 3.5 s into level 2, while the eye grows from 0.3 to 0.6 over 5 s.
            Util.DelayExecuteWithSecond(3.5f, () =>
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/01MovementFast1", false, 0.5f);
                ShowEyelid(false);
            });
            eyeGroupTransform.DOScale(0.6f, 5).SetEase(Ease.Linear);
        }
        else if (animationLv == 4)
        {
            // At level 4 the eyelids close, the hands jump to the nearSevenAngle pose and the tick
            // stops; HandAnimation no longer moves the hands at this level.
            ShowEyelid(true);
            HandStop(1);
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Impact 11");
            SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/wristwatchtictac01");
            Util.DelayExecuteWithSecond(0.05f, () =>
        {
            Sequence sequence = DOTween.Sequence();
            // OnComplete is set on the sequence, not on the fade. It therefore fires after the 0.1
            // s fade plus the 0.5 s interval appended below, about 0.6 s in. 3.5 s after that the
            // level is set straight to 5.
            sequence.Append(maskImage.DOFade(1, 0.1f).SetEase(Ease.Linear)).OnComplete(() =>
             {
                 ShowEyelid(false);
                 SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/01MovementFast1");
                 Util.DelayExecuteWithSecond(3.5f, () =>
                 {
                     animationLv = 5;
                     OtherAnimation();
                 });
             });
            sequence.AppendInterval(0.5f);
            sequence.Play();
        });
        }
        else if (animationLv == 5)
        {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/MovementFast03");
            // Level 5 snaps the eye to full scale, clears the mask and zeroes the pinch. After 4 s
            // it sets the final sevenAngle pose.
            eyeGroupTransform.DOScale(10f / 10f, 0f);
            maskImage.DOFade(0, 0);
            eyeMaterial.DOFloat(0, "_PinchUvAmount", 0);
            Util.DelayExecuteWithSecondsRealtime(4, () =>
             {
                 SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/SBScaryClockHit02");
                 HandStop(2);
                 ShowEyelid(false);
                 Sequence sequence = DOTween.Sequence();
                 // The pinch jumps to 0.085 in 0.05 s and holds for 0.5 s. Each later step tweens
                 // to 0.085 plus an offset in [-0.002, 0.0015], that is 0.083 to 0.0865, over 0.1
                 // to 0.2 s.
                 sequence.Append(eyeMaterial.DOFloat(0.085f, "_PinchUvAmount", 0.05f));
                 sequence.AppendInterval(0.5f);
                 for (int i = 9; i >= 1; i--)
                 {
                     sequence.Append(eyeMaterial.DOFloat(0.085f + UnityEngine.Random.Range(-0.002f, 0.0015f), "_PinchUvAmount", UnityEngine.Random.Range(0.1f, 0.2f)));
                 }
                 // This OnComplete also belongs to the whole sequence, so it waits for all 19
                 // random steps, including the nine appended after it. That is 0.55 s plus 1.9 to
                 // 3.8 s; the mask then fades in over 1 s before SetActiveFast(false) is called.
                 sequence.Append(eyeMaterial.DOFloat(0.085f + UnityEngine.Random.Range(-0.002f, 0.0015f), "_PinchUvAmount", UnityEngine.Random.Range(0.1f, 0.2f))).OnComplete(() =>
                 {
                     maskImage.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() =>
            {
                gameObject.SetActiveFast(false);
            });
                 });
                 for (int i = 9; i >= 1; i--)
                 {
                     sequence.Append(eyeMaterial.DOFloat(0.085f + UnityEngine.Random.Range(-0.002f, 0.0015f), "_PinchUvAmount", UnityEngine.Random.Range(0.1f, 0.2f)));
                 }
                 sequence.Play();
             });
        }
    }

    IEnumerator PlayCrown()
    {
        // Only the first frame fades in, over 0.3 s; the loop below then flips frames at full
        // alpha.
        Image hand = handList[0];
        Image finger = fingerList[0];
        hand.DOFade(0, 0).SetEase(Ease.Linear);
        finger.DOFade(0, 0).SetEase(Ease.Linear);
        hand.gameObject.SetActiveFast(true);
        finger.gameObject.SetActiveFast(true);
        hand.DOFade(1, 0.3f).SetEase(Ease.Linear);
        finger.DOFade(1, 0.3f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.6f);
        WaitForSeconds showOpenWaitForSeconds = new WaitForSeconds(10f / 60f);
        WaitForSeconds delayWaitForSeconds = new WaitForSeconds(12f / 60f);
        // handList and fingerList are indexed together, so fingerList needs at least as many
        // entries as handList.
        int handListCount = handList.Count;
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Imaging Slow Spaced 02");
        for (int j = 0; j < 3; j++)
        {
            for (int i = 0; i < handListCount; i++)
            {
                handList[i].DOFade(1, 0);
                fingerList[i].DOFade(1, 0);
                handList[i].gameObject.SetActiveFast(true);
                fingerList[i].gameObject.SetActiveFast(true);
                // Shows frame i and hides the previous frame, wrapping to the last frame when i is
                // 0, so one hand and finger frame is visible at a time. With 4 frames, each pass
                // takes 4 × 10/60 + 12/60 ≈ 0.87 s, or about 2.6 s for three passes.
                int hideIndex = i - 1; if (i == 0)
                {
                    hideIndex = handListCount - 1;
                }
                handList[hideIndex].gameObject.SetActiveFast(false);
                fingerList[hideIndex].gameObject.SetActiveFast(false);
                yield return showOpenWaitForSeconds;
            }
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Cartoon Spring Twang 10");
            yield return delayWaitForSeconds;
        }
        // Advances to level 1 before fading out the arm and the last frame, which stayed visible.
        AddAnimationLv();
        armImage.DOFade(0, 0.5f).SetEase(Ease.Linear);
        handList[handListCount - 1].DOFade(0, 0.5f).SetEase(Ease.Linear);
        fingerList[handListCount - 1].DOFade(0, 0.5f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// 齒輪動畫
    /// </summary>
    void GearAnimation()
    {
        // At level 4 both targets stay 0, so the ternaries below set both speeds to 0 and the
        // gears stop.
        if (animationLv > 0 && animationLv < 5)
        {
            float gear1Speed = gearSpeads[0];
            float gear2Speed = gearSpeads[1];
            float t = Time.deltaTime;
            float animation1Zrot = 0;
            float animation2Zrot = 0;
            if (animationLv == 1)
            {
                animation1Zrot = 90f;
                animation2Zrot = 45f;
            }
            else if (animationLv == 2 || animationLv == 3)
            {
                animation1Zrot = 360f;
                animation2Zrot = 180f;
            }
            // Speed rises by one fifth of the target per second and is clamped at the target, so
            // it reaches full speed in about 5 s. Example: at level 1, gear 0 gains 18 deg/s each
            // second until it reaches 90 deg/s.
            gear1Speed = gear1Speed < animation1Zrot ? gear1Speed + (animation1Zrot / 5f) * t : animation1Zrot;
            gear2Speed = gear2Speed < animation2Zrot ? gear2Speed + (animation2Zrot / 5f) * t : animation2Zrot;

            gearSpeads[0] = gear1Speed;
            gearSpeads[1] = gear2Speed;
            // Speeds are in degrees per second, so speed × deltaTime is this frame's angle.
            // LocalAxisAdd with zero duration adds that angle to the current rotation, and gear 1
            // turns the opposite way.
            gearTransforms[0].DOLocalRotate(new Vector3(0, 0, gear1Speed * t), 0, RotateMode.LocalAxisAdd);
            gearTransforms[1].DOLocalRotate(new Vector3(0, 0, -1 * gear2Speed * t), 0, RotateMode.LocalAxisAdd);
        }
    }
    /// <summary>
    /// 手錶針的動畫
    /// </summary>
    void HandAnimation()
    {
        // The hands move at levels 1 to 3 only; level 4 leaves them in the HandStop(1) pose.
        if (animationLv > 0 && animationLv < 4)
        {
            float hour = handSpeads[0];
            float minute = handSpeads[1];
            float t = Time.deltaTime;
            float animation1HourZrot = 0;
            float animation1MinuteZrot = 0;
            if (animationLv == 1)
            {
                animation1HourZrot = 4.5f;
                animation1MinuteZrot = 90f;
                // Level 1 uses fixed speeds of 4.5 and 90 deg/s with no ramp.
                hour = animation1HourZrot;
                minute = animation1MinuteZrot;
            }
            else if (animationLv == 2 || animationLv == 3)
            {
                animation1HourZrot = 120f;
                animation1MinuteZrot = 1440f;
                // Levels 2 and 3 ramp from the stored level-1 speeds toward 120 and 1440 deg/s.
                // Example: hand 1 gains 288 deg/s each second, so it reaches 1440 from 90 after
                // about 4.7 s.
                hour = hour < animation1HourZrot ? hour + (animation1HourZrot / 5f) * t : animation1HourZrot;
                minute = minute < animation1MinuteZrot ? minute + (animation1MinuteZrot / 5f) * t : animation1MinuteZrot;
            }

            handSpeads[0] = hour;
            handSpeads[1] = minute;
            handTransforms[0].DOLocalRotate(new Vector3(0, 0, hour * t), 0, RotateMode.LocalAxisAdd);
            handTransforms[1].DOLocalRotate(new Vector3(0, 0, minute * t), 0, RotateMode.LocalAxisAdd);
        }
    }
    /// <summary>
    /// 顯示眼皮
    /// </summary>
    void ShowEyelid(bool isShow)
    {
        for (int i = 0; i < eyelids.Count; i++)
        {
            // true fills each lid image to 1 and false empties it to 0, each over 0.1 s.
            eyelids[i].DOFillAmount(isShow ? 1 : 0, 0.1f);
        }
    }

    /// <summary>
    /// 眼球被捏
    /// </summary>
    IEnumerator PupilPinchAnimation()
    {
        // The body runs at least once and repeats until a cycle ends while animationLv is 4.
        do
        {
            // The ranges are rebuilt each cycle from the current level, so a level change takes
            // effect on the next cycle; the defaults apply to levels 0 and 5.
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
            // One cycle: pinch out to a random value over 0.2 to 0.6 s, then 6 to 8 jitters around
            // it (the integer Random.Range excludes 9). It then holds for 2 to 2.5 s, eases back
            // to 0 to 0.02, and rests for a level-dependent time.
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
                    // Each jitter waits 1.2 times the duration it then gives its tween; for
                    // example, 0.15 gives a 0.18 s wait followed by a 0.15 s tween.
                    yield return new WaitForSeconds(animationTime * 1.2f);
                    eyeMaterial.DOFloat(pinchOutValue + UnityEngine.Random.Range(-0.02f, 0.015f), "_PinchUvAmount", animationTime);
                }
            }
            yield return new WaitForSeconds(shotQuickPinchTime);
            float resetPinchTime = 0.3f;
            eyeMaterial.DOFloat(UnityEngine.Random.Range(0f, 0.02f), "_PinchUvAmount", resetPinchTime).SetEase(Ease.Linear);
            // Waits pinchOutTime, the cycle's random outward duration, rather than resetPinchTime.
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
        // Never exits on its own; it runs until the coroutine is stopped, as deactivating the
        // object does.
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
            // Waits first, then tweens the pupil's local position to a random point in the level's
            // range.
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

    /// <summary>
    /// World z angles in degrees for hand 0 and hand 1, used by HandStop: nearSixAngle on enable,
    /// nearSevenAngle at level 4 and sevenAngle at level 5.
    /// </summary>
    private float[] nearSixAngle = new float[]
    {
        189.48f,
        36.85f,
    };
    private float[] nearSevenAngle = new float[]
    {
        148.14f,
        2.48f,
    };
    private float[] sevenAngle = new float[]
    {
        148.24f,
        0,
    };
    /// <summary>
    /// Current spin speeds in degrees per second for the two gears and the two hands. They are kept
    /// between frames so the ramps in GearAnimation and HandAnimation carry on.
    /// </summary>
    private float[] gearSpeads = new float[] { 0, 0 };
    private float[] handSpeads = new float[] { 0, 0 };
}
