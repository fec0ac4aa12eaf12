/*
 * A subscription exposes its token, a per-message check, and Deliver.
 */
namespace TinyMessenger
{
	public interface ITinyMessageSubscription
	{
		TinyMessageSubscriptionToken SubscriptionToken { get; }

		bool ShouldAttemptDelivery(ITinyMessage message);

		void Deliver(ITinyMessage message);
	}
}
