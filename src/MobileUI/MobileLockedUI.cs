/*
 * A password lock screen for the phone UI. Start hooks every key in mobileKeyList to one shared
 * handler that edits the typed code. ShowLockedDetail picks the expected code, icon and hint from
 * lockedType, and pressing # compares the typed code with it. A match hides this page, shows page
 * 1, marks one message state as Read and opens a note detail. A mismatch shows an error hint and
 * blocks input for two seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace MobileUI
{
	public class MobileLockedUI : MonoBehaviour
	{
		public Text headlineText;
        public Text tipsText;
		public Text passwordText;
		public List<Sprite> headlineIconSpriteList = new List<Sprite>();
		public Image headlineIcon;
		public List<MobileKey> mobileKeyList;

		private string curPossword = "";
        private string corPossword;
        private string lockedType;
        /// <summary>
        /// Set to false during the two-second wait after a wrong code, and while it is false the
        /// key handler ignores every key.
        /// </summary>
        private bool canInputChar = true;
		private void Start()
		{
			for (int i = 0; i < mobileKeyList.Count; i++)
			{
				mobileKeyList[i].SetContent((string keyNum) => {
					if (!canInputChar) return;
					// * works as backspace, or closes the page when nothing has been typed, so
					// DeleteTextContent never runs on an empty string.
					if (keyNum == "*")
					{
						if (curPossword.Length > 0)
						{
							DeleteTextContent();
						}
						else
						{
                            Mobile.instance.HidePage();
						}
					}
					else if (keyNum == "#" && gameObject.activeInHierarchy)
					{
						CheckPassword();
					}
					else
					{
						// A digit is appended only while the entry has eight or fewer characters.
						if (curPossword.Length <= 8)
						{
							ShowTextContent(keyNum);
						}
					}
				});
			}
		}

        /// <summary>
        /// Must run before # is pressed, because corPossword stays null until then and no typed
        /// entry would match it.
        /// </summary>
        public void ShowLockedDetail (string lockedType)
        {
            this.lockedType = lockedType;
            if (lockedType == "favorite")
            {
                corPossword = "19981123";
                
                headlineIcon.sprite = headlineIconSpriteList[1];
				tipsText.text = I18NManager.instance.GetText("100004_common_106");
            }
            else 
            {
				corPossword = "19730317";
				headlineIcon.sprite = headlineIconSpriteList[0];
				tipsText.text = I18NManager.instance.GetText("100004_common_107");
            }
        }

		private void ShowTextContent (string keyNum)
		{
            curPossword += keyNum;
			passwordText.text = curPossword;
		}

		private void DeleteTextContent ()
		{
			curPossword = curPossword.Remove(curPossword.Length - 1, 1);
            passwordText.text = curPossword;
		}

		private void DeleteAllTextContent ()
		{
			curPossword = "";
			passwordText.text = "";
		}

		private void CheckPassword ()
		{
            if (curPossword == corPossword)
            {
                Mobile.instance.HidePage();
                Mobile.instance.ShowPage(1);
				if (lockedType == "favorite")
				{
					Mobile.instance.mobileMidMsgInfo.favouriteStateList[0] = MobileMidMsgReadType.Read;
                    Mobile.instance.mobileDetailUI.ShowNoteDitail(3);
				}
				else 
				{   
					Mobile.instance.mobileMidMsgInfo.noteStateList[2] = MobileMidMsgReadType.Read;
                    Mobile.instance.mobileDetailUI.ShowNoteDitail(2);
				}   
            }
            else 
            {
                canInputChar = false;
                tipsText.text = I18NManager.instance.GetText("100004_common_105");

                Util.DelayExecuteWithSecond(2f, () => {
					canInputChar = true;
					if (lockedType == "favorite")
                    {
                        tipsText.text = I18NManager.instance.GetText("100004_common_106");
                    }
                    else
                    {
						tipsText.text = I18NManager.instance.GetText("100004_common_107");
                    }
                });
            }
            // This runs after both branches, so the typed code is cleared on success as well as on
            // failure.
            DeleteAllTextContent();
		}
	}
}
