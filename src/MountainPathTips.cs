/*
 * Plays a looping demonstration on a Spine character. It runs to movePos0, idles while the
 * indicator/highLight pair blinks three times, runs to movePos1, then snaps back to its start and
 * repeats after a one-second pause. Only after the first full cycle is tipsFinish set, and only
 * then does a button click or the Action1 input dismiss the tips and reset the MountainPath stage.
 * OnEnable records the character's start position and OnDisable puts it back, so each activation
 * begins from the same spot.
 */
using System.Collections;
using DG.Tweening;
using InControl;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class MountainPathTips : MonoBehaviour
{
    public SkeletonGraphic mountainZCY;
    public GameObject indicator;
    public GameObject highLight;
    public GameObject movePos0;
    public GameObject movePos1;

    public MountainPath mountainPath;

    public GameObject insuranceBg;

    /// <summary>
    /// Counts the blinks left in the current highlight sequence; it is set back to 3 after the
    /// callback runs.
    /// </summary>
    private int hightLightLoopIndex = 3;
    private Vector3 startPos;
    private bool tipsFinish = false;
    /// <summary>
    /// Cleared at the top of each loop and set by the last tween's completion, so the coroutine
    /// waits out one whole cycle.
    /// </summary>
    private bool enterLoop = true;
    private KeystrokeLayer layer;

    void Start()
    {
        gameObject
            .GetComponent<Button>()
            .onClick.AddListener(() =>
            {
                if (tipsFinish)
                {
                    mountainPath.ResetStage();
                    gameObject.SetActiveFast(false);
                }
            });
    }

    private void OnEnable()
    {
        // Re-enabling locks dismissal again until a new cycle has finished.
        tipsFinish = false;
        startPos = mountainZCY.transform.localPosition;

        indicator.SetActiveFast(true);
        highLight.SetActiveFast(false);
        StartCoroutine(StartTips());

        // Handle registration goes to Util.DelayExecuteByMono together with a predicate that
        // checks for a base UI layer on the parent.
        Util.DelayExecuteByMono(
            this,
            () =>
            {
                layer = KeystrokeManager.FindBaseUILayer(transform);

                layer.RegisterHandle(
                    InputControlType.Action1,
                    null,
                    (InputControl inputControl) =>
                    {
                        if (tipsFinish)
                        {
                            mountainPath.ResetStage();
                            gameObject.SetActiveFast(false);
                            // Unlike the button path, dismissing through the input handler also
                            // activates insuranceBg.
                            insuranceBg.SetActiveFast(true);
                        }
                    }
                );
            },
            () =>
            {
                return KeystrokeManager.FindBaseUILayer(transform.parent) != null;
            }
        );
    }

    private void OnDisable()
    {
        // DOKill stops the running move tweens without firing their completion callbacks. Unity
        // already stops this object's coroutines when it is deactivated.
        mountainZCY.transform.DOKill();
        mountainZCY.transform.localPosition = startPos;
    }

    IEnumerator StartTips()
    {
        while (true)
        {
            // The tween chain below runs through callbacks, not inside this coroutine, so the
            // WaitUntil is what keeps one cycle from overlapping the next.
            enterLoop = false;
            mountainZCY
                .transform.DOLocalMove(movePos0.transform.localPosition, 2)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    mountainZCY.AnimationState.SetAnimation(0, "idle", true);
                    StartCoroutine(
                        SetHightLight(() =>
                        {
                            mountainZCY.AnimationState.SetAnimation(0, "run", true);
                            mountainZCY
                                .transform.DOLocalMove(movePos1.transform.localPosition, 2)
                                .SetEase(Ease.Linear)
                                .OnComplete(() =>
                                {
                                    mountainZCY.transform.localPosition = startPos;
                                    enterLoop = true;
                                });
                        })
                    );
                });

            yield return new WaitUntil(() =>
            {
                return enterLoop;
            });

            tipsFinish = true;
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator SetHightLight(Util.NoneParamFunction callback)
    {
        // Each pass shows highLight for 0.3 s and then indicator for 0.3 s, so three blinks take
        // 1.8 s before the callback starts the second run.
        while (hightLightLoopIndex > 0)
        {
            hightLightLoopIndex--;
            indicator.SetActiveFast(false);
            highLight.SetActiveFast(true);
            yield return new WaitForSeconds(0.3f);
            indicator.SetActiveFast(true);
            highLight.SetActiveFast(false);
            yield return new WaitForSeconds(0.3f);
        }
        callback?.Invoke();
        hightLightLoopIndex = 3;
    }
}
