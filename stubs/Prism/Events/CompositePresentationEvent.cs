// Stand-in for Prism 4's CompositePresentationEvent<T>: subscribers are held weakly, as Prism does by default,
// so a subscriber that is no longer alive is dropped; publishing calls every live subscriber on the publisher's thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Calls weakly held subscribers on the publisher's thread. Subscribe returns nothing here,
    /// unlike Prism, where it returns a SubscriptionToken. Unsubscribe removes every matching
    /// subscription, where Prism removes only the first.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public void Subscribe(Action<TPayload> action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            lock (subscriptions) subscriptions.Add(new Subscription(action));
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (subscriptions) subscriptions.RemoveAll(s => s.Matches(subscriber));
        }


        public void Publish(TPayload payload)
        {
            List<Action<TPayload>> live;
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => !s.IsAlive);
                live = subscriptions.Select(s => s.Get()).Where(a => a != null).ToList();
            }
            foreach (var action in live) action(payload);
        }

        private sealed class Subscription
        {
            private readonly WeakReference target;
            private readonly MethodInfo method;
            private readonly Action<TPayload> staticAction;

            public Subscription(Action<TPayload> action)
            {
                if (action.Target == null) staticAction = action;
                else target = new WeakReference(action.Target);
                method = action.Method;
            }

            public bool IsAlive => staticAction != null || target.IsAlive;

            public Action<TPayload> Get()
            {
                if (staticAction != null) return staticAction;
                var t = target.Target;
                return t == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), t, method);
            }

            public bool Matches(Action<TPayload> action)
            {
                return action != null && method == action.Method && (staticAction != null ? action.Target == null : ReferenceEquals(target.Target, action.Target));
            }
        }
    }
}
