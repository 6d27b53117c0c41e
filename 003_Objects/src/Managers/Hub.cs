using System;

/// <summary>
/// One place to reach the game's event hooks from objects that live outside the game manager
/// (pickup spawners and other map objects).
/// </summary>
public static class Hub
{
    public static readonly HubEventManager EventManager = new HubEventManager();
}

/// <summary>
/// The hooks of the whole game. The game manager raises OnGameBegan and OnGameEnded when a game
/// starts and ends; OnMapEvent carries map events with their data (for example the pickups of a
/// game being rejoined).
/// </summary>
public class HubEventManager
{
    public readonly HubHook OnGameBegan = new HubHook();

    public readonly HubHook OnGameEnded = new HubHook();

    public readonly HubHook<object[]> OnMapEvent = new HubHook<object[]>();
}

/// <summary>
/// A hook without data. A handler added twice runs twice, as with a C# event; an exception in
/// one handler is logged and does not stop the others.
/// </summary>
public class HubHook
{
    private Action handlers;

    public void Handle(Action handler) => handlers += handler;

    public void Unhandle(Action handler) => handlers -= handler;

    public void Raise()
    {
        if (handlers == null)
            return;
        foreach (Action handler in handlers.GetInvocationList())
        {
            try
            {
                handler();
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
            }
        }
    }
}

/// <summary>A hook that passes data to its handlers; see <see cref="HubHook"/>.</summary>
public class HubHook<T>
{
    private Action<T> handlers;

    public void Handle(Action<T> handler) => handlers += handler;

    public void Unhandle(Action<T> handler) => handlers -= handler;

    public void Raise(T data)
    {
        if (handlers == null)
            return;
        foreach (Action<T> handler in handlers.GetInvocationList())
        {
            try
            {
                handler(data);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
            }
        }
    }
}
