/*
 * Holds the Text that MobileDetailUI fills with an image row's caption.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MobileUI
{
	public class MobileDetailChatImageItem : MonoBehaviour
	{
		public Text chatText;
	}
}
