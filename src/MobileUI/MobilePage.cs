/*
 * Page indexes: note is 0, detail is 1 and locked is 2.
 */
namespace MobileUI
{
	public static class MobilePage
	{
		public const int note = 0;

		public const int detail = 1;

		public const int locked = 2;
	}
}
