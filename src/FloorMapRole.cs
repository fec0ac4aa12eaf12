/*
 * Drives one character figure on a floor map: its body sprite, an emotion bubble, its position and
 * its visibility. Static poses and looping frame animations both stop every running coroutine
 * first, so at most one frame loop runs at a time. Moves play the shake-head loop during a linear
 * tween and return to the idle sprite on arrival. Resetting the position needs InitPos to have
 * recorded the origin first. Fades act on a CanvasGroup on the same object, and the click image
 * takes raycasts only after SetDragState and while no drag is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FloorMapRole : BasePointer
{
	public bool isPlayingPlaceAnim;

	public Image clickImage;

	public Image roleImage;

	public Image emotionImage;

	public List<Sprite> crySpriteList = new List<Sprite>();

	public List<Sprite> sighSpriteList = new List<Sprite>();

	public List<Sprite> shakeHeadSpriteList = new List<Sprite>();

	public List<Sprite> raiseHandSpriteList = new List<Sprite>();

	public List<Sprite> standHandSpriteList = new List<Sprite>();

	/// <summary>
	/// Indexed by the integer value of Emotion, so the sprite order must match the enum order.
	/// </summary>
	public List<Sprite> emotionImageSpriteList = new List<Sprite>();

	public Sprite idleSprite;

	public RoleName roleName;

	[HideInInspector]
	public FloorMapCircle currentCircle;

	/// <summary>
	/// Recorded by InitPos and restored by ResetSelfPos; until InitPos runs it holds Vector3.zero.
	/// </summary>
	private Vector3 originPos;

	/// <summary>
	/// Set to true only by SetDragState and never cleared here.
	/// </summary>
	private bool canDrag;

	private void Start()
	{
		HideEmotion();
	}

	public void ChangeEmotion(Emotion emotion)
	{
		emotionImage.gameObject.SetActiveFast(true);
		emotionImage.sprite = emotionImageSpriteList[(int)emotion];
	}

	/// <summary>
	/// Sets alpha to 0 at once, swaps the sprite, then fades in over the given time. Being async
	/// void, callers cannot wait for the fade.
	/// </summary>
	public async void ChangeEmotion(Emotion emotion, float time)
	{
		emotionImage.DOFade(0f, 0f);
		emotionImage.gameObject.SetActiveFast(true);
		emotionImage.sprite = emotionImageSpriteList[(int)emotion];
		await emotionImage.DOFade(1f, time).ToUniTask();
	}

	/// <summary>
	/// With a fade, the bubble is deactivated only after the 0.5 s fade completes. Without one, it
	/// is deactivated at once and its alpha is left unchanged.
	/// </summary>
	public void HideEmotion(bool isFade = false)
	{
		if (isFade)
		{
			emotionImage.DOFade(0f, 0.5f).OnComplete(delegate()
			{
				emotionImage.gameObject.SetActiveFast(false);
			});
			return;
		}
		emotionImage.gameObject.SetActiveFast(false);
	}

	/// <summary>
	/// Keeps the current emotion sprite and only replays the 0.5 s fade-in from zero.
	/// </summary>
	public async UniTask ShowEmotion()
	{
		emotionImage.DOFade(0f, 0f);
		emotionImage.gameObject.SetActiveFast(true);
		await emotionImage.DOFade(1f, 0.5f).ToUniTask();
	}

	public void ResetSelfAnim()
	{
		// Stops any frame loop first, so ChangeState's idle sprite is not overwritten by a running
		// coroutine.
		base.StopAllCoroutines();
		this.HideEmotion(false);
		this.ChangeState(RoleState.Idle);
		if (this.roleName == RoleName.Teacher)
		{
			base.gameObject.SetActiveFast(false);
		}
	}

	public void InitPos()
	{
		this.originPos = base.gameObject.transform.position;
	}

	public void ResetSelfPos()
	{
		base.gameObject.transform.position = this.originPos;
	}

	public void ResetAll()
	{
		this.ResetSelfAnim();
		this.ResetSelfPos();
	}

	public void SetDragState()
	{
		this.canDrag = true;
	}

	/// <summary>
	/// The shake-head loop runs for the whole tween. On completion the loop is stopped, the idle
	/// sprite is set, and the callback runs only if it is not null.
	/// </summary>
	public void MoveToPos(Vector3 position, float time, Util.NoneParamFunction callback)
	{
		ChangeStateAnim(RoleState.ShakeHead);
		base.transform.DOMove(position, time, false).SetEase(Ease.Linear).OnComplete(delegate()
		{
			StopAllCoroutines();
			roleImage.sprite = idleSprite;
			if (callback != null) callback();
		});
	}

	public async UniTask MoveToPos(Vector3 position, float time)
	{
		ChangeStateAnim(RoleState.ShakeHead);
		await base.transform.DOMove(position, time, false).SetEase(Ease.Linear).ToUniTask();
		StopAllCoroutines();
		roleImage.sprite = idleSprite;
	}

	/// <summary>
	/// Captures the start position before rising, so the figure returns there: 0.1 units up in 0.3
	/// s, then back in 0.3 s, 0.6 s in total.
	/// </summary>
	public async UniTask Jump()
	{
		Vector3 position = base.transform.position;
		await base.transform.DOMove(base.transform.position + new Vector3(0f, 0.1f, 0f), 0.3f, false).SetEase(Ease.Linear).ToUniTask();
		await base.transform.DOMove(position, 0.3f, false).SetEase(Ease.Linear).ToUniTask();
	}

	/// <summary>
	/// Shows only the first frame of each pose, with no animation.
	/// </summary>
	public void ChangeState(RoleState roleState)
	{
		base.StopAllCoroutines();
		switch (roleState)
		{
		case RoleState.Idle:
			this.roleImage.sprite = this.idleSprite;
			return;
		case RoleState.Cry:
			this.roleImage.sprite = this.crySpriteList[0];
			return;
		case RoleState.Sigh:
			this.roleImage.sprite = this.sighSpriteList[0];
			return;
		case RoleState.ShakeHead:
			this.roleImage.sprite = this.shakeHeadSpriteList[0];
			return;
		case RoleState.RaiseHand:
			this.roleImage.sprite = this.raiseHandSpriteList[0];
			return;
		case RoleState.StandHand:
			this.roleImage.sprite = this.standHandSpriteList[0];
			return;
		default:
			return;
		}
	}

	public void ChangeStateAnim(RoleState roleState)
	{
		base.StopAllCoroutines();
		// The image becomes invisible at once, the new state starts, and then it fades back in
		// over 1 s.
		this.roleImage.DOFade(0f, 0f);
		switch (roleState)
		{
		case RoleState.Idle:
			this.roleImage.sprite = this.idleSprite;
			break;
		case RoleState.Cry:
			base.StartCoroutine(this.PlayCryAnim());
			break;
		case RoleState.Sigh:
			base.StartCoroutine(this.PlaySighAnim());
			break;
		case RoleState.ShakeHead:
			base.StartCoroutine(this.PlayShakeHeadAnim());
			break;
		case RoleState.RaiseHand:
			base.StartCoroutine(this.PlayRaiseHandAnim());
			break;
		case RoleState.StandHand:
			base.StartCoroutine(this.PlayStandHandAnim());
			break;
		}
		this.roleImage.DOFade(1f, 1f);
	}

	public void StopStateAnim()
	{
		base.StopAllCoroutines();
	}

	public void Show(float time = 0f)
	{
		CanvasGroup component = base.GetComponent<CanvasGroup>();
		base.gameObject.SetActiveFast(true);
		// A zero time sets alpha directly instead of starting a tween.
		if (time == 0f)
		{
			component.alpha = 1f;
			return;
		}
		component.DOFade(1f, time);
	}

	public async UniTask AsyncShow(float time = 0f)
	{
		var component = gameObject.GetComponent<CanvasGroup>();
		gameObject.SetActiveFast(true);
		await component.DOFade(1f, time).ToUniTask();
	}

	public void Hide(float time = 0f)
	{
		CanvasGroup component = base.GetComponent<CanvasGroup>();
		// Only fades alpha; the object stays active, while Show also activates it.
		component.DOFade(0f, time);
	}

	public async UniTask AsyncHide(float time = 0f)
	{
		var component = gameObject.GetComponent<CanvasGroup>();
		await component.DOFade(0f, time).ToUniTask();
	}

	public void SetPosition()
	{
		// With no circle assigned, the figure stays where it is.
		if (this.currentCircle == null)
		{
			return;
		}
		base.transform.position = this.currentCircle.roleTarget.position;
	}

	private IEnumerator PlayShakeHeadAnim()
	{
		// Plays frames 0, 1, 2, 1 at 0.1 s each, a 0.4 s cycle, until coroutines are stopped. It
		// needs at least three sprites; an empty list ends the coroutine at once and leaves the
		// current sprite.
		if (this.shakeHeadSpriteList.Count > 0)
		{
			for (;;)
			{
				this.roleImage.sprite = this.shakeHeadSpriteList[0];
				yield return new WaitForSeconds(0.1f);
				this.roleImage.sprite = this.shakeHeadSpriteList[1];
				yield return new WaitForSeconds(0.1f);
				this.roleImage.sprite = this.shakeHeadSpriteList[2];
				yield return new WaitForSeconds(0.1f);
				this.roleImage.sprite = this.shakeHeadSpriteList[1];
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	private IEnumerator PlayRaiseHandAnim()
	{
		if (this.raiseHandSpriteList.Count > 0)
		{
			for (;;)
			{
				// PP uses three frames timed 0.1, 0.2 and 0.1 s; every other role uses two frames
				// of 0.1 s each.
				if (this.roleName == RoleName.PP)
				{
					this.roleImage.sprite = this.raiseHandSpriteList[0];
					yield return new WaitForSeconds(0.1f);
					this.roleImage.sprite = this.raiseHandSpriteList[1];
					yield return new WaitForSeconds(0.2f);
					this.roleImage.sprite = this.raiseHandSpriteList[2];
					yield return new WaitForSeconds(0.1f);
				}
				else
				{
					this.roleImage.sprite = this.raiseHandSpriteList[0];
					yield return new WaitForSeconds(0.1f);
					this.roleImage.sprite = this.raiseHandSpriteList[1];
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
	}

	private IEnumerator PlayCryAnim()
	{
		// Two frames of 0.2 s each, so one cycle takes 0.4 s.
		if (this.crySpriteList.Count > 0)
		{
			for (;;)
			{
				this.roleImage.sprite = this.crySpriteList[0];
				yield return new WaitForSeconds(0.2f);
				this.roleImage.sprite = this.crySpriteList[1];
				yield return new WaitForSeconds(0.2f);
			}
		}
	}

	private IEnumerator PlaySighAnim()
	{
		// Frame 0 holds for 0.2 s and frame 1 for 0.3 s, a 0.5 s cycle.
		if (this.sighSpriteList.Count > 0)
		{
			for (;;)
			{
				this.roleImage.sprite = this.sighSpriteList[0];
				yield return new WaitForSeconds(0.2f);
				this.roleImage.sprite = this.sighSpriteList[1];
				yield return new WaitForSeconds(0.3f);
			}
		}
	}

	private IEnumerator PlayStandHandAnim()
	{
		// Frame 0 holds for 0.1 s and frame 1 for 0.5 s, a 0.6 s cycle.
		if (this.standHandSpriteList.Count > 0)
		{
			for (;;)
			{
				this.roleImage.sprite = this.standHandSpriteList[0];
				yield return new WaitForSeconds(0.1f);
				this.roleImage.sprite = this.standHandSpriteList[1];
				yield return new WaitForSeconds(0.5f);
			}
		}
	}

	private void Update()
	{
		// Recomputed every frame, so clicks pass through while any drag is active and resume once
		// it ends.
		this.clickImage.raycastTarget = (!QA.dragMan.isDragging && this.canDrag);
	}
}
