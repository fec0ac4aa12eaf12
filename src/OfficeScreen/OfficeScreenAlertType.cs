/*
 * Two alert outcomes: Success is 0 and Failure is 1.
 */
namespace OfficeScreen
{
	public enum OfficeScreenAlertType
	{
		Success,
		Failure
	}
}
