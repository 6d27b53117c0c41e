using System;
using System.Collections.Generic;

/// <summary>The tooltip reached by gamepad navigation, and the actions run when it closes.</summary>
public partial class TooltipHandler
{
    /// <summary>An action run when the tooltip closes, with the flags it was given.</summary>
    private class Callback
    {
        public Action action;
        public bool[] flags;
        public bool once;
    }

    private readonly List<Callback> callbacks = new List<Callback>();

    /// <summary>The navigation helpers that open this tooltip.</summary>
    public readonly List<GamepadNavigationHelper> gamepadNavHelpers = new List<GamepadNavigationHelper>();

    public void AddGamepadNavDelegates(GamepadNavigationHelper helper)
    {
        if (helper != null && !gamepadNavHelpers.Contains(helper))
            gamepadNavHelpers.Add(helper);
    }

    public void AddCallback(Action action, bool[] flags, bool once) =>
        callbacks.Add(new Callback { action = action, flags = flags, once = once });

    /// <summary>The tooltip closed: its actions run, and those meant to run once are dropped.</summary>
    public void OnClosed()
    {
        foreach (var callback in callbacks.ToArray())
        {
            callback.action?.Invoke();
            if (callback.once)
                callbacks.Remove(callback);
        }
    }
}
