/*
 * Zero-based chat indexes 0, 2 and 3; no constant is given for index 1.
 */
namespace MobileUI
{
	public static class MobileNoteDetailPage
	{
		public const int firstChat = 0;

		public const int thirdChat = 2;

		public const int fourthChat = 3;
	}
}
