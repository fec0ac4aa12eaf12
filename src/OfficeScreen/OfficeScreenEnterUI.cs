/*
 * Password entry shown in front of the office desktop. Start binds the on-screen keys to append
 * their values, backspace to drop the last character, and confirm to check the trimmed text. A
 * match blocks leaving the UI layer, plays a sound and runs EnterComputer, which animates a
 * startup line, sets unlockComputer and shows the desktop. A mismatch clears the input and shows
 * an error tip that reverts after two seconds. OnDisable restores the exit state and the operating
 * tips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OfficeScreen
{
    public class OfficeScreenEnterUI : MonoBehaviour
    {
        public List<OfficeScreenKeyItem> keyItemList;
        public OfficeScreenKeyItem backspaceItem;
        public OfficeScreenKeyItem confirmItem;
        public Text tipText;
        public List<Color> tipTextColorList;
        public Text passwordText;
        public Image checkImage;
        public List<Sprite> spriteList;
        public GameObject keyboardObj;
        public Text enteringText;

        /// <summary>
        /// Assigned after enable once KeystrokeManager.FindBaseUILayer returns non-null. It is
        /// passed to SetExitState both on a successful match and on disable.
        /// </summary>
        private KeystrokeLayer layer;

        private void OnEnable()
        {
            Util.DelayExecuteByMono(this, () =>
            {
                layer = KeystrokeManager.FindBaseUILayer(transform);
            }, () => KeystrokeManager.FindBaseUILayer(transform) != null);
        }

        void Start()
        {
            enteringText.gameObject.SetActiveFast(false);
            for (int i = 0; i < keyItemList.Count; i++)
            {
                // Copy of i for the closure. Capturing i directly would give every key the final
                // value keyItemList.Count and read past the end of the list.
                int index = i;
                keyItemList[index].SetContent(() =>
                {
                    passwordText.text += keyItemList[index].value;
                });
            }

            backspaceItem.SetContent(() =>
            {
                // An empty text is skipped here because Remove(-1) would throw.
                if (passwordText.text.Length == 0)
                {
                    return;
                }
                passwordText.text = passwordText.text.Remove(passwordText.text.Length - 1);
            });

            confirmItem.SetContent(() =>
            {
                checkImage.gameObject.SetActiveFast(true);
                if (passwordText.text.Trim() == "GJNE")
                {
                    QA.interfaceUIMan.SetExitState(false,layer);
                    GameController.manager.operatingTipsUI.SetShowState(false);
                    SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Library computer on");
                    checkImage.sprite = spriteList[0];
                    keyboardObj.gameObject.SetActiveFast(false);
                    StartCoroutine(EnterComputer());
                }
                else
                {
                    checkImage.sprite = spriteList[1];
                    tipText.text = I18NManager.instance.GetText("100004_common_214");
                    tipText.color = tipTextColorList[1];
                    // The input is cleared at once. The normal tip, colour index 0 and the hidden
                    // check image return after the two-second delay.
                    passwordText.text = "";
                    Util.DelayExecuteWithSecond(2, () =>
                    {
                        tipText.text = I18NManager.instance.GetText("100004_common_190");
                        tipText.color = tipTextColorList[0];
                        checkImage.gameObject.SetActiveFast(false);
                    });
                }
                
            });
        }

        IEnumerator EnterComputer()
        {
            tipText.gameObject.SetActiveFast(false);
            enteringText.gameObject.SetActiveFast(true);
            // Six steps of 0.25 s make 1.5 s in all. The dot count is i % 3 + 1, which gives 1, 2,
            // 3, 1, 2, 3 dots.
            for (int i = 0; i < 6; i++)
            {
                string tempStr = "MDK-OS 正在启动";
                for (int j = 0; j < i % 3 + 1; j++)
                {
                    tempStr += ".";
                }
                enteringText.text = tempStr;
                yield return new WaitForSeconds(0.25f);
            }

            gameObject.SetActiveFast(false);

            // Setting unlockComputer makes ChapterThreeOfficeScreenUI show the desktop instead of
            // this entry on later enables.
            var officeScreenInfo = (OfficeScreenMidMsgInfo)GameController.manager.midMsgInfoDict["officeScreen"];
            officeScreenInfo.unlockComputer = true;

            ChapterThreeOfficeScreenUI.instance.screenObj.SetActiveFast(true);
        }
        void OnDisable()
        {
            QA.interfaceUIMan.SetExitState(true,layer);
            GameController.manager.operatingTipsUI.SetShowState(true);
        }
    }
}
