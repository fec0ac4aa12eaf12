/*
 * Animated choice buttons whose text can break into flying letters. SelectionItem.Show creates one
 * child per character from talkWordPrefab, each carrying a FoxWord, and starts an endless bobbing
 * sequence. Hover, ChapterFourFoxLie.selectedItem and clicks drive the highlight and the callback
 * set through SetContent. Fly moves the item to desObj, scatters the letters, hides it and calls
 * back after a delay. Show must run first, because seq and foxWordList are created there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;

public class FoxWord : MonoBehaviour
{
	private Vector3 moveVetor;

	/// <summary>
	/// Moves the letter from where it is now by a random vector of length Screen.height / 3
	/// (integer division, so 1080 gives 360), then fades it out over 1.5 s.
	/// </summary>
	public async void StartMove()
	{
		centerPos = transform.localPosition;
		moveVetor = (Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward) * Vector3.up) * (Screen.height / 3);
		await transform.DOLocalMove(centerPos + moveVetor, 1.5f).OnComplete(() =>
		{
			transform.GetComponent<Text>().DOFade(0, 1.5f).OnComplete(() =>
			{
				gameObject.SetActiveFast(false);
			});
		});
		gameObject.SetActiveFast(false);
	}

	void Update()
	{
		
	}

	private Vector3 direction = Vector3.zero;

	/// <summary>
	/// The first call picks a random direction. Later calls rotate the current one by 150 to 209
	/// degrees, so each new direction points roughly back the way it came.
	/// </summary>
	private void Shake()
	{
		if(direction == Vector3.zero)
		{
			direction = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward) * Vector3.up;
		}
		else
		{
			direction = Quaternion.AngleAxis(UnityEngine.Random.Range(180 - 30, 180 + 30), Vector3.forward) * direction;
		}
	}


	private Vector3 centerPos = Vector3.zero;
	
	//逃离屏幕中间
	private async void MoveOut()
	{
		await UniTask.Delay(TimeSpan.FromSeconds(2));

		// Stretches the stored direction to 1.1 times the larger screen side. For example, 1920 ×
		// 1080 gives 2112 units. The tween below animates only the centerPos field over 5 s.
		moveVetor = Vector3.Normalize(moveVetor) * (int) Mathf.Max(Screen.width,Screen.height) * 1.1f;

		
		DOTween.To(() => centerPos, (x) => centerPos = x, centerPos + moveVetor, 5);
	}
}

public class SelectionItem : BasePointer
{
	public static SelectionItem instance;

	public Image backgroundImage;
	public Text showText;

	public List<Sprite> bgSpriteList;
	public List<Color> textColorList;

	public GameObject desObj;
	public CanvasGroup cg;
	public UnityEngine.UI.HorizontalLayoutGroup horizontalLayoutGroup;

	private bool firstIn = true;
	private string wordListText;

	private List<FoxWord> foxWordList;

	public UnityEngine.Object talkWordPrefab;

	public Vector3 originPos;

	private Util.NoneParamFunction clickCallback;

	private bool isHiding;

	private Sequence seq;

	private bool selected;

	/// <summary>
	/// originPos is taken only on the first Show, so later calls bob around the same base point
	/// even if the item was moved.
	/// </summary>
	public void Show(string text)
	{
		if (firstIn)
		{
			originPos = transform.localPosition;
			firstIn = false;
		}
		
		gameObject.SetActiveFast(true);

		// Random.Range with ints excludes the maximum, so the first tween raises the item by 12 to
		// 14 units, and the second brings it back to originPos. SetLoops(-1) repeats the pair
		// without end.
		float offset = UnityEngine.Random.Range(12, 15);
		var down = DOTween.To(() => transform.localPosition, (x) => transform.localPosition = x,
		              originPos + new Vector3(0, offset, 0), 2f);


		var up = DOTween.To(() => transform.localPosition, (x) => transform.localPosition = x,
		                  originPos, 2f);

		seq = DOTween.Sequence();
		seq.Append(down);
		seq.Append(up);
		seq.SetLoops(-1);



		SetState(false);
		showText.text = text;

		wordListText = showText.text;

		foxWordList = new List<FoxWord>();

		// Letters overlap by 11 units in English only. Each character then becomes its own child,
		// so the text "Yes" adds three FoxWord children.
		horizontalLayoutGroup.spacing = I18NManager.instance.curLanguage.Name == "en" ? -11 : 0;

		for (int i = 0; i < wordListText.Length; i++)
		{
			GameObject go = Instantiate(talkWordPrefab) as GameObject;

			go.transform.SetParent(transform, false);
			go.GetComponent<Text>().text = wordListText.Substring(i, 1);

			FoxWord foxWord = go.GetComponent<FoxWord>();
			foxWordList.Add(foxWord);
		}

	}

	public void SetContent(Util.NoneParamFunction callback)
	{
		this.clickCallback = callback;
	}

	/// <summary>
	/// isHiding blocks pointer events during the 1 s fade. When the fade completes, alpha is reset
	/// to 1, and every child from index 1 up is deactivated, while child 0 is left as it is.
	/// </summary>
	public void Hide()
	{
		seq.Kill();
		
		SoundManager.instance.StopEffect("Music/4 ChapterFinal/timess");

		isHiding = true;
		DOTween.To(() => cg.alpha, (x) => cg.alpha = x, 0, 1f).OnComplete(() =>
		{
			gameObject.SetActiveFast(false);
			cg.alpha = 1;
			for (int i = 1; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActiveFast(false);
			}

			isHiding = false;
		});
	}

	public void Fly(Util.NoneParamFunction callback)
	{
		seq.Kill();
		transform.DOLocalMove(desObj.transform.localPosition, 1f).OnComplete(() =>
		{
			backgroundImage.DOFade(0, 1f);
			// The layout group is switched off before the letters start, so StartMove records each
			// letter's laid-out position as its start point.
			GetComponent<HorizontalLayoutGroup>().enabled = false;
			foreach (FoxWord word in foxWordList)
			{
				word.StartMove();
			}

			Hide();
			GetComponent<HorizontalLayoutGroup>().enabled = true;

			// After 3 s, all letters are hidden, the item goes back to originPos, the background
			// alpha is restored at once with duration 0, and only then does the callback run.
			Util.DelayExecuteWithSecond(3f, () =>
		    {
			    foreach (FoxWord item in foxWordList)
			    {
				    item.gameObject.SetActiveFast(false);
			    }

			    transform.localPosition = originPos;
			    gameObject.SetActiveFast(false);
			    backgroundImage.DOFade(1, 0);
			    callback?.Invoke();
		    });
		});
	}

	/// <summary>
	/// Index 0 of both lists is the highlighted look and index 1 the normal look, so each list
	/// needs at least two entries.
	/// </summary>
	void SetState(bool active)
	{
		if (active)
		{
			backgroundImage.sprite = bgSpriteList[0];
			showText.color = textColorList[0];
		}
		else
		{
			backgroundImage.sprite = bgSpriteList[1];
			showText.color = textColorList[1];
		}
	}

	public override void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (isHiding)
		{
			return;
		}

		base.OnPointerEnter(eventData);

		SetState(true);

		seq.Pause();
	}

	public override void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (isHiding)
		{
			return;
		}

		base.OnPointerExit(eventData);

		SetState(false);

		seq.Play();
	}

	public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (isHiding)
		{
			return;
		}

		base.OnPointerClick(eventData);
		clickCallback?.Invoke();
	}

	/// <summary>
	/// Runs the click callback directly, without the isHiding check or the base pointer handling.
	/// </summary>
	public void ClickSelf()
	{
		clickCallback?.Invoke();
	}
	
	// Update is called once per frame
	void Update () {
		
		// The selected flag makes SetState run only when this item gains or loses
		// ChapterFourFoxLie.selectedItem, not on every frame.
		if (ChapterFourFoxLie.selectedItem == this && !selected)
		{
			SetState(true);
			selected = true;
			return;
		}
		
		if (ChapterFourFoxLie.selectedItem != this && selected)
		{
			SetState(false);
			
			selected = false;
		}
	}
}
