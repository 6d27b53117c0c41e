using System.Collections;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The cleaning panels: the panel's canvas group, the wipe sound and its playing, the local
/// player's ghost (a ghost's input cleans nothing), the gamepad cursor's object, and waiting for a
/// gamepad that went.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    private CanvasGroup ownCanvasGroup;

    /// <summary>The panel's canvas group (made on first use).</summary>
    protected CanvasGroup canvasGroup => ownCanvasGroup != null ? ownCanvasGroup
        : ownCanvasGroup = TryGetComponent(out CanvasGroup group) ? group : gameObject.AddComponent<CanvasGroup>();

    /// <summary>The clip StartAudio plays; null until one is picked.</summary>
    protected AudioClip GameAudioPlayer { get; set; }

    /// <summary>The local player's ghost; null while they are alive (or there is none).</summary>
    protected Ghost GhostController => PlayableEntity.Instance != null ? PlayableEntity.Instance.GetComponent<Ghost>() : null;

    /// <summary>The object of the panel's gamepad cursor.</summary>
    protected GameObject cursorObject => gamepadCursor != null ? gamepadCursor.gameObject : null;

    /// <summary>Plays GameAudioPlayer once on the panel's source.</summary>
    protected void StartAudio()
    {
        if (GameAudioPlayer != null && audioSource != null)
            audioSource.PlayOneShot(GameAudioPlayer);
    }

    /// <summary>Waits until a gamepad is plugged in again, then the panel takes it up as if it had just connected.</summary>
    protected IEnumerator HandleGamepadDisconnected()
    {
        yield return new WaitUntil(() => Gamepad.current != null);
        if (this is GamepadCursor.IGamepadCursor panel)
            panel.OnGamepadConnected();
    }
}
