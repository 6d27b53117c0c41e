using System;

/// <summary>
/// Sends the game's internal messages: PlayAnimation tells the listeners to play the message animation.
/// </summary>
public class InternalGameMessageSender
{
    public static InternalGameMessageSender Instance { get; } = new InternalGameMessageSender();

    public event Action AnimationRequested;

    public void PlayAnimation() => AnimationRequested?.Invoke();
}
