using System;
using Handlers.GameHandlers.PlayerHandlers;

/// <summary>
/// The local player's voice mode: super speak (heard by everyone) or super listen (hears everyone);
/// the two share the one flag.
/// </summary>
public class PhotonVoiceHandler : Singleton<PhotonVoiceHandler>
{
    /// <summary>Whether the local player speaks to everyone.</summary>
    public bool isSuperSpeak;

    /// <summary>Raised with the new super speak state.</summary>
    public event Action<bool> OnSuperSpeakChanged;

    /// <summary>Same as Instance, as the callers write it.</summary>
    public new static PhotonVoiceHandler instance => Instance;

    /// <summary>Switches super speak for the local player.</summary>
    public void SetSuperSpeakChange(bool superSpeak)
    {
        isSuperSpeak = superSpeak;
        if (PlayerController.LocalPlayerController != null)
            PlayerController.LocalPlayerController.isSuperSpeaker = superSpeak;

        OnSuperSpeakChanged?.Invoke(superSpeak);
    }
}
