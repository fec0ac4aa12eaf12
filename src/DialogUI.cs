/*
 * Runs a dialog box in two modes. Tip mode shows a list of localized text ids in turn; Group mode
 * walks a graph of content entries by nextId, with branching choices, voice dubs and
 * self-advancing lines. Each entry's text is measured and split into pages by
 * CalculateLengthOfText, and ShowSplitText types each page out with a DOTween DOText tween.
 * PlayNext is the one advance step: the next button, Space/Return/Enter and gamepad
 * Action1/Action2 all reach it, and it first completes a running tween before moving to the next
 * page, entry or tip. FinishDialog hides the box, records the dialog id and runs the finish
 * callback, and the async variants wait until it clears isAsyncWaiting.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialogUI : MonoBehaviour
{
	public enum DialogContentType
	{
		Normal,
		CanNotSkip,
		ForceAudio
	}

	public enum DialogType
	{
		Tip,
		Group
	}

	public Image paintingLeftImage;

	public Image paintingRightImage;

	public Image topMarginImage;

	public Image bottomMarginImage;

	public Image nameLeftImage;

	public Image nameRightImage;

	public Image nextBtnImage;

	public Text nameLeftText;

	public Text nameRightText;

	public Text dialogText;

	public Button nextBtn;

	public DialogAvatarUI leftAvatarUI;

	public DialogAvatarUI rightAvatarUI;

	/// <summary>
	/// Invoked by ShowDialogContent when a Group entry starts, after its avatar side is set.
	/// </summary>
	public UnityAction<DialogContentInfo> startSpeakCallback;

	/// <summary>
	/// Invoked when the last page of the current text finishes typing.
	/// </summary>
	public UnityAction<DialogContentInfo> stopSpeakCallback;

	/// <summary>
	/// Receives the dialog id when FinishDialog runs while dialogInfo is set.
	/// </summary>
	public UnityAction<int> closeSpeakcallback;

	private DialogInfo dialogInfo;

	private DialogContentInfo curDialogContentInfo;

	private Tweener doTextTweener;

	private KeystrokeLayer layer;

	private UnityAction finishCallback;

	/// <summary>
	/// Width limit in font advance units; it caps the text rect and decides where pages split.
	/// </summary>
	private const float textMaxWidth = 1420f;

	private int tipIndex;

	/// <summary>
	/// Index into splitStrList of the page on screen; reset to 0 for each new entry or tip.
	/// </summary>
	private int curSplitStrIndex;

	private bool isPlayingTextTween;

	/// <summary>
	/// True while a type 2 entry plays its sound effect; it lets PlayNext pass the click guard.
	/// </summary>
	private bool hasSound;

	/// <summary>
	/// Set by the async Show methods and cleared by FinishDialog, which ends their wait.
	/// </summary>
	private bool isAsyncWaiting;

	/// <summary>
	/// Real time of the click that last completed a tween; PlayNext ignores clicks within 0.38 s of
	/// it.
	/// </summary>
	private float clickTime;

	private string lastDialogVoiceId;

	/// <summary>
	/// Zero-based option positions picked at each branch, in order; IsAnswerCorrect compares
	/// against it.
	/// </summary>
	public List<int> selectionIdList = new List<int>();

	private List<string> tipTextIdList = new List<string>();

	private List<string> splitStrList = new List<string>();

	/// <summary>
	/// Defaults to Group; ShowTip and ShowDialog each set it before showing anything.
	/// </summary>
	private DialogType dialogType = DialogType.Group;

	private void OnEnable()
	{
		// A layer is pushed on enable and removed in OnDisable, so these bindings exist only while
		// this box is active.
		layer = QA.keystrokeMan.PushNewKeystorkeLayer(base.transform.name, true);
		KeystrokeLayer keystrokeLayer = layer;
		List<KeyCode> list = new List<KeyCode>();
		list.Add(KeyCode.Space);
		list.Add(KeyCode.Return);
		list.Add(KeyCode.KeypadEnter);
		// Keys go through nextBtn.onClick rather than calling PlayNext directly, so they obey the
		// same interactable flag that type 1 and type 2 entries switch off.
		keystrokeLayer.RegisterKeys(list, delegate
		{
			if (nextBtn.interactable)
			{
				nextBtn.onClick.Invoke();
			}
		});
		layer.RegisterHandle(InputControlType.Action1, null, delegate
		{
			if (nextBtn.interactable)
			{
				nextBtn.onClick.Invoke();
			}
		});
		// Holding Action1 for 2 seconds only logs an error.
		layer.RegisterHandlePress(InputControlType.Action1, 2f, delegate
		{
			Debug.LogError("长按");
		});
		layer.RegisterHandle(InputControlType.Action2, null, delegate
		{
			if (nextBtn.interactable)
			{
				nextBtn.onClick.Invoke();
			}
		});
	}

	private void Start()
	{
		nextBtn.onClick.AddListener(delegate
		{
			PlayNext();
		});
	}

	private void PlayNext()
	{
		// A click during typing only finishes the page: DOComplete jumps the tween to its end,
		// which also runs its OnComplete, and clickTime starts the guard window.
		if (isPlayingTextTween)
		{
			isPlayingTextTween = false;
			dialogText.DOComplete();
			clickTime = Time.realtimeSinceStartup;
			return;
		}
		// Example: a page completed by a click at 10.0 s; a click at 10.3 s returns here, while
		// one at 10.5 s advances. Sound-driven advances pass because hasSound is set.
		if (Time.realtimeSinceStartup - clickTime <= 0.38f && !hasSound)
		{
			return;
		}
		if (this.dialogType == DialogType.Group)
		{
			// Group mode moves to the next page of this entry; when the pages run out it reports
			// the entry's taskId and follows nextId.
			curSplitStrIndex++;
			if (curSplitStrIndex >= splitStrList.Count)
			{
				curSplitStrIndex = 0;
				string taskId = curDialogContentInfo.taskId;
				if (!string.IsNullOrEmpty(taskId))
				{
					GameController.manager.taskManager.AddTaskId(Convert.ToInt32(taskId));
				}
				// More than one nextId means a choice: the box hides, each target's localized
				// option text becomes one option, and picking one records its position and shows
				// that entry.
				if (curDialogContentInfo.nextId.Count > 1)
				{
					gameObject.SetActiveFast(false);
					List<SelectionOptionInfo> selectionOptions = new List<SelectionOptionInfo>();
					DialogContentInfo temp = curDialogContentInfo;
					{
						for (int i = 0; i < temp.nextId.Count; i++)
						{
							// Each nextId string is parsed as an int key into
							// dialogContentInfoDict.
							DialogContentInfo dialogContentInfo = QA.dialogMan.dialogContentInfoDict[int.Parse(temp.nextId[i])];
							// Copy of i, so each option delegate keeps its own position instead of
							// the loop's final value.
							int tempIndex = i;
							selectionOptions.Add(new SelectionOptionInfo(I18NManager.instance.GetText(dialogContentInfo.option), delegate
							{
								Debug.LogError("index: " + tempIndex);
								selectionIdList.Add(tempIndex);
								curDialogContentInfo = QA.dialogMan.dialogContentInfoDict[dialogContentInfo.id];
								ShowDialogContent();
							}));
						}
						GameController.manager.selectionConfirmUI.Show(selectionOptions);
						return;
					}
				}
				List<string> nextId = curDialogContentInfo.nextId;
				// No next id ends the dialog; exactly one continues straight to that entry.
				if (nextId.Count == 0)
				{
					FinishDialog();
					return;
				}
				curDialogContentInfo = QA.dialogMan.dialogContentInfoDict[int.Parse(nextId[0])];
				ShowDialogContent();
			}
			else if (curDialogContentInfo.type == 1)
			{
				// Type 1 entries keep advancing on their own: each page, once typed, calls
				// PlayNext again after the language delay.
				ShowSplitText(2f, delegate
				{
					PlayNext();
				});
			}
			else
			{
				ShowSplitText();
			}
			return;
		}
		// Tip mode goes to the next page, else to the next tip id, else finishes.
		curSplitStrIndex++;
		if (curSplitStrIndex >= splitStrList.Count)
		{
			curSplitStrIndex = 0;
			tipIndex++;
			if (tipIndex >= tipTextIdList.Count)
			{
				FinishDialog();
				return;
			}
			CalculateWidthOfDialogText(tipTextIdList[tipIndex]);
			ShowSplitText();
		}
		else
		{
			ShowSplitText();
		}
	}

	public bool IsAnswerCorrect(List<int> correctList)
	{
		// Only an exact item-by-item match is true; null, empty or a different count is false.
		// Example: picks [1,0] against [1,0] is true, against [1,0,2] false.
		if (correctList == null || correctList.Count == 0 || correctList.Count != selectionIdList.Count)
		{
			return false;
		}
		for (int i = 0; i < correctList.Count; i++)
		{
			if (correctList[i] != selectionIdList[i])
			{
				return false;
			}
		}
		return true;
	}

	private void FinishDialog()
	{
		// Order: hide names, stop typing, notify the close callback, stop any dub still playing,
		// record the id once in finishedDialogIdList (ids of 0 or below are not recorded), and
		// only then run finishCallback.
		HideAllName();
		gameObject.SetActiveFast(false);
		// Clearing this ends any UniTask.WaitUntil in the async Show methods.
		isAsyncWaiting = false;
		if (doTextTweener != null)
		{
			doTextTweener.Kill();
		}
		if (dialogInfo != null)
		{
			closeSpeakcallback?.Invoke(dialogInfo.id);
		}
		if (dialogInfo != null && !string.IsNullOrEmpty(lastDialogVoiceId))
		{
			SoundManager.instance.StopDub(dialogInfo.id.ToString(), lastDialogVoiceId);
			lastDialogVoiceId = "";
		}
		if (dialogInfo != null && dialogInfo.id > 0 && !GameController.manager.envInfo.finishedDialogIdList.Contains(dialogInfo.id))
		{
			GameController.manager.envInfo.finishedDialogIdList.Add(dialogInfo.id);
		}
		finishCallback?.Invoke();
	}

	public async UniTask AsyncShowTip(string tipId)
	{
		List<string> temp = new List<string> { tipId };
		await AsyncShowTip(temp);
	}

	public void ShowTip(string tipId, UnityAction callback = null)
	{
		List<string> temp = new List<string> { tipId };
		ShowTip(temp, callback);
	}

	public async UniTask AsyncShowTip(List<string> textIdList)
	{
		// Set before ShowTip, so the wait cannot see false too early; the task completes when
		// FinishDialog clears it.
		isAsyncWaiting = true;
		ShowTip(textIdList);
		await UniTask.WaitUntil(() => !isAsyncWaiting);
	}

	public void ShowTip(List<string> textIdList, UnityAction finishCallback = null)
	{
		dialogType = DialogType.Tip;
		gameObject.SetActiveFast(true);
		this.finishCallback = finishCallback;
		// Reset clears tipIndex and nulls tipTextIdList, which is set right after; textIdList must
		// hold at least one id.
		Reset();
		tipTextIdList = textIdList;
		CalculateWidthOfDialogText(tipTextIdList[tipIndex]);
		ShowSplitText();
		bottomMarginImage.gameObject.SetActiveFast(true);
		topMarginImage.gameObject.SetActiveFast(false);
	}

	public void ShowDialog(int dialogId, UnityAction finishCallback = null)
	{
		Debug.Log("ShowDialog:" + dialogId);
		dialogType = DialogType.Group;
		gameObject.SetActiveFast(true);
		this.finishCallback = finishCallback;
		Reset();
		// The id must be a key of dialogInfoDict; the top margin shows only for dialog type 1.
		dialogInfo = QA.dialogMan.dialogInfoDict[dialogId];
		curDialogContentInfo = dialogInfo.startContent;
		ShowDialogContent();
		bottomMarginImage.gameObject.SetActiveFast(true);
		topMarginImage.gameObject.SetActiveFast(dialogInfo.type == 1);
	}

	public async UniTask AsyncShowDialog(int dialogId)
	{
		isAsyncWaiting = true;
		ShowDialog(dialogId);
		await UniTask.WaitUntil(() => !isAsyncWaiting);
	}

	public void AutoFinishDialog(bool forceFinish = true)
	{
		// With forceFinish false nothing happens.
		if (forceFinish)
		{
			FinishDialog();
		}
	}

	private void Reset()
	{
		// Leaves dialogInfo and lastDialogVoiceId as they are; ShowDialogContent and FinishDialog
		// use those to stop the last dub.
		HideAllAvatar();
		tipIndex = 0;
		curSplitStrIndex = 0;
		tipTextIdList = null;
		curDialogContentInfo = null;
		nextBtn.interactable = true;
		dialogText.text = "";
		selectionIdList.Clear();
	}

	private void ShowDialogContent()
	{
		// A null entry hides the box without running FinishDialog or its callbacks.
		if (curDialogContentInfo == null)
		{
			gameObject.SetActiveFast(false);
			return;
		}
		gameObject.SetActiveFast(true);
		// Stops the previous line's dub before the next one starts.
		if (!string.IsNullOrEmpty(lastDialogVoiceId) && dialogInfo != null)
		{
			SoundManager.instance.StopDub(dialogInfo.id.ToString(), lastDialogVoiceId);
			lastDialogVoiceId = "";
		}
		// Type 0 waits for the player: the next button is live, and typing lasts 2 s, or the value
		// PlayDub returns when a voice id is given.
		if (curDialogContentInfo.type == 0)
		{
			nextBtnImage.gameObject.SetActiveFast(true);
			nextBtn.interactable = true;
			float showTime = 2f;
			if (curDialogContentInfo.voiceId.Trim() != "")
			{
				lastDialogVoiceId = curDialogContentInfo.voiceId.Trim();
				showTime = SoundManager.instance.PlayDub(dialogInfo.id.ToString(), curDialogContentInfo.voiceId.Trim());
			}
			CalculateWidthOfDialogText(curDialogContentInfo.content);
			ShowSplitText(showTime);
		}
		else if (curDialogContentInfo.type == 2)
		{
			// Type 2 clears the screen, disables the next button, types any content, then plays a
			// sound effect and returns early, so the avatar and startSpeakCallback steps below are
			// skipped.
			HideAllAvatar();
			dialogText.text = "";
			nextBtnImage.gameObject.SetActiveFast(false);
			nextBtn.interactable = false;
			if (curDialogContentInfo.content != null && curDialogContentInfo.content != "")
			{
				CalculateWidthOfDialogText(curDialogContentInfo.content);
				ShowSplitText();
			}
			hasSound = true;
			try
			{
				SoundManager.instance.PlayEffect("Music/" + curDialogContentInfo.voiceId, false, 1f, 0f, delegate
				{
					Util.DelayExecuteWithSecond(curDialogContentInfo.nextDialogTime, delegate
					{
						// Setting clickTime to 1 passes the guard: at 30 s real time, 30 - 1 = 29,
						// which is over 0.38.
						clickTime = 1f;
						PlayNext();
						hasSound = false;
					});
				});
				return;
			}
			catch
			{
				// If PlayEffect throws, the entry is skipped at once.
				PlayNext();
				hasSound = false;
				return;
			}
		}
		else if (curDialogContentInfo.type == 1)
		{
			nextBtnImage.gameObject.SetActiveFast(false);
			nextBtn.interactable = false;
			float showTime2 = 2f;
			if (curDialogContentInfo.voiceId.Trim() != "")
			{
				lastDialogVoiceId = curDialogContentInfo.voiceId.Trim();
				showTime2 = SoundManager.instance.PlayDub(dialogInfo.id.ToString(), curDialogContentInfo.voiceId.Trim());
			}
			CalculateWidthOfDialogText(curDialogContentInfo.content);
			// Typing lasts one second more than the dub, then PlayNext runs after the language
			// delay.
			ShowSplitText(showTime2 + 1f, delegate
			{
				PlayNext();
			});
		}
		// positionType 0 fills the left avatar and hides the right; any other value does the
		// reverse.
		if (curDialogContentInfo.positionType == 0)
		{
			leftAvatarUI.SetContent(curDialogContentInfo, curDialogContentInfo.showSelfName != 0);
			rightAvatarUI.SetAvatarState(false);
			rightAvatarUI.SetNameState(false);
		}
		else
		{
			rightAvatarUI.SetContent(curDialogContentInfo, curDialogContentInfo.showSelfName != 0);
			leftAvatarUI.SetAvatarState(false);
			leftAvatarUI.SetNameState(false);
		}
		startSpeakCallback?.Invoke(curDialogContentInfo);
	}

	private void HideAllAvatar()
	{
		leftAvatarUI.gameObject.SetActiveFast(false);
		rightAvatarUI.gameObject.SetActiveFast(false);
	}

	private void HideAllName()
	{
		leftAvatarUI.nameImage.gameObject.SetActiveFast(false);
		rightAvatarUI.nameImage.gameObject.SetActiveFast(false);
	}

	private void CalculateWidthOfDialogText(string textId)
	{
		// Also refills splitStrList, so it must run before ShowSplitText. The rect width is the
		// measured length, capped at 1420.
		float length = CalculateLengthOfText(I18NManager.instance.GetText(textId), dialogText);
		if (length < textMaxWidth)
		{
			dialogText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, length);
		}
		else if (length >= textMaxWidth)
		{
			dialogText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textMaxWidth);
		}
	}

	private void ShowSplitText(float duration = 2f, Util.NoneParamFunction callback = null)
	{
		isPlayingTextTween = true;
		dialogText.text = "";
		// Killing the old tweener keeps two pages from typing into the same text.
		if (doTextTweener != null)
		{
			doTextTweener.Kill();
		}

		// Independent update runs the tween on unscaled time, so a timeScale of 0 does not stall
		// typing.
		doTextTweener = dialogText.DOText(splitStrList[curSplitStrIndex], duration).SetEase(Ease.Linear).SetUpdate(isIndependentUpdate: true)
			.OnComplete(delegate
			{
				if (curSplitStrIndex == splitStrList.Count - 1)
				{
					stopSpeakCallback?.Invoke(curDialogContentInfo);
				}
				isPlayingTextTween = false;
				// After typing, the callback waits 1.5 s for English and 0.8 s for any other
				// language.
				if (I18NManager.instance.curLanguage.Name == "en")
				{
					Util.DelayExecuteWithSecond(1.5f, delegate
					{
						callback?.Invoke();
					});
				}
				else
				{
					Util.DelayExecuteWithSecond(0.8f, delegate
					{
						callback?.Invoke();
					});
				}
			});
	}

	private float CalculateLengthOfText(string message, Text text)
	{
		// Sums glyph advances and fills splitStrList with pages. A split is recorded only on every
		// second overflow, because isDot flips each time, so a page spans up to two widths.
		// Example: a 3400-wide message overflows near 1420 and 2840, and only the second overflow
		// splits, giving two pages.
		splitStrList.Clear();
		int totalLength = 0;
		float totalWidth = 0f;
		float currentWidth = 0f;
		bool isDot = true;
		Font myfont = text.font;
		// Requests the glyphs first, so GetCharacterInfo below has data for every character at
		// this size and style.
		myfont.RequestCharactersInTexture(message, text.fontSize, text.fontStyle);
		bool hasRichLabel = false;
		List<int> leftIndex = Util.GetIndexsOfString(message, '<');
		List<int> rightIndex = Util.GetIndexsOfString(message, '>');
		// Tags are skipped only when the counts of '<' and '>' match, which also holds when there
		// are none; the j-th '<' is paired with the j-th '>'.
		if (leftIndex.Count == rightIndex.Count)
		{
			hasRichLabel = true;
		}
		CharacterInfo characterInfo = default(CharacterInfo);
		for (int i = 0; i < message.Length; i++)
		{
			if (hasRichLabel)
			{
				bool isRich = false;
				for (int j = 0; j < leftIndex.Count; j++)
				{
					if (i == leftIndex[j])
					{
						// Jumps to the matching '>'; the loop increment then moves past it, so the
						// tag adds no width.
						i = rightIndex[j];
						isRich = true;
						break;
					}
				}
				if (isRich)
				{
					continue;
				}
			}
			myfont.GetCharacterInfo(message[i], out characterInfo, text.fontSize);
			totalWidth += (float)characterInfo.advance;
			currentWidth += (float)characterInfo.advance;
			if (currentWidth > textMaxWidth)
			{
				if (!isDot)
				{
					splitStrList.Add(message.Substring(totalLength, i - totalLength));
					totalLength = i;
				}
				currentWidth = characterInfo.advance;
				isDot = !isDot;
			}
		}
		// The rest of the text becomes the last page; an empty message gives one empty page.
		splitStrList.Add(message.Substring(totalLength, message.Length - totalLength));
		return totalWidth;
	}

	private void OnDisable()
	{
		// Removes the layer pushed in OnEnable.
		QA.keystrokeMan.RemoveLayer(layer);
	}
}
