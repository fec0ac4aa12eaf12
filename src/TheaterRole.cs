/*
 * Drives a puppet-style stage character with DOTween: mouth flapping while speaking, a small
 * side-to-side wobble, hops, half turns, moves to a position, and a random eye blink. Each action
 * animates either the mouth transform, the character's own local position or rotation, or the
 * alpha of the eye image. Callback versions take an optional function to run when they finish. The
 * Async versions instead wait on the shared isAsyncWaiting flag, which the tween's completion
 * handler sets. Blinking is stopped through the cts token, which StopBlink cancels and OnDisable
 * triggers.
 */
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine.UI;
using System;
using System.Threading;

public class TheaterRole : MonoBehaviour
{
    public GameObject mouth;
    public Image eye;

    /// <summary>
    /// The looping mouth sequence built by Speak and killed by StopSpeak.
    /// </summary>
    Sequence speak;
    /// <summary>
    /// The wobble sequence built by SlightlyShaking and killed by StopSlightlyShaking; MoveToPos
    /// and AsyncMoveToPos use their own local sequence of the same name instead.
    /// </summary>
    Sequence shake;
    /// <summary>
    /// The mouth's rest position, recorded in Start and tweened back to by StopSpeak.
    /// </summary>
    Vector3 origiMouthPos;
    bool isBlinking;
    /// <summary>
    /// Completion flag for the Async methods; each one resets it to false when it starts and awaits
    /// it, so overlapping Async calls share one signal.
    /// </summary>
    bool isAsyncWaiting;

    /// <summary>
    /// Replaced by StopBlink after it is cancelled, so a later Blinking call gets a fresh token.
    /// </summary>
    CancellationTokenSource cts = new CancellationTokenSource();

    void Start()
    {
        if (mouth != null)
        {
            // Only recorded when a mouth is assigned, so StopSpeak returns the mouth to where it
            // was when the scene started.
            origiMouthPos = mouth.transform.localPosition;
        }
    }
    private void OnDisable()
    {
        // Cancels any pending blink so the fade tweens stop when the object is disabled.
        StopBlink();
    }

    /// <summary>
    /// mouthDistance是张嘴往下的距离，默认2.8f，根据具体x值适配，一般调整角色的嘴型定到2.8就行了
    /// </summary>
    public void Speak(float mouthDistance = 2.8f,float openTime = 0.38f, float closeTime = 0.38f)
    {
        // Both target positions are computed now from the current mouth position: with
        // mouthDistance 2.8 and the mouth at y 0, tween a goes down to y -2.8 and tween b goes
        // back to y 0.
        Tween a = DOTween.To(() => mouth.transform.localPosition, x => mouth.transform.localPosition = x, mouth.transform.localPosition - new Vector3(0, mouthDistance, 0), openTime);
        Tween b = DOTween.To(() => mouth.transform.localPosition, x => mouth.transform.localPosition = x, mouth.transform.localPosition, closeTime);

        speak = DOTween.Sequence();
        speak.Append(a);
        speak.Append(b);
        // A loop count of -1 repeats open and close until StopSpeak kills the sequence.
        speak.SetLoops(-1);
        // Speaking also starts the looping body wobble, which StopSpeak stops.
        SlightlyShaking();
    }

    public void StopSpeak()
    {
        StopSlightlyShaking();
        speak.Kill();
        // Eases the mouth back over 0.56 s from wherever the killed loop left it.
        DOTween.To(() => mouth.transform.localPosition, x => mouth.transform.localPosition = x, origiMouthPos, 0.56f);

    }

    public void Crowhop(float shakeDistance = 13.8f, float shakeUpTime = 0.38f, float shakeDownTime = 0.38f,Util.NoneParamFunction callback = null)
    {
        // The rise target is fixed at call time: starting at y 0, the default 13.8 lifts the
        // character to y 13.8 over shakeUpTime.
        DOTween.To(() => this.transform.localPosition, x => this.transform.localPosition = x, this.transform.localPosition + new Vector3(0, shakeDistance, 0), shakeUpTime).OnComplete(() =>
        {
            // The fall target is computed from the position at the top of the hop, so it lands
            // shakeDistance lower, back at y 0 in the example, before the callback runs.
            DOTween.To(() => this.transform.localPosition, x => this.transform.localPosition = x, this.transform.localPosition - new Vector3(0, shakeDistance, 0), shakeDownTime).OnComplete(() => { if (callback != null) { callback(); } });
        });
    }

    public void LookAround(Util.NoneParamFunction callback = null)
    {
        // Rotation tweens here take euler angles: the character turns to y -180 in 0.38 s, then
        // back to y 0 in another 0.38 s.
        DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, -180f, 0), 0.38f).OnComplete(() =>
        {
            DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, 0), 0.38f).OnComplete(() => { if (callback != null) { callback(); } });
        });
    }

    /// <summary>
    /// 与官方组修改的方法，用于回到新的scene时能有转一圈的效果
    /// </summary>
    public async UniTask AsyncLookAround()
    {
        isAsyncWaiting = false;
        DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, -180f, 0), 0.38f).OnComplete(() =>
            {
                DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, 0), 0.38f).OnComplete(() => { isAsyncWaiting = true; });
            });

        // Resumes only after the second half of the turn completes and sets the flag.
        await UniTask.WaitUntil(() => isAsyncWaiting);
    }

    public void TurnBack(int scale = 1, float time = 0.38f, Util.NoneParamFunction callback = null)
    {
        DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, -180f, 0), time).OnComplete(() =>
        {
            // After the half turn, the rotation snaps back to zero and the facing comes from the
            // sign of the x scale. For example, scale -1 with localScale.x 2 gives (-2, 2, 2). The
            // y and z values are also set to the size of x.
            this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            //A区修改，修复default角度下Rigging后Scale会乱的问题
            this.transform.localScale = new Vector3(scale * Mathf.Abs(this.transform.localScale.x), Mathf.Abs(this.transform.localScale.x), Mathf.Abs(this.transform.localScale.x));
            if (callback != null) { callback(); }
        });
    }

    /// <summary>
    /// 与官方组修改的方法，用于回到新的scene时能有转一圈的效果
    /// </summary>
    public async UniTask AsyncTurnBack(int scale = 1, float time = 0.38f)
    {
        isAsyncWaiting = false;
        DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, -180f, 0), time).OnComplete(() =>
        {
            this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            //A区修改，修复default角度下Rigging后Scale会乱的问题
            this.transform.localScale = new Vector3(scale * Mathf.Abs(this.transform.localScale.x), Mathf.Abs(this.transform.localScale.x), Mathf.Abs(this.transform.localScale.x));
            isAsyncWaiting = true;
        });
        // Returns once the completion handler has reset the rotation and scale.
        await UniTask.WaitUntil(() => isAsyncWaiting);
    }

    public void MoveToPos(Vector3 tragetPos, float time = 0f, Util.NoneParamFunction callback = null, Ease moveEase = Ease.OutQuad)
    {
        // The movement sound plays for the whole move and is stopped by name in the completion
        // handler.
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Character movement");

        Tween a = DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, 1.2f), 0.2f);
        Tween b = DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, 0), 0.2f);
        Tween c = DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, -1.2f), 0.2f);
        Tween d = DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, 0), 0.2f);

        // Each pass of this wobble tilts the character to +1.2°, back to 0, to -1.2°, then back to
        // 0 around z, taking 0.8 s in all and looping until the move completes.
        Sequence shake = DOTween.Sequence();
        shake.Append(a);
        shake.Append(b);
        shake.Append(c);
        shake.Append(d);
        shake.SetLoops(-1);

        // The ease applies only to the position tween, and the rotating wobble keeps playing while
        // the character travels.
        DOTween.To(() => this.transform.localPosition, x => this.transform.localPosition = x, tragetPos, time).OnComplete(() =>
        {
            SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 3/Character movement");

            // The callback runs before the wobble is killed and the rotation is eased back to zero
            // over 0.2 s.
            if (callback != null)
            { callback(); }
            shake.Kill();
            DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, 0), 0.2f);
        }).SetEase(moveEase);
    }

    public async UniTask AsyncMoveToPos(Vector3 tragetPos, float time = 0f, Ease moveEase = Ease.OutQuad)
    {
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Character movement");

        Tween a = DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, 1.2f), 0.2f);
        Tween b = DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, 0), 0.2f);
        Tween c = DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, -1.2f), 0.2f);
        Tween d = DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, 0), 0.2f);

        Sequence shake = DOTween.Sequence();
        shake.Append(a);
        shake.Append(b);
        shake.Append(c);
        shake.Append(d);
        shake.SetLoops(-1);

        isAsyncWaiting = false;
        // Same move as MoveToPos, but it sets the flag instead of calling a callback.
        DOTween.To(() => this.transform.localPosition, x => this.transform.localPosition = x, tragetPos, time).OnComplete(() =>
        {
            // Set first, so the awaiting caller resumes on the next check while the sound is
            // stopped and the tilt is eased out.
            isAsyncWaiting = true;
            SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 3/Character movement");
            
            shake.Kill();
            DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, 0), 0.2f);
        }).SetEase(moveEase);

        await UniTask.WaitUntil(() => isAsyncWaiting);
    }

    public void SlightlyShaking(float value = 1.2f, bool isloop = true)
    {
        // Each step takes 0.2 s; with value 1.2 the z angle goes 1.2°, 0°, -1.2°, 0°.
        Tween a = DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, value), 0.2f);
        Tween b = DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, 0), 0.2f);
        Tween c = DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, -value), 0.2f);
        Tween d = DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, 0), 0.2f);

        shake = DOTween.Sequence();
        shake.Append(a);
        shake.Append(b);
        shake.Append(c);
        shake.Append(d);

        // With isloop false the four steps play once, 0.8 s in total.
        if (isloop) { shake.SetLoops(-1); }
        else { shake.SetLoops(1); }
    }
    public void StopSlightlyShaking()
    {
        // Kills the field sequence, then tweens the tilt back to level from wherever it stopped.
        shake.Kill();
        DOTween.To(() => this.transform.localRotation, x => this.transform.localRotation = x, new Vector3(0, 0, 0), 0.2f);
    }

    public async void Blinking()
    {
        if(eye == null) { return; }
        // The token is taken before the random wait. If StopBlink runs during that wait, this
        // token is already cancelled and the next fade throws.
        CancellationToken token = cts.Token;

        // Waits a random 10 to 18 s between blinks; this delay itself does not watch the token.
        await UniTask.Delay(TimeSpan.FromSeconds(UnityEngine.Random.Range(10f, 18f)));

        try
        {
            isBlinking = true;
            // Raising the eye image to full alpha for 0.2 s, holding 0.5 s, then fading it out
            // forms one blink. Cancelling the token kills the running fade tween and throws.
            await eye.DOFade(1f, 0.2f).SetEase(Ease.Linear).ToUniTask(TweenCancelBehaviour.Kill, token);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            await eye.DOFade(0f, 0.2f).SetEase(Ease.Linear).ToUniTask(TweenCancelBehaviour.Kill, token);

            // Starts the next cycle without awaiting it. That cycle reads the current cts, so
            // blinking goes on until it is cancelled.
            Blinking();
        }
        catch (Exception)
        {
            // Any exception, including the cancellation thrown after StopBlink, ends the blink
            // chain.
            isBlinking = false;
        }
        
    }
    public void StopBlink()
    {
        isBlinking = false;
        cts.Cancel();
        // The cancelled source cannot be reused, so a new one gives a later Blinking call a live
        // token.
        cts = new CancellationTokenSource();
    }
}
