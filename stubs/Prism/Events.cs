// Stand-in for Prism's event aggregator (Prism is not served here): only the members this project calls.
// Handlers run synchronously on the publishing thread, in the order they subscribed.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public abstract class EventBase
    {
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        readonly List<Action<TPayload>> _handlers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            _handlers.Add(action);
        }

        public void Publish(TPayload payload)
        {
            foreach (var handler in _handlers.ToArray())
                handler(payload);
        }
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            if (!_events.TryGetValue(typeof(TEventType), out var found))
                _events[typeof(TEventType)] = found = new TEventType();
            return (TEventType)found;
        }
    }
}
