using Handlers.GameHandlers.TaskHandlers;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The feedback sounds panels play through their own AudioSource or the audio manager's.
/// </summary>
public abstract partial class TaskPanel
{
    // A press the panel took: the panel's AudioSource plays the clip it holds.
    protected void PlayConfirmSound() => audioSource.Play();

    // The panel's sequence came out right: the task progress clip plays over whatever is playing.
    protected void PlayCorrectSound() => audioSource.PlayOneShot(TaskPanelHandler.ProgressClip);

    // One of the audio manager's clips, found by the effect's name.
    protected void PlaySFXFromAudioManager(SFXIndex sfx, GameObject from = null, float pitch = 1f) =>
        PlaySFXFromAudioManager(AudioManager.Instance.GetSfx(sfx.ToString()), from, pitch);

    // At the pitch given, on a free source of the audio manager, or from the object given (its own AudioSource).
    protected void PlaySFXFromAudioManager(AudioClip clip, GameObject from = null, float pitch = 1f)
    {
        if (clip == null) return;
        if (from == null) { AudioManager.PlaySFX(clip, 1f, pitch); return; }
        var source = from.TryGetComponent(out AudioSource own) ? own : from.AddComponent<AudioSource>();
        source.pitch = pitch;
        source.PlayOneShot(clip);
    }
}
