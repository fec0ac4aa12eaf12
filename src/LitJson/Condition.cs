/*
 * Five conditions, numbered 0 to 4; being internal, they can be used only inside this assembly.
 */
namespace LitJson
{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
