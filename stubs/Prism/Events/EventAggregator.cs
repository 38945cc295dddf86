// Stand-in for Prism's Prism.Events (IEventAggregator, EventAggregator, PubSubEvent, PubSubEvent<T>, SubscriptionToken; Prism 6.3 shape), written from this app's callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEventType), out var existing))
                    events[typeof(TEventType)] = existing = new TEventType();
                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// Carries nothing here, so a subscription ends only through Unsubscribe; Prism's
    /// SubscriptionToken is IDisposable and disposing it unsubscribes.
    /// </summary>
    public sealed class SubscriptionToken
    {
    }

    /// <summary>
    /// Subscribers are delivered on the publisher's thread and held weakly (an instance method's
    /// object is not kept alive by its subscription), as Prism does by default.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        internal SubscriptionToken Add(Delegate subscriber)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            var subscription = new Subscription(subscriber);
            lock (subscriptions) subscriptions.Add(subscription);
            return subscription.Token;
        }

        /// <summary>The live subscribers, as delegates of the subscribed type; dead ones are dropped.</summary>
        internal List<Delegate> GetSubscribers()
        {
            var live = new List<Delegate>();
            lock (subscriptions)
            {
                for (var i = subscriptions.Count - 1; i >= 0; i--)
                {
                    var subscriber = subscriptions[i].GetDelegate();
                    if (subscriber == null) subscriptions.RemoveAt(i);
                    else live.Insert(0, subscriber);
                }
            }
            return live;
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (subscriptions) subscriptions.RemoveAll(s => s.Token == token);
        }

        private sealed class Subscription
        {
            private readonly Delegate strong;
            private readonly WeakReference target;
            private readonly MethodInfo method;
            private readonly Type delegateType;

            internal Subscription(Delegate subscriber)
            {
                if (subscriber.Target == null) strong = subscriber;
                else
                {
                    target = new WeakReference(subscriber.Target);
                    method = subscriber.GetMethodInfo();
                    delegateType = subscriber.GetType();
                }
            }

            internal SubscriptionToken Token { get; } = new SubscriptionToken();

            internal Delegate GetDelegate()
            {
                if (strong != null) return strong;
                var instance = target.Target;
                return instance == null ? null : method.CreateDelegate(delegateType, instance);
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        public virtual SubscriptionToken Subscribe(Action action) => Add(action);

        public virtual void Publish()
        {
            foreach (var subscriber in GetSubscribers()) ((Action)subscriber)();
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        /// <summary>
        /// Only the plain overload exists here. Prism's PubSubEvent&lt;TPayload&gt;.Subscribe also
        /// takes a ThreadOption, a keepSubscriberReferenceAlive flag and a filter predicate, so
        /// here a subscriber always runs on the publisher's thread, with no filter, held weakly
        /// when it has a target.
        /// </summary>
        public virtual SubscriptionToken Subscribe(Action<TPayload> action) => Add(action);

        public virtual void Publish(TPayload payload)
        {
            foreach (var subscriber in GetSubscribers()) ((Action<TPayload>)subscriber)(payload);
        }
    }
}
