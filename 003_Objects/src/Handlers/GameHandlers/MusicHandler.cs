namespace Handlers.GameHandlers
{
    /// <summary>
    /// Turns the background music (the audio manager's music source) off and back on.
    /// </summary>
    public class MusicHandler : Singleton<MusicHandler>
    {
        /// <summary>Whether the music is turned off.</summary>
        public bool IsOff { get; private set; }

        /// <summary>Pauses the music (keeping its place) or stops it.</summary>
        public void TurnOff(bool pause)
        {
            IsOff = true;
            var source = AudioManager.Instance.musicSource;
            if (source == null) return;
            if (pause) source.Pause();
            else source.Stop();
        }

        /// <summary>Resumes the music where it was paused, or plays it from the start.</summary>
        public void TurnOn(bool resume)
        {
            IsOff = false;
            var source = AudioManager.Instance.musicSource;
            if (source == null) return;
            if (resume) source.UnPause();
            else source.Play();
        }
    }
}
