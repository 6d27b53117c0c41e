namespace Handlers.CommonHandlers
{
    public partial class AudioHandler
    {
        public static AudioHandler Get() => Instance;

        /// <summary>Plays the sound effect (the clip of its name).</summary>
        public void PlaySfx(ESoundFX sfx) => AudioManager.Instance.PlaySound(sfx.ToString());
    }
}
