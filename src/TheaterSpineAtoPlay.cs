/*
 * Drives a Spine character on stage: it flips the character's facing, hands moves to its
 * TheaterRole, and sets animations on track 0.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class TheaterSpineAtoPlay : MonoBehaviour {
	public SkeletonGraphic graphic;
	public TheaterRole role;
	public float scaleX;

	public async UniTask ChangeDirection(float direction, float time = 0.2f) {
		// The sign of direction sets the facing: with scaleX -2, a direction of 1 tweens scale X
		// to 2, and -1 tweens it to -2.
		await transform.DOScaleX(Mathf.Abs(scaleX) * direction, time).SetEase(Ease.OutCubic);
	}

	public void MoveToPos(Vector3 targetPos, float time = 0f, Ease moveEase = Ease.OutCubic) {
		role.MoveToPos(targetPos, time, null, moveEase);
	}

	public void PlayAnimation(string animationName, bool loop) {
		graphic.AnimationState.SetAnimation(0, animationName, loop);
	}
}
