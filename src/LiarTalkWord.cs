/*
 * Keeps a text element jittering 7 units around the local position it had when enabled.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class LiarTalkWord : MonoBehaviour
{
    Vector3 centerPos = Vector3.zero;
    Vector3 direction;
    float shakeValue = 7;

    private void OnEnable()
    {
        centerPos = transform.localPosition;
    }

    private void Update()
    {
        // Nothing gates this call, so every frame starts a new 0.01 to 0.04 s move toward a fresh
        // offset.
        Shake();
    }

    private async void Shake()
    {
        if (direction == Vector3.zero)
        {
            direction = Quaternion.AngleAxis(Random.Range(0, 360), Vector3.forward) * Vector3.up;
        }
        else
        {
            direction = Quaternion.AngleAxis(Random.Range(150, 210), Vector3.forward) * direction;
        }
        await transform.DOLocalMove(centerPos + direction * shakeValue, Random.Range(0.01f, 0.04f)).SetEase(Ease.Linear);
    }
}
