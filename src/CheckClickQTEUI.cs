/*
 * Runs a heartbeat timing challenge in which Show waits half a second of real time and then starts
 * PlayHeartBeatAnim. That method loops one beat at a time, growing and shrinking a circle mask,
 * while Update reads Space or the Action1 control and opens the press window whenever the mask's x
 * scale is at least 0.75. A beat with no press, or a press outside the window, goes through
 * ErrorEvent. ErrorEvent records at most one error per beat index, advances the progress sprite
 * and reports the error count. Each recorded error stays live for three seconds and speeds up
 * later beats, and Hide cancels the shared token and resets the round state.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class CheckClickQTEUI : MonoBehaviour
{
    public float speedUpVolume;
    public Image heartImage;
    public Image circleMaskImage;
    public Image progressImage;
    public Image progressFrameImage;
    public List<Sprite> progressSpriteSamllList;
    public List<Sprite> progressSpritLargeList;
    public List<Sprite> progressFrameSpriteList;
    private CancellationTokenSource cts = new CancellationTokenSource();

    private int index;

    private List<int> errorIndexList = new List<int>();

    /// <summary>
    /// Seconds left for each recorded error; Update counts them down, only positive entries speed
    /// up beats, and expired entries stay in the list.
    /// </summary>
    private List<float> errorTimeList = new List<float>();

    private int maxErrorCount;

    private bool isGaming;

    /// <summary>
    /// Per-beat flag keyed by beat index, set false when a beat starts and true on any press, then
    /// removed once the beat ends.
    /// </summary>
    private Dictionary<int, bool> isClickDictionary = new Dictionary<int, bool>();

    private bool canClick;

    private List<Sprite> curProgressSpriteList = new List<Sprite>();

    private Util.IntParamFunction errorCallback;

    private Util.FloatParamFunction effectCallback;

    private Transform circleMaskImageTransform;
    public int MaxErrorCount => maxErrorCount;

    private void Start()
    {
        // A zero-length scale tween puts the mask at scale 0 at once, and the transform is cached
        // for the per-frame window check.
        circleMaskImage.transform.DOScale(0.0f, 0.0f).SetEase(Ease.OutExpo);
        circleMaskImageTransform = circleMaskImage.transform;
    }

    private void OnEnable()
    {
        heartImage.material.SetFloat("_FishEyeUvAmount", 0.0f);
    }

    private async void PlayHeartBeatAnim()
    {
        try
        {
            while (isGaming)
            {
                isClickDictionary[index] = false;
                int num = 0;
                for (int i = 0; i < errorTimeList.Count; i++)
                {
                    if (errorTimeList[i] > 0)
                    {
                        num++;
                    }
                }

                // Example: speedUpVolume 0.3 with two live errors gives speed 0.5, so each half of
                // the beat lasts 0.25 s, the hold at full size lasts 0.1 s and the heartbeat pitch
                // is 1.5; the 0.7 cap gives 0.15 s halves.
                float speed = speedUpVolume + 0.1f * num;
                if (speed >= 0.7f)
                {
                    speed = 0.7f;
                }

                float duration = (1 - speed) / 2;
                effectCallback?.Invoke(duration);
                await circleMaskImage.transform.DOScale(1, duration).SetEase(Ease.OutExpo)
                    .WithCancellation(cts.Token);
                await UniTask.Delay(System.TimeSpan.FromSeconds(0.2f * (1 - speed)), false,
                    PlayerLoopTiming.Update, cts.Token);
                effectCallback?.Invoke(duration);
                // Once the mask has shrunk, the heartbeat plays and a 0.3 s fisheye pulse starts
                // on the heart; the pulse is not awaited, so the next beat begins while it runs.
                await circleMaskImage.transform.DOScale(0, duration).SetEase(Ease.InExpo).OnComplete(() =>
                {
                    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Heartbeat", false);
                    SoundManager.instance.effectAudioSourceDict["Music/2 ChapterTwo/Section 3/Heartbeat"].audioSource
                        .pitch = 1 + speed;
                    DOTween.Sequence().Append(heartImage.material
                        .DOFloat(0.12f, "_FishEyeUvAmount", 0.15f).SetEase(Ease.OutExpo))
                        .Append(heartImage.material
                            .DOFloat(0.0f, "_FishEyeUvAmount", 0.15f).SetEase(Ease.InExpo)).Play()
                        .WithCancellation(cts.Token);
                }).WithCancellation(cts.Token);
                // The flag is read only after the whole grow, hold and shrink cycle, so a press at
                // any point during the beat counts.
                if (!isClickDictionary[index])
                {
                    ErrorEvent();
                }

                index++;
                if (isClickDictionary.ContainsKey(index - 1))
                {
                    isClickDictionary.Remove(index - 1);
                }
            }
        }
        catch (System.Exception e)
        {
            // A cancel from Hide also lands here, so the loop ends through ResetValue.
            Debug.LogError("游戏结束" + e);
            ResetValue();
        }
    }

    //玩家失误事件
    private void ErrorEvent()
    {
        int num = 0;
        for (int i = 0; i < errorTimeList.Count; i++)
        {
            if (errorTimeList[i] > 0)
            {
                num++;
            }
        }

        // While the base speed plus live errors already reaches the 0.7 cap during beats 0 to 2,
        // no error is recorded.
        if (speedUpVolume + 0.1f * num >= 0.7f&&index<=2)
        {
            return;
        }

        if (!errorIndexList.Contains(index))
        {
            errorTimeList.Add(3);
            errorIndexList.Add(index);
            // The sprite list is indexed by error count minus one, so it needs an entry for every
            // error that can be recorded.
            progressImage.sprite = curProgressSpriteList[errorIndexList.Count - 1];
            errorCallback?.Invoke(errorIndexList.Count);
        }
    }

    private void Update()
    {
        if (!isGaming)
        {
            return;
        }

        canClick = circleMaskImageTransform.localScale.x >= 0.75f;

        for (int i = 0; i < errorTimeList.Count; i++)
        {
            float residueTime = errorTimeList[i];
            if (residueTime <= 0)
            {
                continue;
            }

            errorTimeList[i] = residueTime - Time.deltaTime;
        }

        bool isTarget = false;
        // For each device, only the first control pressed this frame is checked before that
        // device's scan stops, so Action1 counts only when it is that first control.
        foreach (var d in InputManager.Devices)
        {
            foreach (var control in d.Controls)
            {
                if (control != null && control.WasPressed)
                {
                    if (control.Target == InputControlType.Action1)
                    {
                        isTarget = true;
                    }

                    break;
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Space) || isTarget)
        {
            if (!canClick)
            {
                ErrorEvent();
            }

            // An early press is marked as a press even after it has logged an error; ErrorEvent
            // then skips this beat because its index is already stored.
            isClickDictionary[index] = true;
        }
    }

    public void Show(int maxErrorCount)
    {
        this.maxErrorCount = maxErrorCount;
        // A limit of 5 picks the small sprite set and the first frame sprite; any other limit
        // picks the large set and the second frame sprite.
        if (this.maxErrorCount == 5)
        {
            curProgressSpriteList = progressSpriteSamllList;
            progressImage.sprite = progressFrameSpriteList[0];
            progressFrameImage.sprite = progressFrameSpriteList[0];
        }
        else
        {
            curProgressSpriteList = progressSpritLargeList;
            progressImage.sprite = progressFrameSpriteList[1];
            progressFrameImage.sprite = progressFrameSpriteList[1];
        }

        gameObject.SetActiveFast(true);
        Util.DelayExecuteWithSecondsRealtime(0.5f, () =>
        {
            isGaming = true;
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Heartbeat");
            PlayHeartBeatAnim();
        });
    }

    public void Hide()
    {
        cts.Cancel();
        ResetValue();
        SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 3/Heartbeat");
        gameObject.SetActiveFast(false);
    }

    private void ResetValue()
    {
        errorIndexList.Clear();
        errorTimeList.Clear();
        isClickDictionary.Clear();
        index = 0;
        isGaming = false;
        canClick = false;
        progressImage.fillAmount = 0;
        progressFrameImage.fillAmount = 1;
        // A fresh source is needed because a cancelled token would end the next round's first
        // await at once.
        cts = new CancellationTokenSource();
    }

    public void SetEnvironmentEffect(Util.FloatParamFunction callback)
    {
        effectCallback = callback;
    }

    public void SetErrorState(Util.IntParamFunction callback)
    {
        errorCallback = callback;
    }
}
