/*
 * JSON kinds numbered 0 to 7; the order differs from JsonToken, e.g. String is 3 here but 3 is
 * ObjectEnd in JsonToken.
 */
namespace LitJson
{
	public enum JsonType
	{
		None,
		Object,
		Array,
		String,
		Int,
		Long,
		Double,
		Boolean
	}
}
