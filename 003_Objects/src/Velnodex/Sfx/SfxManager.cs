namespace Velnodex.Sfx
{
    /// <summary>Plays the game's named sounds as effects.</summary>
    public class SfxManager
    {
        /// <summary>The one instance.</summary>
        public static SfxManager Instance { get; } = new SfxManager();

        /// <summary>Plays the sound (the clip of its name) once as an effect.</summary>
        public void PlaySound(Sound sound)
        {
            if (AudioManager.Instance != null)
                AudioManager.Instance.PlayOneShotFromList(sound, UnityEngine.Vector3.zero, false);
        }
    }
}
