/*
 * Animates a seated character's UI avatar. It crossfades between expression avatars, blinks the
 * eyes, moves the mouth while speaking, sways the hands and bobs the body and head in a breathing
 * loop. OnEnable resets everything through Cancel, then starts timer loops with Invoke and
 * InvokeRepeating. Blink and speak reschedule themselves until they are cancelled by method name.
 * The breathing sequences use this component as their DOTween target so they can all be killed
 * together. Shared state is the current status, which indexes avatarList, and the body and head Y
 * baselines, which are captured once.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class DinningRole : MonoBehaviour
{
    public List<CanvasGroup> avatarList;
    public List<Image> eyeList;
    public List<Image> mouseList;
    /// <summary>
    /// Current expression. Its integer value is used directly as an index into avatarList, so the
    /// list needs an entry for every status passed to ChangeState.
    /// </summary>
    private RoleStatusEnum status;

    public Animator rightHandAnimator;
    public Animator leftHandAnimator;
    public RectTransform leftHandRT;
    public RectTransform rightHandRT;
    public RectTransform bodyTransform;
    public RectTransform headTransform;
    /// <summary>
    /// Added to both ends of the breathing dip ranges. At 0 the body dips 2.5–3 units and the head
    /// 1.5–2 units.
    /// </summary>
    public float BreathingOffY = 0f;
    private float bodyPosY;
    private float headPosY;
    /// <summary>
    /// Makes InitBodyPos capture the baselines only on the first enable, so later enables reuse the
    /// original rest positions.
    /// </summary>
    private bool bodyPosInited;

    void OnEnable()
    {
        float delay = UnityEngine.Random.Range(1.0f, 3.0f);
        float delay2 = UnityEngine.Random.Range(3.0f, 6.0f);
        // Cancel runs first, so re-enabling never stacks a second blink chain or hand repeat on
        // top of the old ones.
        Cancel();
        // The first hand sway comes after 3 s, then one every 12 s.
        InvokeRepeating("RandomMoveLeftHand", 3.0f, 12f);
        Invoke("RandomBlink", delay2);
        InitBodyPos();
        Breathing();
    }

    void Cancel()
    {
        for (int i = 0; i < avatarList.Count; i++)
        {
            // Zero-duration fades snap avatar 0 fully visible and every other avatar hidden.
            DOTweenModuleUI.DOFade(avatarList[i], i == 0 ? 1 : 0, 0f);
        }

        ChangeState(RoleStatusEnum.NORMAL, 0.8f);
        StopSpeak();
        CancelInvoke("RandomMoveLeftHand");
        CancelInvoke("RandomBlink");
    }

    public void StopBlink()
    {
        CancelInvoke("RandomBlink");
    }

    /// <summary>
    /// Closes each eye over 0.1 s, holds for 0.1 s of real time, and reopens it over 0.1 s. It then
    /// schedules itself again after 3–6 s, so the chain ends only through StopBlink or Cancel.
    /// </summary>
    public void RandomBlink()
    {
        for(int i = 0; i < eyeList.Count; i++)
        {
            // A per-iteration local, so each closure fades its own image.
            Image eye = eyeList[i];
            DOTweenModuleUI.DOFade(eye, 0, 0.1f).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    Util.DelayExecuteWithSecondsRealtime(0.1f, () =>
                    {
                        DOTweenModuleUI.DOFade(eye, 1f, 0.1f).SetEase(Ease.Linear);
                    });
                });
        }

        float delay = UnityEngine.Random.Range(3.0f, 6.0f);
        Invoke("RandomBlink", delay);
    }

    /// <summary>
    /// One mouth cycle lasts 0.1 + 0.14 + 0.14 = 0.38 s, shorter than the 0.5–0.6 s reschedule, so
    /// cycles do not overlap. Runs until StopSpeak cancels it.
    /// </summary>
    public void Speak()
    {
        for (int i = 0; i < mouseList.Count; i++)
        {
            Image mouse = mouseList[i];
            DOTweenModuleUI.DOFade(mouse, 14f, 0.1f).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    Util.DelayExecuteWithSecondsRealtime(0.14f, () =>
                    {
                        DOTweenModuleUI.DOFade(mouse, 0f, 0.14f).SetEase(Ease.Linear);
                    });
                    ;
                });
        }

        Invoke("Speak", UnityEngine.Random.Range(0.5f, 0.6f));
    }

    public void StopSpeak()
    {
        CancelInvoke("Speak");
        for (int i = 0; i < mouseList.Count; i++)
        {
            // Cancelling the invoke alone would leave a mouth visible; this fades every mouth out
            // over 0.2 s.
            DOTweenModuleUI.DOFade(mouseList[i], 0, 0.2f).SetEase(Ease.Linear);
        }
    }

    private void InitBodyPos()
    {
        if (bodyPosInited) return;
        bodyPosInited = true;
        bodyPosY = bodyTransform.anchoredPosition.y;
        headPosY = headTransform.anchoredPosition.y;
    }

    private void RandomMoveLeftHand()
    {
        if (!leftHandRT)
            return;
        var tarLeftRotZ = UnityEngine.Random.Range(-1f, -2f);
        // The float factor is at least 1.5, so the product is 0 only when the integer Range(0, 2)
        // returns 0, giving symbol 1. A 1 gives -1.
        int symbol = UnityEngine.Random.Range(1.5f, 2.5f) * UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;
        // The left hand turns to an absolute 0.3–0.5 degrees, then after 2–3 s returns to 0–0.2
        // degrees.
        var leftTween = leftHandRT.DOLocalRotate(new Vector3(0, 0, UnityEngine.Random.Range(0.3f, 0.5f)), 1.5f,
                RotateMode.FastBeyond360)
            .SetEase(Ease.Linear);
        // LocalAxisAdd adds symbol degrees. The delayed call below adds the opposite amount,
        // returning the right hand to where it started.
        var right = rightHandRT.DOLocalRotate(new Vector3(0, 0, symbol * 1f), 1.3f,
            RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
        
        Util.DelayExecuteWithSecondsRealtime(UnityEngine.Random.Range(2f, 3f), () =>
        {
            leftHandRT.DOLocalRotate(new Vector3(0, 0, UnityEngine.Random.Range(0f, 0.2f) * 1), 1.5f,
                RotateMode.FastBeyond360).SetEase(Ease.Linear);
        });
        Util.DelayExecuteWithSecondsRealtime(UnityEngine.Random.Range(2.5f, 3.5f), () =>
        {
            rightHandRT.DOLocalRotate(new Vector3(0, 0, symbol * -1f), 1.5f,
                RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
        });
    }
    public void Breathing()
    {
        float part1Dur = UnityEngine.Random.Range(1.3f, 1.6f);
        float part2Dur = UnityEngine.Random.Range(1.3f, 1.6f);
        float waitDur = UnityEngine.Random.Range(0.3f, 0.5f);
        // Both sequences target this component, so this kill removes the ones from any earlier
        // call before new ones start.
        DOTween.Kill(this);
        if (bodyTransform)
        {
            Vector2 initPos = bodyTransform.anchoredPosition;
            var sequence = DOTween.Sequence();
            // The extra 0.3 s makes the body start its dip after the head.
            sequence.AppendInterval(waitDur + 0.3f);
            // Targets are built from the stored baseline, not the current position, so restarting
            // mid-dip does not drift.
            sequence.Append(bodyTransform.DOAnchorPos(new Vector2(initPos.x, bodyPosY - UnityEngine.Random.Range(2.5f + BreathingOffY, 3f + BreathingOffY)), part1Dur));
            sequence.Append(bodyTransform.DOAnchorPos(new Vector2(initPos.x, bodyPosY), part2Dur));
            // Loops without end; the next call to Breathing kills it before starting a new sway.
            sequence.SetLoops(-1);
            sequence.SetTarget(this);
            sequence.Play();
        }
        if (headTransform)
        {
            Vector2 initPos = headTransform.anchoredPosition;
            
            var sequence = DOTween.Sequence();
            sequence.AppendInterval(waitDur);
            sequence.Append(headTransform.DOAnchorPos(new Vector2(initPos.x, headPosY - UnityEngine.Random.Range(1.5f + BreathingOffY, 2.0f + BreathingOffY)), part1Dur));
            // The head pauses 0.3 s at the bottom. With the body's 0.3 s longer lead-in, both
            // loops last waitDur + 0.3 + part1Dur + part2Dur and stay in step.
            sequence.AppendInterval(0.3f);
            sequence.Append(headTransform.DOAnchorPos(new Vector2(initPos.x, headPosY), part2Dur));
            sequence.SetLoops(-1);
            sequence.SetTarget(this);
            sequence.Play();
        }
        
    }
    /// <summary>
    /// Switches the visible expression avatar. The new status's group fades in and the previous one
    /// fades out over during seconds.
    /// </summary>
    public void ChangeState(RoleStatusEnum status, float during = 0.8f)
    {
        int curState = (int)status;
        int preState = (int)this.status;
        bool isSameState = this.status == status;
        this.status = status;
        
        CanvasGroup preCanvasGroup = avatarList[preState];
        CanvasGroup curCanvasGroup = avatarList[curState];

        if (isSameState)
        {
            // Re-selecting the same status just snaps its avatar to full alpha.
            DOTweenModuleUI.DOFade(curCanvasGroup, 1f, 0);
        }
        else
        {
            // The current group is reset to 0 first, so the crossfade always starts from hidden.
            DOTweenModuleUI.DOFade(curCanvasGroup, 0, 0);
            DOTweenModuleUI.DOFade(curCanvasGroup, 1f, during).SetEase(Ease.Linear);
            DOTweenModuleUI.DOFade(preCanvasGroup, 0, during).SetEase(Ease.Linear);
        }
    }

    private void OnDestroy()
    {
        // Stops the invoke loops and resets the avatar, mouth and state when the object goes away.
        Cancel();
    }
}
