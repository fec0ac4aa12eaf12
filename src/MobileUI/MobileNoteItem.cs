/*
 * Renders one note row from the shared state in Mobile.instance.mobileMidMsgInfo.noteStateList,
 * picked by index. Enabling the row sets its icon and sender visibility from that state, and
 * hovering toggles the row background. Clicking the row either opens the locked page, or opens the
 * note detail page and marks the note read. The read icon only appears the next time the row is
 * enabled.
 */
using UnityEngine.EventSystems;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;




namespace MobileUI
{

    public class MobileNoteItem : BasePointer
    {
        public int index;

        public Text senderText;
        public Text detailText;

        public Image icon;

        public List<Sprite> iconSpriteList = new List<Sprite>();

        public Image itemBgImage;

        private void OnEnable()
        {
            // Sprite slots map 0 to read, 1 to unread and 2 to locked. A state that matches none
            // of these leaves the previous icon and sender visibility in place.
            if (Mobile.instance.mobileMidMsgInfo.noteStateList[index] == MobileMidMsgReadType.Read)
            {
                icon.sprite = iconSpriteList[0];
                senderText.gameObject.SetActiveFast(true);
            }
            else if (Mobile.instance.mobileMidMsgInfo.noteStateList[index] == MobileMidMsgReadType.Unread)
            {
                icon.sprite = iconSpriteList[1];
                senderText.gameObject.SetActiveFast(true);
            }
            else if (Mobile.instance.mobileMidMsgInfo.noteStateList[index] == MobileMidMsgReadType.Locked)
            {
                icon.sprite = iconSpriteList[2];
                senderText.gameObject.SetActiveFast(false);
            }
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);

            itemBgImage.color = Util.GetColorFromString("#FFFFFF", 1f);
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);

            itemBgImage.color = Util.GetColorFromString("#FFFFFF", 0f);
        }
        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);

            // Locked notes open page 2 with the note-type locked message and return before the
            // read marking below.
            if (Mobile.instance.mobileMidMsgInfo.noteStateList[index] == MobileMidMsgReadType.Locked)
            {
                Mobile.instance.ShowPage(2);
                Mobile.instance.mobileLockedUI.ShowLockedDetail("note");
                return;
            }

            Mobile.instance.clickItem.Add(index);
            Mobile.instance.ShowPage(1);
            Mobile.instance.mobileMidMsgInfo.noteStateList[index] = MobileMidMsgReadType.Read;
            Mobile.instance.mobileDetailUI.ShowNoteDitail(index);
        }
    }

}
