/*
 * Fills one notebook page from an id list whose meaning depends on the tab. For notes, each entry
 * is a note id drawn into the matching slot of noteObjList; for stories and characters, entry 0 is
 * a character offset and the remaining entries are ids. Show first calls Clear so that only the
 * objects this page needs are active. It then looks up child widgets by name, writes localized
 * text from the user's dictionaries, and forces a layout rebuild. The private widget fields are
 * reassigned on each call, and GetStoryText and GetChracterText expose the text boxes that
 * NotebookUI measures when it splits text into pages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace NoteBook
{
	public class NotebookPage : MonoBehaviour
	{
		/// <summary>
		/// Note slots. The Note tab writes note j into slot j, so a note page must not hold more
		/// ids than there are slots.
		/// </summary>
		public List<GameObject> noteObjList;

		public GameObject storyObj;

		public GameObject characterObj;

		/// <summary>
		/// Second-page container for story and character text that did not fit on the first page;
		/// its ContentText is shown with the first offset characters removed.
		/// </summary>
		public GameObject anotherPageObj;

		private NoteInfo noteInfo;

		private StoryInfo storyInfo;

		private RoleInfo characterInfo;

		private GameObject check;

		private Text titleText;

		private Text description;

		private Image picture;

		private Text contentText;

		private Text characterText;

		private Text anotherText;

		private Text toBeContinued;

		/// <summary>
		/// noteIdList is one entry of NotebookUI.notePageList. Examples: Note {12, 15}; Story {0,
		/// 7} for the first page of story 7 or {N, 7} for its remainder; Character {0, a, b, c},
		/// where a, b and c are entries of one character.
		/// </summary>
		public void Show(NotebookUIType notebookUIType, List<int> noteIdList)
		{
			Clear();
			switch (notebookUIType)
			{
			case NotebookUIType.Note:
				for (int j = 0; j < noteIdList.Count; j++)
				{
					noteObjList[j].SetActiveFast(true);
					// Inactive children are included so that Check and Description are still found
					// when an earlier page hid them.
					Transform[] componentsInChildren = noteObjList[j].GetComponentsInChildren<Transform>(true);
					foreach (Transform transform2 in componentsInChildren)
					{
						switch (transform2.name)
						{
						case "Check":
							check = transform2.gameObject;
							break;
						case "TitleText":
							titleText = transform2.GetComponent<Text>();
							break;
						case "Description":
							description = transform2.GetComponent<Text>();
							break;
						case "Image":
							picture = transform2.GetComponent<Image>();
							break;
						}
					}
					// The indexer throws if the id is missing; NotebookUI builds note pages from
					// this same dictionary.
					noteInfo = GameController.manager.userInfo.noteDict[noteIdList[j]];
					titleText.text = I18NManager.instance.GetText(noteInfo.title);
					description.text = I18NManager.instance.GetText(noteInfo.desc);
					// When there is no picture, the Image's parent is hidden so that the slot
					// collapses.
					if (!string.IsNullOrEmpty(noteInfo.picture))
					{
						string resPath = "Notebook/Sprite/" + noteInfo.picture;
						picture.sprite = QA.resourceMan.GetResource<Sprite>(resPath);
						picture.transform.parent.gameObject.SetActiveFast(true);
					}
					else
					{
						picture.transform.parent.gameObject.SetActiveFast(false);
					}
					// An incomplete note shows only its title; the check mark, description and
					// picture appear once isCompleted is true.
					check.SetActiveFast(noteInfo.isCompleted);
					description.gameObject.SetActiveFast(noteInfo.isCompleted);
					picture.gameObject.SetActiveFast(noteInfo.isCompleted);
					// The slot is rebuilt right away so that its height reflects the text just
					// set.
					LayoutRebuilder.ForceRebuildLayoutImmediate(noteObjList[j].GetComponent<RectTransform>());
				}
				break;
			case NotebookUIType.Story:
				// storyInfo is refreshed only when the id exists; the {0, 0} placeholder used for
				// an empty story list has no entry.
				if (GameController.manager.userInfo.storyDict.ContainsKey(noteIdList[1]))
				{
					storyInfo = GameController.manager.userInfo.storyDict[noteIdList[1]];
				}
				if (noteIdList[0] == 0)
				{
					storyObj.SetActiveFast(true);
					titleText = storyObj.transform.Find("TitleText").GetComponent<Text>();
					contentText = storyObj.transform.Find("ContentText").GetComponent<Text>();
					toBeContinued = storyObj.transform.Find("ToBeContinued").GetComponent<Text>();
					// Id 0 is the placeholder page, which shows only the localized to-be-continued
					// line.
					if (noteIdList[1] == 0)
					{
						titleText.gameObject.SetActiveFast(false);
						contentText.gameObject.SetActiveFast(false);
						toBeContinued.gameObject.SetActiveFast(true);
						toBeContinued.text = I18NManager.instance.GetText("100001_common_78");
					}
					else
					{
						titleText.gameObject.SetActiveFast(true);
						titleText.text = I18NManager.instance.GetText(storyInfo.title);
						contentText.gameObject.SetActiveFast(true);
						contentText.text = I18NManager.instance.GetText(storyInfo.content);
						toBeContinued.gameObject.SetActiveFast(false);
					}
				}
				else
				{
					anotherPageObj.SetActiveFast(true);
					// On the continuation page the nested marker is hidden and the text drops its
					// first noteIdList[0] characters, e.g. an offset of 120 keeps the text from
					// index 120 onward.
					anotherPageObj.transform.Find("ContentText").Find("ToBeContinued").gameObject.SetActiveFast(false);
					anotherText = anotherPageObj.transform.Find("ContentText").GetComponent<Text>();
					anotherText.text = I18NManager.instance.GetText(storyInfo.content);
					anotherText.text = anotherText.text.Remove(0, noteIdList[0]);
				}
				break;
			case NotebookUIType.Character:
				if (noteIdList[0] == 0)
				{
					characterObj.SetActiveFast(true);
					Transform[] componentsInChildren = characterObj.GetComponentsInChildren<Transform>(true);
					foreach (Transform transform2 in componentsInChildren)
					{
						switch (transform2.name)
						{
						case "Image":
							picture = transform2.GetComponent<Image>();
							break;
						case "CharacterText":
							characterText = transform2.GetComponent<Text>();
							break;
						case "ContentText":
							contentText = transform2.GetComponent<Text>();
							break;
						case "ToBeContinued":
							toBeContinued = transform2.GetComponent<Text>();
							break;
						}
					}
					// Cleared first because the loop below appends to it.
					contentText.text = "";
					for (int i = 1; i < noteIdList.Count; i++)
					{
						characterInfo = GameController.manager.userInfo.characterDict[noteIdList[i]];
						// An entry with startTaskId 0 is the character's base entry: its content
						// names the sprite and its character key gives the heading. Every other
						// entry adds its content to the body.
						if (characterInfo.startTaskId == 0)
						{
							if (!string.IsNullOrEmpty(characterInfo.content))
							{
								string resPath = "Notebook/Sprite/" + characterInfo.content;
								picture.sprite = QA.resourceMan.GetResource<Sprite>(resPath);
							}
							characterText.text = I18NManager.instance.GetText(characterInfo.character);
						}
						else
						{
							string text = I18NManager.instance.GetText(characterInfo.content);
							contentText.text += text;
						}
					}
					// characterInfo is the loop's last entry; all entries on a page share one
					// character, so its key selects that character's total. If fewer entries are
					// unlocked than the total, a marker may be shown, e.g. 3 ids after the offset
					// against a total of 5 gives 3 < 5.
					if (noteIdList.Count - 1 < GameController.manager.notebookManager.characterCountDict[characterInfo.character])
					{
						TextGenerator textGenerator = new TextGenerator();
						TextGenerationSettings generationSettings = contentText.GetGenerationSettings(contentText.GetComponent<RectTransform>().rect.size);
						float height = toBeContinued.GetComponent<RectTransform>().rect.height;
						float preferredHeight = textGenerator.GetPreferredHeight(contentText.text, generationSettings);
						// The marker shows only if the text plus twice the font size still fits
						// the box, and it is placed under the text at y = -(preferredHeight +
						// marker height). For example, text 300 high, font 20 and box 400 give 340
						// <= 400, so a 30-high marker goes to -330.
						if (preferredHeight + (float)(2 * contentText.fontSize) <= contentText.GetComponent<RectTransform>().rect.height)
						{
							toBeContinued.gameObject.SetActiveFast(true);
							toBeContinued.text = I18NManager.instance.GetText("100001_common_77");
							toBeContinued.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f - (preferredHeight + height));
						}
						else
						{
							toBeContinued.gameObject.SetActiveFast(false);
						}
					}
					else
					{
						toBeContinued.gameObject.SetActiveFast(false);
					}
				}
				else
				{
					anotherPageObj.SetActiveFast(true);
					anotherText = anotherPageObj.transform.Find("ContentText").GetComponent<Text>();
					toBeContinued = anotherText.gameObject.transform.Find("ToBeContinued").GetComponent<Text>();
					anotherText.text = "";
					// Only non-base entries add text here; the base entry's picture and name
					// belong to the first page.
					for (int k = 1; k < noteIdList.Count; k++)
					{
						characterInfo = GameController.manager.userInfo.characterDict[noteIdList[k]];
						if (characterInfo.startTaskId != 0)
						{
							string text = I18NManager.instance.GetText(characterInfo.content);
							anotherText.text += text;
						}
					}
					// This is the same cut as in the story continuation: the first noteIdList[0]
					// characters were measured for the first page.
					anotherText.text = anotherText.text.Remove(0, noteIdList[0]);
					if (noteIdList.Count - 1 < GameController.manager.notebookManager.characterCountDict[characterInfo.character])
					{
						TextGenerator textGenerator = new TextGenerator();
						TextGenerationSettings generationSettings = anotherText.GetGenerationSettings(anotherText.GetComponent<RectTransform>().rect.size);
						float height = toBeContinued.GetComponent<RectTransform>().rect.height;
						float preferredHeight = textGenerator.GetPreferredHeight(anotherText.text, generationSettings);
						if (preferredHeight + (float)(2 * anotherText.fontSize) <= anotherText.GetComponent<RectTransform>().rect.height)
						{
							toBeContinued.gameObject.SetActiveFast(true);
							toBeContinued.text = I18NManager.instance.GetText("100001_common_77");
							toBeContinued.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f - (preferredHeight + height));
						}
						else
						{
							toBeContinued.gameObject.SetActiveFast(false);
						}
					}
					else
					{
						toBeContinued.gameObject.SetActiveFast(false);
					}
				}
				break;
			}
			// The whole page is rebuilt once every child holds its final content.
			LayoutRebuilder.ForceRebuildLayoutImmediate(base.gameObject.GetComponent<RectTransform>());
		}

		/// <summary>
		/// Hides every slot and container, so Show only has to activate what the new page needs.
		/// </summary>
		public void Clear()
		{
			foreach (GameObject noteObj in noteObjList)
			{
				noteObj.SetActiveFast(false);
			}
			storyObj.SetActiveFast(false);
			characterObj.SetActiveFast(false);
			anotherPageObj.SetActiveFast(false);
		}

		/// <summary>
		/// Found by the path Story/ContentText, the same box the Story branch fills, so
		/// measurements taken through it match what Show draws.
		/// </summary>
		public Text GetStoryText()
		{
			return base.transform.Find("Story").Find("ContentText").GetComponent<Text>();
		}

		public Text GetChracterText()
		{
			return base.transform.Find("Character").Find("ContentText").GetComponent<Text>();
		}
	}
}
