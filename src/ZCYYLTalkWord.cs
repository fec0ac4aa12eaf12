/*
 * One character of a talk bubble. It stays still until StartMove, then shakes around a centerPos
 * that drifts away over five seconds. The shake grows with the ZCYYLTalk stage, and once the stage
 * reaches 2 the character waits two seconds and drifts much farther.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using System;

public class ZCYYLTalkWord : MonoBehaviour
{
    /// <summary>
    /// Shake offsets indexed by talk.stage; stage -1 also uses the first value.
    /// </summary>
    float[] shakeValueArr = { 2, 3, 4 };                  //进度值
    
    public ZCYYLTalk talk;
    Vector3 centerPos = Vector3.zero;                   //文字中心坐标    
    Vector3 moveVetor;

    /// <summary>
    /// Starts true, so Update skips shaking until StartMove clears it.
    /// </summary>
    bool isShaking = true;                              //抖动开关
    Vector3 direction;

    bool isMovingOut = false;

    public async void StartMove()
    {
        isShaking = false;
        centerPos = transform.localPosition;
        // Random direction whose length is a third of the screen height, for example 360 on a
        // 1080-pixel screen.
        moveVetor = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward) * Vector3.up * (Screen.height / 3);
        await DOTween.To(() => centerPos, (x) => centerPos = x, centerPos + moveVetor, 5);
    }

    private void Update()
    {
        if (!isMovingOut)
        {
            switch (talk.stage)
            {
                case 2:
                    MoveOut();
                    break;
            }
        }

        if (isShaking || talk == null)
        {
            return;
        }
        Shake();
    }
    private async void Shake()
    {
        if(direction == Vector3.zero)
        {
            direction = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward) * Vector3.up;
        }
        else
        {
            direction = Quaternion.AngleAxis(UnityEngine.Random.Range(150, 210), Vector3.forward) * direction;
        }
        isShaking = true;

        float shakeValue = 0;

        if (talk.stage < 0)
        {
            shakeValue = shakeValueArr[0];
        }
        else
        {
            shakeValue = shakeValueArr[talk.stage];
        }

        await transform.DOLocalMove(centerPos + direction * shakeValue, UnityEngine.Random.Range(0.01f, 0.04f)).SetEase(Ease.Linear);
        isShaking = false;
    }

    private async void MoveOut()
    {
        isMovingOut = true;
        await UniTask.Delay(System.TimeSpan.FromSeconds(2));
        // Rescales the drift to 1.1 times the larger screen side, for example 2112 on 1920 by
        // 1080, so the drift is longer than the screen.
        moveVetor = Vector3.Normalize(moveVetor) * Mathf.Max(Screen.width, Screen.height) * 1.1f;
        DOTween.To(() => centerPos, (x) => centerPos = x, centerPos + moveVetor, 5);
    }
}
