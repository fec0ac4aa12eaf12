/*
 * Two pre-render hooks: OnPreCull is 0 and the default, OnPreRender is 1.
 */
namespace BeautifyEffect
{
	public enum BEAUTIFY_PRERENDER_EVENT
	{
		OnPreCull,
		OnPreRender
	}
}
