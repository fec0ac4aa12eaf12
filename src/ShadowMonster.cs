/*
 * Drives a shadow sprite that fades in, glides from its start position to a chosen point in
 * shadowPosList, lingers, glides back, fades out and then calls finishCallback. While isShow is
 * true, EyeFlicker pulses shader brightness and fisheye values at random. CatchZcy cancels that
 * sequence and sends the shadow, fully visible, straight to the chosen point.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class ShadowMonster : MonoBehaviour
{
    public List<Transform> shadowPosList;

    private SpriteRenderer mRenderer;
    private Material mMaterial;

    private List<string> moveSoundList = new List<string>();

    private bool isShow;

    private Vector2 startPos;

    private CancellationTokenSource cts = new CancellationTokenSource();

    private void Start()
    {
        mRenderer = GetComponent<SpriteRenderer>();
        // The material is copied so that shader tweens change this shadow only, and the
        // zero-length tweens below set a random shake speed and hide the sprite at once.
        mMaterial = new Material(mRenderer.material);
        startPos = transform.position;
        mRenderer.material = mMaterial;
        mMaterial.DOFloat(Random.Range(0.4f, 1), "_ShakeUvSpeed", 0).SetEase(Ease.Linear);
        mRenderer.DOFade(0, 0).SetEase(Ease.Linear);
    }

    public async void Move(int index, float totalTime, float speed, Util.NoneParamFunction finishCallback)
    {
        try
        {
            Vector2 endPos = shadowPosList[index].position;
            float dis = Mathf.Abs(Vector2.Distance(endPos, startPos));
            float moveTime = dis / speed;
            // Idle time is whatever remains after both trips; for example, 6 units at speed 3
            // gives 2 s per trip, so a total of 7 s idles for 3 s, while a total under 4 s idles
            // for 0 s.
            float idleTime = Mathf.Max(totalTime - 2 * moveTime, 0);
            isShow = true;

            StartCoroutine("EyeFlicker");
            mRenderer.DOFade(1, 0.38f).SetEase(Ease.Linear).WithCancellation(cts.Token);
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.3799999952316284f), false,
                PlayerLoopTiming.Update, cts.Token);
            await mRenderer.transform.DOMove(endPos, moveTime).SetEase(Ease.Linear).OnComplete(() =>
            {
            }).WithCancellation(cts.Token);
            await UniTask.Delay(System.TimeSpan.FromSeconds(idleTime), false,
                PlayerLoopTiming.Update, cts.Token);
            await mRenderer.transform.DOMove(startPos, moveTime).SetEase(Ease.Linear).OnComplete(() =>
            {
            }).WithCancellation(cts.Token);
            isShow = false;
            StopCoroutine("EyeFlicker");
            // The fade-out is not awaited, so finishCallback runs as it starts.
            mRenderer.DOFade(0, 0.38f).SetEase(Ease.Linear)
                .SetId(index + "hide");
            finishCallback?.Invoke();
        }
        catch (System.OperationCanceledException e)
        {
            Debug.LogError("取消unitask:" + index + "---" + e);
        }
    }

    public void CatchZcy(int index)
    {
        cts.Cancel();
        Vector2 endPos = shadowPosList[index].position;
        float dis = Mathf.Abs(Vector2.Distance(endPos, startPos));
        mRenderer.DOFade(1, 0).SetEase(Ease.Linear);
        // The time comes from the start-to-target distance at 12 units per second, not from the
        // current position.
        float moveTime = dis / 12;
        mRenderer.transform.DOMove(endPos, moveTime).SetEase(Ease.Linear).OnComplete(() =>
        {
        });
    }

    IEnumerator EyeFlicker()
    {
        while (isShow)
        {
            mMaterial.DOFloat(Random.Range(0.8f, 1.0f), "_ColorChangeLuminosity", Random.Range(0.5f, 0.8f))
                .SetEase(Ease.Linear);
            mMaterial.DOFloat(Random.Range(0.08f, 0.1f), "_FishEyeUvAmount", 0.8f).SetEase(Ease.Linear);
            // Each bright or dim phase holds for 0.81 to 1.3 s.
            yield return new WaitForSeconds(Random.Range(0.81f, 1.3f));
            mMaterial.DOFloat(Random.Range(0.0f, 0.2f), "_ColorChangeLuminosity", Random.Range(0.5f, 0.8f))
                .SetEase(Ease.Linear);
            mMaterial.DOFloat(0f, "_FishEyeUvAmount", 0.8f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(Random.Range(0.81f, 1.3f));
        }
    }
}
