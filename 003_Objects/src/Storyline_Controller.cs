using UnityEngine;

/// <summary>
/// The story's overlay: the screen objects it shows over the game (hidden while a panel plays),
/// and the story's sound effects.
/// </summary>
public class Storyline_Controller : Singleton<Storyline_Controller>
{
    [SerializeField] private GameObject[] screenObjects = new GameObject[0];
    [SerializeField] private AudioSource sfxSource;

    public static void DeactivateScreenObjects() => Instance.SetScreenObjects(false);

    public static void ActivateScreenObjects() => Instance.SetScreenObjects(true);

    /// <summary>Plays a sound effect at a position (volume below 0 plays at full volume).</summary>
    public void PlaySfx(AudioClip clip, float volume, Vector2 position)
    {
        if (clip == null) return;
        AudioSource source = sfxSource != null ? sfxSource : sfxSource = gameObject.AddComponent<AudioSource>();
        source.transform.position = position;
        source.PlayOneShot(clip, volume < 0f ? 1f : volume);
    }

    private void SetScreenObjects(bool active)
    {
        foreach (GameObject screenObject in screenObjects)
            if (screenObject != null) screenObject.SetActive(active);
    }
}
