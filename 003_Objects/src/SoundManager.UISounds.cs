using UnityEngine;

/// <summary>The menus' navigation sounds: a move between items, and going back.</summary>
public enum UISound
{
    UI1,
    UI2
}

public partial class SoundManager
{
    /// <summary>
    /// Plays the menu sound at the place: the UI bank's hover sound for a move (UI1), its click for
    /// going back (UI2). Nothing plays when the bank has none.
    /// </summary>
    public void PlayUISound(UISound sound, Transform at)
    {
        ESoundUI kind = sound == UISound.UI1 ? ESoundUI.Hover : ESoundUI.Click;
        if (uiBank == null || uiBank.sfxBank == null || !uiBank.sfxBank.TryGetValue(kind, out GenericSoundBank.Sound entry)) return;
        if (entry == null || entry.isNone || entry.clips == null || entry.clips.Length == 0) return;

        AudioClip clip = entry.clips[Random.Range(0, entry.clips.Length)];
        Vector3 position = at != null ? at.position : Vector3.zero;
        AudioSource.PlayClipAtPoint(clip, position, entry.volume > 0f ? entry.volume : 1f);
    }
}
