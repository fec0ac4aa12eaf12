/*
 * Handles a one-time pick-up click: it sets hasAcquireAwl in the shared "thirdDoole" progress
 * object, then after 1.2 seconds fades both role images out, swaps their sprites and fades them
 * back in.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 吉坤架子点击捡起UI的按钮
/// </summary>
public class AwlClickUI : ClickableUI
{
	public Image roleImage;
	public Image roleImage2;
	public Sprite ylSprite;
	public Sprite ylSprite2;
	
	private ThirdDooldeMidMsg thirdDooldeMidMsg;
	protected override void Start()
	{
		base.Start();
		thirdDooldeMidMsg = (ThirdDooldeMidMsg)GameController.manager.midMsgInfoDict["thirdDoole"];
	}
	
	/// <summary>
	/// Cleared on the first click, so the flag and sprite swap happen once per instance.
	/// </summary>
	private bool canPickUp = true;
	public override void PointerClickDetailOperation()
	{
		base.PointerClickDetailOperation();
		if (canPickUp)
		{
			canPickUp = false;
			thirdDooldeMidMsg.hasAcquireAwl = true;
			Util.DelayExecuteWithSecond(1.2f, async () =>
			{
				roleImage.DOFade(0, 0.8f).SetEase(Ease.Linear);
				await roleImage2.DOFade(0, 0.8f).SetEase(Ease.Linear);
				roleImage.sprite = ylSprite;
				roleImage2.sprite = ylSprite2;
				roleImage.DOFade(1, 0.8f).SetEase(Ease.Linear);
				await roleImage2.DOFade(1, 0.8f).SetEase(Ease.Linear);
			});
		}
	}
}
