using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// What the player's task panels share: the read-only lock a drag takes, the mouse as the panels use
/// it (with the cursor they show and the clicks a panel has consumed), the task sounds played from
/// their banks in Resources, and the task count of the players who are not impostors.
/// </summary>
public static class PlayerTask
{
    /// <summary>Volume of the snap and rattle sounds of the panels.</summary>
    public static float snapSfxVolume = 0.5f;

    /// <summary>Set while a panel holds the task (a drag under way): other input on the task waits.</summary>
    public static bool ReadOnlyTask { get; set; }

    /// <summary>The last frame whose mouse input is consumed.</summary>
    private static int consumedUntilFrame = -1;

    /// <summary>The tasks of every player who is not an impostor, counted together.</summary>
    public static int ComputeTotalTaskCountForNonImpostors() =>
        PlayableEntity.PlayableEntities.Values
            .Where(p => p != null && !p.IsImpostor && p.taskComponent != null)
            .Sum(p => p.taskComponent.tasks.Count);

    /// <summary>Whether the left mouse button is held (false while the panel's clicks are consumed).</summary>
    public static bool IsMouseInUse() => Time.frameCount > consumedUntilFrame && Input.GetMouseButton(0);

    /// <summary>Shows the cursor over the panel and answers whether the left mouse button is held.</summary>
    public static bool IsMouseInUse(Texture2D cursor) => IsMouseInUse(cursor, out _);

    /// <summary>Shows the cursor over the panel; answers whether the left mouse button is held, with the mouse's position.</summary>
    public static bool IsMouseInUse(Texture2D cursor, out Vector3 mousePosition)
    {
        Cursor.SetCursor(cursor, Vector2.zero, CursorMode.Auto);
        mousePosition = Input.mousePosition;
        return IsMouseInUse();
    }

    /// <summary>The mouse's input counts for nothing during the next frames.</summary>
    public static void ConsumeMouseInput(int frames) => consumedUntilFrame = Time.frameCount + frames;

    /// <summary>
    /// Plays the sound of the bank (the clip at Resources path bank/sound) on its own source; hands
    /// back that source (null when the bank holds no such sound).
    /// </summary>
    public static AudioSource PlayTaskSound(string bank, string sound, float volume = 1f, bool loop = false)
    {
        AudioClip clip = Resources.Load<AudioClip>(bank + "/" + sound);
        if (clip == null)
            return null;
        AudioSource source = AudioManager.GetAudioSource(bank + "/" + sound);
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        source.Play();
        return source;
    }

    /// <summary>The server's copy of a task sound: played where this machine is the server (the master client, or no room).</summary>
    public static AudioSource PlayTaskSoundFromServer(string bank, string sound, float volume = 1f) =>
        !PhotonNetwork.InRoom || PhotonNetwork.IsMasterClient ? PlayTaskSound(bank, sound, volume) : null;
}
