using System;
using System.Collections.Generic;

/// <summary>
/// The game's event bus: senders post event objects, listeners registered for an event's type hear them.
/// </summary>
public class EventCenter
{
    private static EventCenter instance;
    private readonly Dictionary<Type, List<Action<object>>> listeners = new();

    public static EventCenter getInstance() => instance ??= new EventCenter();

    /// <summary>Registers the listener for events of type T.</summary>
    public void addListener<T>(Action<T> listener)
    {
        if (!listeners.TryGetValue(typeof(T), out List<Action<object>> list))
            listeners[typeof(T)] = list = new List<Action<object>>();

        list.Add(e => listener((T)e));
    }

    /// <summary>Hands the event to every listener of its type.</summary>
    public void send(object evt)
    {
        if (evt != null && listeners.TryGetValue(evt.GetType(), out List<Action<object>> list))
        {
            foreach (Action<object> listener in list.ToArray())
                listener(evt);
        }
    }
}
