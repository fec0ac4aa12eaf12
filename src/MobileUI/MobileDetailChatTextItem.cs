/*
 * Holds the Text that MobileDetailUI fills for text chat rows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MobileUI
{
	public class MobileDetailChatTextItem : MonoBehaviour
	{
		public Text chatText;
	}
}
