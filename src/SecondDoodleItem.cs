/*
 * A flip-card button: a click plays a sound, flips the card to one sprite and then to another,
 * blocks clicks until the flips end, and runs the callback stored by SetContent. ShowZcyPattern
 * flips straight to the first sprite and then calls its own callback. In Console operating mode,
 * hovering shows the white background and leaving hides it.
 */
using Cysharp.Threading.Tasks;

using System;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <Summary>
/// 开启或者关闭涂鸦图案的按钮
/// </Summary>
public class SecondDoodleItem : BasePointer
{
	public int index;
	
	public Image roleImage;
	public Image colorTipImage;
	public Sprite zcySprite;
	public Sprite zdsSprite;
	
	public Image backgroundImage;
	
	private Util.NoneParamFunction callback;
	
	private SecondDoodleMidMsg secondDoodleMidMsg;
	void Start()
	{
		// Waits until the "secondDoole" entry exists. If that puzzle is unsolved, an item with no
		// second sprite is hidden and made unclickable.
		Util.DelayExecute(() =>
		{
			secondDoodleMidMsg = (SecondDoodleMidMsg)GameController.manager.midMsgInfoDict["secondDoole"];
			if (!secondDoodleMidMsg.isSucceed)
			{
				if (zdsSprite == null)
				{
					roleImage.gameObject.SetActiveFast(false);
					canClick = false;
				}
            }
		}, () => GameController.manager.midMsgInfoDict["secondDoole"] != null);
    }
	public override void OnPointerClick(PointerEventData eventData)
	{
		base.OnPointerClick(eventData);
		// Also stops clicks on items disabled in Start or through SetClickState, not only during a
		// running flip.
		if (!canClick) return;
		SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/FANZHUAN1");
		PlayRotationAnim();
		callback?.Invoke();
	}
	
	private bool canClick = true;// 正在播放动画，不能点击
	public void SetContent(Util.NoneParamFunction callback = null)
	{
		// While a flip runs, the new callback is ignored and the old one kept.
		if (!canClick) return;
		this.callback = callback;
	}
	
	public void SetClickState(bool canClick)
	{
		this.canClick = canClick;
    }
	
	public void ShowZcyPattern(Util.NoneParamFunction callback = null)
	{
		backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0);
		this.transform.DOScale(new Vector3(0f, 1f, 1f), 0.15f).SetEase(Ease.Linear).OnComplete(() =>
		{
			roleImage.gameObject.SetActiveFast(true);
			roleImage.sprite = zcySprite;
			this.transform.DOScale(new Vector3(1f, 1f, 1f), 0.15f).SetEase(Ease.Linear).OnComplete(() =>
			{
				callback?.Invoke();
			});
        });
	}
	
	/// <summary>
	/// Each half-flip squashes X to 0 and restores it, 0.15 s per step, swapping the sprite at zero
	/// width. That gives 0.3 + 0.2 + 0.3 + 0.3, about 1.1 s, before clicks are allowed again.
	/// </summary>
	async void PlayRotationAnim()
	{
		canClick = false;
		await this.transform.DOScale(new Vector3(0f, 1f, 1f), 0.15f).SetEase(Ease.Linear);
		roleImage.sprite = zcySprite;
		await this.transform.DOScale(new Vector3(1f, 1f, 1f), 0.15f).SetEase(Ease.Linear);
		await UniTask.Delay(TimeSpan.FromSeconds(0.20f));
		await this.transform.DOScale(new Vector3(0f, 1f, 1f), 0.15f).SetEase(Ease.Linear);
		roleImage.sprite = zdsSprite;
		await this.transform.DOScale(new Vector3(1f, 1f, 1f), 0.15f).SetEase(Ease.Linear);
		await UniTask.Delay(TimeSpan.FromSeconds(0.30f));
		canClick = true;
    }

    public override void OnPointerEnter(PointerEventData eventData)
	{
        base.OnPointerEnter(eventData);
        if (GameController.manager.operatingMode == OperatingMode.Console)
		{
			backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1);
        }
	}
	
	public override void OnPointerExit(PointerEventData eventData)
	{
        base.OnPointerExit(eventData);
        if (GameController.manager.operatingMode == OperatingMode.Console)
		{
			backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0);
		}
    }
}
