/*
 * Three read states for messages: Unread is 0, Read is 1 and Locked is 2.
 */
namespace MobileUI
{
	public enum MobileMidMsgReadType
	{
		Unread,
		Read,
		Locked
	}
}
