/*
 * A message exposes only a read-only Sender of type object.
 */
namespace TinyMessenger
{
	public interface ITinyMessage
	{
		object Sender { get; }
	}
}
