/*
 * A proxy is given both a message and the subscription it targets.
 */
namespace TinyMessenger
{
	public interface ITinyMessageProxy
	{
		void Deliver(ITinyMessage message, ITinyMessageSubscription subscription);
	}
}
