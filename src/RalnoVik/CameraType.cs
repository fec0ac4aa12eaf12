/*
 * Camera targets: MAIN_CAMERA is 0, UI_CAMERA is 1 and BOTH is 2.
 */
namespace RalnoVik
{
	public enum CameraType
	{
		MAIN_CAMERA,
		UI_CAMERA,
		BOTH
	}
}
