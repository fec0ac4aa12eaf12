/*
 * Controls a Spine actor in scripted scenes. It flips the actor's facing by tweening scale X,
 * moves it through its TheaterRole, and plays animations on track 0.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Spine.Unity;
using DG.Tweening;
using Cysharp.Threading.Tasks;

public class TheaterSpineActor : TheaterMoveObject
{
    public SkeletonGraphic graphic;

    // 类型
    public TheaterRole role;

    // 方向
    public float scaleX;

    /// <summary>
    /// Abs makes the result depend only on direction: for example, scaleX -1.2 with direction 1
    /// tweens to 1.2, and with direction -1 to -1.2.
    /// </summary>
    public async UniTask ChangeDirection(float direction, float time = 0.2f)
    {
        await this.transform.DOScaleX(Mathf.Abs(scaleX) * direction, time).SetEase(Ease.Linear);
    }

    public void MoveToPos(Vector3 targetPos, float time = 0, Ease moveEase = Ease.Linear)
    {
        role.MoveToPos(targetPos, time, null, moveEase);
    }

    public void PlayAnimation(string animationName, bool loop)
    {
        graphic.AnimationState.SetAnimation(0, animationName, loop);
    }
}
