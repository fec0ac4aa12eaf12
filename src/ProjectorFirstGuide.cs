/*
 * Loops a hint animation that fades the bag slide out and the turntable slide in. A static
 * instance and a guideFinish flag let ProjectorGuide check progress. OnEnable resets the images,
 * and Guide then repeats until OnDisable cancels the token.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 放映机幻灯片引导
/// </summary>
public class ProjectorFirstGuide : MonoBehaviour
{
    public static ProjectorFirstGuide instance;
    public Image bagSlideLFS;
    public Image turntableSlideLFS;
    /// <summary>
    /// Set once the first fade cycle completes and reset only in OnEnable, so it stays true for
    /// later loops.
    /// </summary>
    public bool guideFinish;
    private CancellationTokenSource cts;
    private void Awake()
    {
        // When a second instance appears, it destroys itself and instance keeps the first one.
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }

    async void OnEnable()
    {
        guideFinish = false;
        cts = new CancellationTokenSource();
        await Init();
        Guide();
    }

    /// <summary>
    /// Each cycle waits 0.5 s, cross-fades over 0.5 s, holds 1 s, resets, then starts the next
    /// cycle without awaiting it.
    /// </summary>
    private async UniTask Guide()
    {
        try
        {
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: cts.Token);
            bagSlideLFS.DOFade(0, 0.5f).WithCancellation(cts.Token);
            await turntableSlideLFS.DOFade(1, 0.5f).WithCancellation(cts.Token);
            guideFinish = true;
            await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: cts.Token); 
            await Init();
            Guide();
        }
        catch (Exception e)
        {
            // Cancellation from OnDisable ends the loop here and is logged.
            Debug.Log(e);
        }
    }

    private async UniTask Init()
    {
        bagSlideLFS.DOFade(1, 0).WithCancellation(cts.Token);
        await turntableSlideLFS.DOFade(0, 0).WithCancellation(cts.Token);
    }

    private void OnDisable()
    {
        // Cancels before disposing so pending delays and tweens stop first.
        cts.Cancel();
        cts.Dispose();
    }
}
