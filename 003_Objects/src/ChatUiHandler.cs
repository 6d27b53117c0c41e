using System;
using Photon.Pun;
using UnityEngine;
using Utilities;

/// <summary>A change of the chat's connection: whether it is connected, and how many changes there were.</summary>
public class ChatConnectedEvent
{
    public bool Connected;
    public CachedProperty<int> ChangedObservers = new CachedProperty<int>();
}

/// <summary>The chat UI: tells when the chat connects or disconnects.</summary>
public class ChatUiHandler : MonoBehaviour
{
    public event Action<ChatConnectedEvent> OnConnectedStatusChanged;

    private bool connected;
    private int changes;

    public bool IsConnected => connected;

    private void Update()
    {
        if (PhotonNetwork.IsConnected == connected)
            return;
        connected = PhotonNetwork.IsConnected;
        var connectedEvent = new ChatConnectedEvent { Connected = connected };
        connectedEvent.ChangedObservers.Value = ++changes;
        OnConnectedStatusChanged?.Invoke(connectedEvent);
    }
}

/// <summary>Builds event handlers.</summary>
public static class EventBindings
{
    /// <summary>
    /// A handler that runs the action only when the value it selects from an event differs from
    /// the one of the event before (the first event always runs it).
    /// </summary>
    public static Action<TEvent> Bind<TEvent, TValue>(Func<TEvent, TValue> selector, Action<TEvent> action)
    {
        bool first = true;
        TValue last = default;
        return e =>
        {
            TValue value = selector(e);
            if (!first && Equals(value, last))
                return;
            first = false;
            last = value;
            action(e);
        };
    }
}
