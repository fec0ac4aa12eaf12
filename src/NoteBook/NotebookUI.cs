/*
 * Drives the notebook screen. Each tab button rebuilds notePageList, a list of per-page id lists,
 * and then resets the page-curl book whose pages are filled through NotebookPage.Show. Story and
 * character text is measured with a TextGenerator against the page's own text box, and text longer
 * than fits gets a second page that starts at the cut-off offset. While the screen is enabled it
 * hides the virtual mouse and pushes a keystroke layer for flipping, switching tabs and closing;
 * OnDisable restores the mouse and removes that layer. Tab switches and Hide wait for
 * BookPageCurl.EnableExit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using InControl;
using UnityEngine;
using UnityEngine.UI;

namespace NoteBook
{
	public class NotebookUI : BaseNormalUI
	{
		/// <summary>
		/// Each inner list is one page; its layout per tab is described at NotebookPage.Show.
		/// </summary>
		public List<List<int>> notePageList = new List<List<int>>();

		public GameObject bookObj;

		public NotebookPage page;

		[Header("Button Group")]
		public Button noteButton;

		public Button storyButton;

		public Button characterButton;

		public Button rightArrowButton;

		public Button leftArrowButton;

		public Button mobileCloseBtn;

		[Header("Button Images")]
		public Sprite noteButtonOnSprite;

		public Sprite noteButtonOffSprite;

		public Sprite storyButtonOnSprite;

		public Sprite storyButtonOffSprite;

		public Sprite characterButtonOnSprite;

		public Sprite characterButtonOffSprite;

		public NotebookUIType notebookUIType;

		/// <summary>
		/// Virtual-mouse visibility saved in OnEnable and restored in OnDisable.
		/// </summary>
		private bool showMouse;

		private KeystrokeLayer layer;

		/// <summary>
		/// Shared by ShowStory and ShowCharacter; each Populate call replaces the previous result.
		/// </summary>
		private TextGenerator textGenerator = new TextGenerator();

		private void OnEnable()
		{
			showMouse = GameController.manager.virtualMouseUI.ShowMouse;
			GameController.manager.virtualMouseUI.SetShowState(false);
			// The layer is removed in OnDisable, so these bindings last only while the screen is
			// enabled.
			layer = QA.keystrokeMan.PushNewKeystorkeLayer(base.transform.name, false);
			layer.RegisterKey(KeyCode.A, delegate
			{
				bookObj.GetComponent<AutoFlip>().FlipLeftPage();
			});
			layer.RegisterKey(KeyCode.D, delegate
			{
				bookObj.GetComponent<AutoFlip>().FlipRightPage();
			});
			layer.RegisterKeys(new List<KeyCode> { KeyCode.Escape, KeyCode.F }, delegate
			{
				QA.normalUIMan.HidePage(NormalUIType.NotebookUI);
			});
			layer.RegisterMouse(1, delegate
			{
				QA.normalUIMan.HidePage(NormalUIType.NotebookUI);
			});
			layer.RegisterHandle(InputControlType.Action2, null, delegate
			{
				QA.normalUIMan.HidePage(NormalUIType.NotebookUI);
			});
			// Values within 0.02 of zero are ignored; up flips right and down flips left.
			layer.RegisterHandle(InputControlType.DPadY, null, delegate(InputControl inputControl)
			{
				if (inputControl.Value > 0.02f)
				{
					bookObj.GetComponent<AutoFlip>().FlipRightPage();
				}
				else if (inputControl.Value < -0.02f)
				{
					bookObj.GetComponent<AutoFlip>().FlipLeftPage();
				}
			});
			// D-pad right clicks the story tab and left clicks the character tab, so those
			// listeners' EnableExit check still applies.
			layer.RegisterHandle(InputControlType.DPadX, null, delegate(InputControl inputControl)
			{
				if (inputControl.Value > 0.02f)
				{
					storyButton.onClick.Invoke();
				}
				else if (inputControl.Value < -0.02f)
				{
					characterButton.onClick.Invoke();
				}
			});
			// On console, two handlers on the Horizontal axis also flip right and left.
			if (GameController.manager.operatingMode == OperatingMode.Console)
			{
				layer.RegisterAxis("Horizontal", delegate
				{
					bookObj.GetComponent<AutoFlip>().FlipRightPage();
				}, delegate
				{
					bookObj.GetComponent<AutoFlip>().FlipLeftPage();
				});
			}
		}

		private void OnDisable()
		{
			GameController.manager.virtualMouseUI.SetShowState(showMouse);
			QA.keystrokeMan.RemoveLayer(layer);
		}

		private void Start()
		{
			if (bookObj == null)
			{
				// Fallback lookups used when the fields are not assigned in the Inspector.
				bookObj = GetComponentInChildren<BookPageCurl>().gameObject;
			}
			if (page == null)
			{
				page = GetComponentInChildren<NotebookPage>();
			}
			AddButtonClickEvent();
		}

		public override void Show(Dictionary<string, string> dict = null)
		{
			base.Show(dict);
			// In Mobile mode the close button appears and the character tab is hidden.
			mobileCloseBtn.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Mobile);
			characterButton.gameObject.SetActiveFast(GameController.manager.operatingMode != OperatingMode.Mobile);
			// Adds each base entry (startTaskId 0) the user lacks, so every character has its
			// picture-and-name entry before ShowCharacter groups them. Existing entries are kept.
			foreach (KeyValuePair<int, RoleInfo> item in GameController.manager.notebookManager.characterInfoDict)
			{
				if (item.Value.startTaskId == 0 && !GameController.manager.userInfo.characterDict.ContainsKey(item.Key))
				{
					GameController.manager.userInfo.characterDict.Add(item.Key, item.Value);
				}
			}
			// The story tab is the default each time the screen is shown.
			ShowStory();
		}

		/// <summary>
		/// Waits until the book reports EnableExit before hiding; because the method is async void,
		/// callers are not held up.
		/// </summary>
		public override async void Hide()
		{
			await UniTask.WaitUntil(() => GetComponentInChildren<BookPageCurl>().EnableExit);
			base.Hide();
		}

		private void ShowNote()
		{
			SetButtonOff();
			noteButton.GetComponent<Image>().sprite = noteButtonOnSprite;
			notePageList.Clear();
			notePageList.Add(new List<int>());
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			// A page holds at most three notes, and a section change on a non-empty page starts a
			// new one. A third note that arrives while two type-1 notes are counted opens a new
			// page instead. Example in one section: types 1,1,0 put two notes on page 1 and the
			// third on page 2; types 0,0,0 fill one page and leave an empty page behind.
			foreach (KeyValuePair<int, NoteInfo> note in GameController.manager.userInfo.noteDict)
			{
				// A section id of 0 counts as unset, so the first note's section is adopted
				// without opening a page.
				if (num3 == 0)
				{
					num3 = note.Value.sectionId;
				}
				if (num3 != note.Value.sectionId)
				{
					num3 = note.Value.sectionId;
					if (num > 0)
					{
						notePageList.Add(new List<int>());
						num = 0;
						num2 = 0;
					}
				}
				num++;
				if (note.Value.type == 1)
				{
					num2++;
				}
				if (num2 >= 2 && num >= 3)
				{
					notePageList.Add(new List<int>());
					num = 1;
					num2 = 1;
				}
				notePageList.Last().Add(note.Value.id);
				if (num >= 3)
				{
					notePageList.Add(new List<int>());
					num = 0;
					num2 = 0;
				}
			}
			// Drops the empty page left after a full page or by an empty noteDict.
			if (notePageList.Last().Count == 0)
			{
				notePageList.RemoveAt(notePageList.Count - 1);
			}
			notebookUIType = NotebookUIType.Note;
			// Called last, once notePageList holds the new pages.
			bookObj.GetComponent<BookPageCurl>().ResetPages();
		}

		private void ShowStory()
		{
			SetButtonOff();
			storyButton.GetComponent<Image>().sprite = storyButtonOnSprite;
			notePageList.Clear();
			if (GameController.manager.userInfo.storyDict.Count == 0)
			{
				// With no stories, a single placeholder page {0, 0} is used, which NotebookPage
				// shows as the to-be-continued line.
				notePageList.Add(new List<int> { 0, 0 });
			}
			else
			{
				Text storyText = page.GetStoryText();
				TextGenerationSettings generationSettings = storyText.GetGenerationSettings(storyText.GetComponent<RectTransform>().rect.size);
				foreach (KeyValuePair<int, StoryInfo> story in GameController.manager.userInfo.storyDict)
				{
					notePageList.Add(new List<int> { 0, story.Key });
					string text = I18NManager.instance.GetText(story.Value.content);
					// Populate lays the text out in the first page's box, and
					// characterCountVisible is how many characters fit. Example: 500 characters
					// with 320 visible give pages {0, key} and {321, key}. At most two pages are
					// made per story.
					textGenerator.Populate(text, generationSettings);
					if (text.Length > textGenerator.characterCountVisible)
					{
						notePageList.Add(new List<int>
						{
							textGenerator.characterCountVisible + 1,
							story.Key
						});
					}
				}
			}
			notebookUIType = NotebookUIType.Story;
			bookObj.GetComponent<BookPageCurl>().ResetPages();
		}

		private void ShowCharacter()
		{
			SetButtonOff();
			characterButton.GetComponent<Image>().sprite = characterButtonOnSprite;
			notePageList.Clear();
			Dictionary<string, List<int>> dictionary = new Dictionary<string, List<int>>();
			foreach (KeyValuePair<int, RoleInfo> item in GameController.manager.userInfo.characterDict)
			{
				if (!dictionary.ContainsKey(item.Value.character))
				{
					dictionary.Add(item.Value.character, new List<int>());
				}
				dictionary[item.Value.character].Add(item.Key);
			}
			// Removes groups with one entry or fewer, such as a character with only its base
			// entry. i advances only when nothing was removed, because a removal shifts the next
			// group to index i.
			for (int i = 0; i < dictionary.Count; )
			{
				if (dictionary.ElementAt(i).Value.Count <= 1)
				{
					dictionary.Remove(dictionary.ElementAt(i).Key);
				}
				else
				{
					i++;
				}
			}
			Text chracterText = page.GetChracterText();
			TextGenerationSettings generationSettings = chracterText.GetGenerationSettings(chracterText.GetComponent<RectTransform>().rect.size);
			foreach (KeyValuePair<string, List<int>> item2 in dictionary)
			{
				// First page: offset 0 followed by every entry id of the character. text gathers
				// only non-base entries, matching what NotebookPage appends.
				List<int> item = new List<int> { 0 };
				string text = "";
				foreach (int item3 in item2.Value)
				{
					item.Add(item3);
					if (GameController.manager.userInfo.characterDict[item3].startTaskId != 0)
					{
						string content = GameController.manager.userInfo.characterDict[item3].content;
						text += I18NManager.instance.GetText(content);
					}
				}
				notePageList.Add(item);
				textGenerator.Populate(text, generationSettings);
				if (text.Length <= textGenerator.characterCountVisible)
				{
					continue;
				}
				// The continuation page repeats the same ids after its offset, so NotebookPage can
				// rebuild the same text and cut it.
				item = new List<int>();
				item.Add(textGenerator.characterCountVisible + 1);
				foreach (int item4 in item2.Value)
				{
					item.Add(item4);
				}
				notePageList.Add(item);
			}
			notebookUIType = NotebookUIType.Character;
			bookObj.GetComponent<BookPageCurl>().ResetPages();
		}

		private void SetButtonOff()
		{
			noteButton.GetComponent<Image>().sprite = noteButtonOffSprite;
			storyButton.GetComponent<Image>().sprite = storyButtonOffSprite;
			characterButton.GetComponent<Image>().sprite = characterButtonOffSprite;
		}

		/// <summary>
		/// The left arrow hides on page 0, and the right arrow hides when currentPage + 2 reaches
		/// the page count; with 5 pages it shows at page 2 and hides at page 3.
		/// </summary>
		public void UpdateArrow(int currentPage)
		{
			leftArrowButton.gameObject.SetActive(true);
			rightArrowButton.gameObject.SetActive(true);
			if (currentPage == 0)
			{
				leftArrowButton.gameObject.SetActive(false);
			}
			if (currentPage + 2 >= notePageList.Count)
			{
				rightArrowButton.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Called from Start; each call adds another set of listeners.
		/// </summary>
		public void AddButtonClickEvent()
		{
			// Tab switches are ignored while BookPageCurl.EnableExit is false.
			noteButton.onClick.AddListener(delegate
			{
				if (GetComponentInChildren<BookPageCurl>().EnableExit)
				{
					ShowNote();
				}
			});
			storyButton.onClick.AddListener(delegate
			{
				if (GetComponentInChildren<BookPageCurl>().EnableExit)
				{
					ShowStory();
				}
			});
			characterButton.onClick.AddListener(delegate
			{
				if (GetComponentInChildren<BookPageCurl>().EnableExit)
				{
					ShowCharacter();
				}
			});
			rightArrowButton.onClick.AddListener(delegate
			{
				bookObj.GetComponent<AutoFlip>().FlipRightPage();
			});
			leftArrowButton.onClick.AddListener(delegate
			{
				bookObj.GetComponent<AutoFlip>().FlipLeftPage();
			});
			mobileCloseBtn.onClick.AddListener(delegate
			{
				// Goes through this class's Hide, so it also waits for EnableExit.
				Hide();
			});
		}
	}
}
