/*
 * A phone keypad button. Pressing it dims the key and plays a tone for every key except * and #.
 * It then passes keyNum to the callback given to SetContent, but only while the locked screen is
 * active or the key is *; otherwise it shows a tip instead. Hovering swaps the key image between
 * two colours.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

namespace MobileUI
{
	public class MobileKey : BasePointer
	{
		public string keyNum;

		public List<Color> colors;

		private Image keyImage;

		private CanvasGroup canvasGroup;

		private Util.StringParamFunction callback;

		private void Start()
		{
			keyImage = GetComponent<Image>();
			canvasGroup = GetComponent<CanvasGroup>();
		}

		public override void OnPointerDown (PointerEventData eventData)
		{
			base.OnPointerDown(eventData);

			// OnPointerUp sets alpha back to 1, so the key only looks pressed while it is held.
			canvasGroup.alpha = 0.8f;
			if (keyNum != "*" && keyNum != "#")
			{
				// The key number is appended to the sound path, so each digit key needs its own
				// matching effect.
				SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Phone button" + keyNum);
			}	
			if (Mobile.instance.mobileLockedUI.gameObject.activeInHierarchy || keyNum == "*")
			{
				callback?.Invoke(keyNum);
			}
			else 
			{
				QA.dialogUI.ShowTip("100004_common_44", null as UnityAction);
			}	
		}

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
			canvasGroup.alpha = 1f;
        }

        public void SetContent (Util.StringParamFunction callback = null)
		{
			this.callback = callback;
		}
        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
			// colors needs at least two entries: index 1 is the hover colour and index 0 the
			// normal one.
			keyImage.color = colors[1];
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
			keyImage.color = colors[0];
        }
    }
}
