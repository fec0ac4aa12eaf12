/*
 * Slides a theater piece vertically to a show, hide or exit height on its anchored Y and makes it
 * clickable afterwards. A click, ignored while the controller reports an animation, shows the
 * piece's selection marker and runs its callback.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class TheaterMoveObject : TheaterBaseObject {
	public float showPosY;
	public float hidePosY;
	public float exitPosY;

	public virtual async UniTask Show(Util.NoneParamFunction showCallback = null) {
		SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/Curtain lifting and lowering");
		// The random 0.1–0.5s delay staggers pieces that move at the same time.
		await UniTask.Delay(System.TimeSpan.FromSeconds(Random.Range(0.1f, 0.5f)));
		await RT.DOAnchorPosY(showPosY, 0.2f).SetEase(Ease.OutCubic).ToUniTask();
		canClick = true;
		showCallback?.Invoke();
	}

	public async UniTask Hide(Util.NoneParamFunction hideCallback = null) {
		await UniTask.Delay(System.TimeSpan.FromSeconds(Random.Range(0.1f, 0.5f)));
		await RT.DOAnchorPosY(hidePosY, 0.2f).SetEase(Ease.OutCubic).ToUniTask();
		canClick = true;
		hideCallback?.Invoke();
	}

	public void Exit(Util.NoneParamFunction exitCallback = null) {
		SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/Curtain lifting and lowering");
		// This slide is not awaited, so the callback runs while the 0.2s slide is still playing.
		RT.DOAnchorPosY(exitPosY, 0.2f).SetEase(Ease.OutCubic);
		canClick = true;
		exitCallback?.Invoke();
	}

	public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData) {
		if (!canClick || TheaterController.instance.isAnimation) return;
		base.OnPointerClick(eventData);

		handleSelect.gameObject.SetActiveFast(true);
		callback?.Invoke();
	}
}
