/*
 * Internal converter that turns one untyped object into another.
 */
namespace LitJson
{
	internal delegate object ImporterFunc(object input);
}
