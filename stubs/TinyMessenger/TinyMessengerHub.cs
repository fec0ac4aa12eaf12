// Stand-in for TinyMessenger: TinyMessengerHub and TinyMessageSubscriptionToken, written from the game's calls; not the library's code.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TinyMessenger
{
    /// <summary>Identifies one subscription; Unsubscribe takes it back.</summary>
    public sealed class TinyMessageSubscriptionToken
    {
    }

    /// <summary>
    /// Synchronous hub: Publish delivers, on the caller's thread, to every subscription whose message
    /// type the published message's runtime type is. References are always held strongly.
    /// </summary>
    public class TinyMessengerHub : ITinyMessengerHub
    {
        private sealed class Subscription<TMessage> : ITinyMessageSubscription where TMessage : class, ITinyMessage
        {
            private readonly Action<TMessage> action;
            private readonly Func<TMessage, bool> filter;

            public Subscription(Action<TMessage> action, Func<TMessage, bool> filter)
            {
                this.action = action ?? throw new ArgumentNullException(nameof(action));
                this.filter = filter ?? throw new ArgumentNullException(nameof(filter));
            }

            public TinyMessageSubscriptionToken SubscriptionToken { get; } = new TinyMessageSubscriptionToken();

            public bool ShouldAttemptDelivery(ITinyMessage message)
            {
                return message is TMessage m && filter(m);
            }

            public void Deliver(ITinyMessage message)
            {
                action((TMessage)message);
            }
        }

        private sealed class DirectProxy : ITinyMessageProxy
        {
            public static readonly DirectProxy Instance = new DirectProxy();

            public void Deliver(ITinyMessage message, ITinyMessageSubscription subscription)
            {
                subscription.Deliver(message);
            }
        }

        private readonly List<(ITinyMessageSubscription sub, ITinyMessageProxy proxy)> subscriptions = new List<(ITinyMessageSubscription, ITinyMessageProxy)>();
        private readonly object gate = new object();

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage
        {
            return Subscribe(deliveryAction, m => true, true, DirectProxy.Instance);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            return Subscribe(deliveryAction, m => true, true, proxy);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences) where TMessage : class, ITinyMessage
        {
            return Subscribe(deliveryAction, m => true, useStrongReferences, DirectProxy.Instance);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            return Subscribe(deliveryAction, m => true, useStrongReferences, proxy);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter) where TMessage : class, ITinyMessage
        {
            return Subscribe(deliveryAction, messageFilter, true, DirectProxy.Instance);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            return Subscribe(deliveryAction, messageFilter, true, proxy);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences) where TMessage : class, ITinyMessage
        {
            return Subscribe(deliveryAction, messageFilter, useStrongReferences, DirectProxy.Instance);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            var sub = new Subscription<TMessage>(deliveryAction, messageFilter);
            lock (gate)
            {
                subscriptions.Add((sub, proxy ?? throw new ArgumentNullException(nameof(proxy))));
            }
            return sub.SubscriptionToken;
        }

        public void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage
        {
            Unsubscribe(subscriptionToken);
        }

        public void Unsubscribe(TinyMessageSubscriptionToken subscriptionToken)
        {
            ArgumentNullException.ThrowIfNull(subscriptionToken);
            lock (gate)
            {
                subscriptions.RemoveAll(s => s.sub.SubscriptionToken == subscriptionToken);
            }
        }

        /// <summary>
        /// Delivers to a snapshot of the subscriptions, skipping any unsubscribed meanwhile; a handler's
        /// exception goes to Debug.LogException and the other handlers still run.
        /// </summary>
        public void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            ArgumentNullException.ThrowIfNull(message);
            (ITinyMessageSubscription sub, ITinyMessageProxy proxy)[] snapshot;
            lock (gate)
            {
                snapshot = subscriptions.ToArray();
            }
            foreach (var (sub, proxy) in snapshot)
            {
                bool live;
                lock (gate)
                {
                    // TinyMessenger picks the matching subscriptions, filters included, once under
                    // the lock and then delivers to all of them. This stub instead rechecks each
                    // subscription under the lock and runs its filter just before delivering to
                    // it.
                    live = subscriptions.Contains((sub, proxy));
                }
                if (!live || !sub.ShouldAttemptDelivery(message))
                {
                    continue;
                }
                try
                {
                    proxy.Deliver(message, sub);
                }
                catch (Exception e)
                {
                    // TinyMessenger catches handler exceptions and drops them without logging;
                    // this stub passes them to Debug.LogException.
                    UnityEngine.Debug.LogException(e);
                }
            }
        }

        public void PublishAsync<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            PublishAsync(message, null);
        }

        public void PublishAsync<TMessage>(TMessage message, AsyncCallback callback) where TMessage : class, ITinyMessage
        {
            Task task = Task.Run(() => Publish(message));
            if (callback != null)
            {
                task.ContinueWith(t => callback(t));
            }
        }
    }
}
