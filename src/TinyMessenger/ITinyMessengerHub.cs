/*
 * Contract for a typed publish/subscribe hub. Each Subscribe overload takes an Action for TMessage
 * and returns a TinyMessageSubscriptionToken, which either Unsubscribe overload accepts. Publish
 * and the two PublishAsync overloads send a message, and one PublishAsync overload also takes an
 * AsyncCallback. Every generic member requires TMessage to be a reference type that implements
 * ITinyMessage.
 */
using System;

namespace TinyMessenger
{
	public interface ITinyMessengerHub
	{
		/// <summary>
		/// The eight Subscribe overloads cover every combination of three optional inputs: a Func
		/// filter, a useStrongReferences flag and an ITinyMessageProxy, giving 2 × 2 × 2 = 8.
		/// </summary>
		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage;

		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage;

		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences) where TMessage : class, ITinyMessage;

		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage;

		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter) where TMessage : class, ITinyMessage;

		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage;

		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences) where TMessage : class, ITinyMessage;

		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage;

		void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage;

		/// <summary>
		/// The untyped form needs only the token, with no message type argument.
		/// </summary>
		void Unsubscribe(TinyMessageSubscriptionToken subscriptionToken);

		void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage;

		void PublishAsync<TMessage>(TMessage message) where TMessage : class, ITinyMessage;

		void PublishAsync<TMessage>(TMessage message, AsyncCallback callback) where TMessage : class, ITinyMessage;
	}
}
