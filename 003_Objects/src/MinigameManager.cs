using System;

/// <summary>The minigame being played: it ends won or lost, and a gamepad override can take the gamepad's input.</summary>
public class MinigameManager : Singleton<MinigameManager>
{
    /// <summary>Raised when a minigame ends, with whether it was won.</summary>
    public event Action<bool> OnMinigameEnded;

    /// <summary>Takes the gamepad's input while set (null: the usual gamepad handling).</summary>
    public Action GamepadOverrideCallback { get; private set; }

    /// <summary>Same as Instance, as the callers write it.</summary>
    public new static MinigameManager instance => Instance;

    /// <summary>Ends the minigame being played.</summary>
    public void EndMinigame(bool won) => OnMinigameEnded?.Invoke(won);

    public void SetGamepadOverrideCallback(Action callback) => GamepadOverrideCallback = callback;
}
