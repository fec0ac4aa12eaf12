/*
 * Builds the detail view of a phone message: MobileChatInfo supplies fixed, ordered lists of chat
 * rows, each a type and a localization key, and MobileDetailUI turns one list into UI rows.
 * ShowNoteDitail picks the list by note index, sets the headline icon and text, then clones an
 * image or text template for each row under prefabParent. For notes 0 to 2 the headline comes from
 * the sender key of the matching note item on Mobile.instance, so that singleton and its note list
 * must exist first. Note 3 uses its own icon and headline.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MobileUI
{
	/// <summary>
	/// One chat row: type "image" makes an image row and any other value a text row; dialogId is
	/// the key looked up through I18NManager.
	/// </summary>
	public class MobileChatInfo
	{
		public string type;

		public string dialogId;

        /// <summary>
        /// Each builder turns a literal list of dictionaries into MobileChatInfo objects in the
        /// same order, which is the order the rows are shown; a new list is built on every call.
        /// The first chat is one image row and one text row.
        /// </summary>
        public static List<MobileChatInfo> GetFirstChatData()
        {
			List<Dictionary<string, string>> dataList = new List<Dictionary<string, string>>()
			{
				new Dictionary<string, string>{ { "type", "image" }, { "dialogId", "100004_common_94" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_common_29" } },
			};
			List<MobileChatInfo> resultList = new List<MobileChatInfo>();
			for (int i = 0; i < dataList.Count; i++)
			{
				MobileChatInfo midMsgInfo = new MobileChatInfo();
				Dictionary<string, string> data = dataList[i];
				midMsgInfo.type = data["type"];
				midMsgInfo.dialogId = data["dialogId"];
				resultList.Add(midMsgInfo);
			}
			return resultList;
		}

		/// <summary>
		/// Same shape as the first chat: an image row, then a text row, with other keys.
		/// </summary>
		public static List<MobileChatInfo> GetSecondChatData()
        {
			List<Dictionary<string, string>> dataList = new List<Dictionary<string, string>>()
			{
				new Dictionary<string, string>{ { "type", "image" }, { "dialogId", "100004_common_99" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_common_31" } },
			};
			List<MobileChatInfo> resultList = new List<MobileChatInfo>();
			for (int i = 0; i < dataList.Count; i++)
			{
				MobileChatInfo midMsgInfo = new MobileChatInfo();
				Dictionary<string, string> data = dataList[i];
				midMsgInfo.type = data["type"];
				midMsgInfo.dialogId = data["dialogId"];
				resultList.Add(midMsgInfo);
			}
			return resultList;
		}

		/// <summary>
		/// The longest chat, 21 rows: four image rows, each followed by a run of text rows, ending
		/// with text.
		/// </summary>
		public static List<MobileChatInfo> GetThirdChatData()
		{
			List<Dictionary<string, string>> dataList = new List<Dictionary<string, string>>()
			{
				new Dictionary<string, string>{ { "type", "image" }, { "dialogId", "100004_common_96" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_dialog_516" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_dialog_515" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_dialog_514" } },
				new Dictionary<string, string>{ { "type", "image" }, { "dialogId", "100004_common_97" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_dialog_524" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_dialog_523" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_dialog_522" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_dialog_521" } },
				new Dictionary<string, string>{ { "type", "image" }, { "dialogId", "100004_common_98" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_dialog_520" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_dialog_518" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_dialog_517" } },
				new Dictionary<string, string>{ { "type", "image" }, { "dialogId", "100005_common_50" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_common_204" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_common_120" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_common_119" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_common_118" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_common_117" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_common_116" } },
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_dialog_525" } },
			};
			List<MobileChatInfo> resultList = new List<MobileChatInfo>();
			for (int i = 0; i < dataList.Count; i++)
			{
				MobileChatInfo midMsgInfo = new MobileChatInfo();
				Dictionary<string, string> data = dataList[i];
				midMsgInfo.type = data["type"];
				midMsgInfo.dialogId = data["dialogId"];
				resultList.Add(midMsgInfo);
			}
			return resultList;
		}

		/// <summary>
		/// A single text row, used for note index 3.
		/// </summary>
		public static List<MobileChatInfo> GetFourthChatData()
		{
			List<Dictionary<string, string>> dataList = new List<Dictionary<string, string>>()
			{
				new Dictionary<string, string>{ { "type", "text" }, { "dialogId", "100004_common_65" } },
			};
			List<MobileChatInfo> resultList = new List<MobileChatInfo>();
			for (int i = 0; i < dataList.Count; i++)
			{
				MobileChatInfo midMsgInfo = new MobileChatInfo();
				Dictionary<string, string> data = dataList[i];
				midMsgInfo.type = data["type"];
				midMsgInfo.dialogId = data["dialogId"];
				resultList.Add(midMsgInfo);
			}
			return resultList;
		}
	}

	public class MobileDetailUI : MonoBehaviour
	{
		public Text headlineText;

		public Image headlineIcon;

		public GameObject chatObj;

		public MobileDetailChatTextItem chatTextItem;

		public MobileDetailChatImageItem chatImageItem;

		/// <summary>
		/// Parent that receives the cloned rows; its children are cleared at the start of each
		/// ShowNoteDitail call.
		/// </summary>
		public Transform prefabParent;

		/// <summary>
		/// Entry 0 is the headline icon for notes 0 to 2; entry 1 is the icon for note 3.
		/// </summary>
		public List<Sprite> headlineIconSpriteList = new List<Sprite>();

		public void ShowNoteDitail(int index)
		{
			// Clears rows left from an earlier note before new ones are added.
			Util.DeleteChildren(prefabParent, 0);
			chatObj.SetActiveFast(true);
			List<MobileChatInfo> mobileChatInfoList = new List<MobileChatInfo>();
			// The default icon is set first and replaced only in case 3.
			headlineIcon.sprite = headlineIconSpriteList[0];
			if (index != 3)
			{
				// Headline is the text of "100004_game_8" followed by the localized sender, read
				// from the I18NText key on the note item's sender text.
				string dialogId = Mobile.instance.mobileNoteUI.mobileNoteItemList[index].senderText.GetComponent<I18NText>().key;
				headlineText.text = I18NManager.instance.GetText("100004_game_8") + I18NManager.instance.GetText(dialogId);
			}
			// An index outside 0 to 3 matches no case, leaves the list empty and creates no rows.
			switch (index)
			{
				case 0:
					mobileChatInfoList = MobileChatInfo.GetFirstChatData();
					break;
				case 1:
					mobileChatInfoList = MobileChatInfo.GetSecondChatData();
					break;
				case 2:
					mobileChatInfoList = MobileChatInfo.GetThirdChatData();
					break;
				case 3:
	                headlineIcon.sprite = headlineIconSpriteList[1];
					headlineText.text = I18NManager.instance.GetText("100004_game_7");
					mobileChatInfoList = MobileChatInfo.GetFourthChatData();
					break;
            }
			for (int i = 0; i < mobileChatInfoList.Count; i++)
            {
				if (mobileChatInfoList[i].type == "image")
                {
					// Templates are cloned and parented with worldPositionStays false, so each row
					// keeps its local layout under prefabParent; the clone is activated because it
					// copies the template's active state.
					MobileDetailChatImageItem mobileDetailChatImageItem = GameObject.Instantiate(chatImageItem);
					mobileDetailChatImageItem.gameObject.transform.SetParent(prefabParent, false);
					mobileDetailChatImageItem.gameObject.SetActiveFast(true);
					// Image rows also carry a caption, filled from the row's key.
					mobileDetailChatImageItem.chatText.text = I18NManager.instance.GetText(mobileChatInfoList[i].dialogId);
				}
				else
                {
					// Every type other than "image" lands here.
					MobileDetailChatTextItem detailChatTextItem = GameObject.Instantiate(chatTextItem);
					detailChatTextItem.gameObject.transform.SetParent(prefabParent, false);
					detailChatTextItem.gameObject.SetActiveFast(true);
					detailChatTextItem.chatText.text = I18NManager.instance.GetText(mobileChatInfoList[i].dialogId);
				}
			}
		}
	}
}
