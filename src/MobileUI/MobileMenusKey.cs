/*
 * Drives a two-sprite menu key. Pressing it shows the first sprite and plays a click sound,
 * releasing it shows the second sprite, and the key whose index is 0 also hides the current mobile
 * page.
 */
using UnityEngine.EventSystems;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;



namespace MobileUI
{

    public class MobileMenusKey : BasePointer
    {
        public int index;

        public Image keyImage;

        public List<Sprite> keySpriteList = new List<Sprite>();

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/the answer button001");
            // keySpriteList needs at least two entries: slot 0 is the pressed look and slot 1 is
            // the released look.
            keyImage.sprite = keySpriteList[0];
            if (index == 0)
            {
                Mobile.instance.HidePage();
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            keyImage.sprite = keySpriteList[1];
        }
    }

}
