/*
 * Loops a teaching animation until closed. A note image glides to noteTarget over 2s, fades out,
 * jumps back and fades in again, and a card image squeezes to zero width, swaps its sprite and
 * widens back, like a flip. The close button hides the object and kills the looping sequence.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CompositionTeachingUI : MonoBehaviour {
	public Button closeBtn;
	public Image noteImage;
	public Image cardImage;
	public List<Sprite> cardImageSpriteList;
	public Transform noteTarget;

	private Vector3 noteOrigPos;
	int index = 0;
	void Start() {
		noteOrigPos = noteImage.transform.localPosition;
		var noteTween1 = DOTween.To(() => noteImage.transform.localPosition, x => noteImage.transform.localPosition = x, noteTarget.localPosition, 2f).SetEase(Ease.OutCubic);
		var noteTween2 = noteImage.DOFade(0, 0.68f).OnComplete(() => {
			noteImage.transform.localPosition = noteOrigPos;
			noteImage.DOFade(1, 0.68f);
		});
		var cardTween1 = DOTween.To(() => cardImage.transform.localScale, x => cardImage.transform.localScale = x, new Vector3(0, 1, 1), 1).SetEase(Ease.OutCubic).OnComplete(() => {
			// Toggles between the first two sprites at the card's narrowest point, so the swap is
			// not seen.
			index = (index == 0) ? 1 : 0;
			cardImage.sprite = cardImageSpriteList[index];
		});
		var cardTween2 = DOTween.To(() => cardImage.transform.localScale, x => cardImage.transform.localScale = x, new Vector3(1, 1, 1), 1).SetEase(Ease.OutCubic);
		Sequence seq = DOTween.Sequence();
		seq.Append(noteTween1);
		seq.Append(noteTween2);
		seq.Insert(2.68f, cardTween1);
		seq.Append(cardTween1);
		seq.Append(cardTween2);
		seq.SetLoops(-1);
		closeBtn.onClick.AddListener(() => {
			this.gameObject.SetActiveFast(false);
			seq.Kill();
		});
	}
}
