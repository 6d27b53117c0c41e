using System.Collections;

/// <summary>A glitch of a given length, to be run as a coroutine.</summary>
public partial class GlitchEffect
{
    /// <summary>Plays the glitch for the number of frames, then stops it.</summary>
    public IEnumerator DoGlitchEffect(int frames)
    {
        Play();
        for (int i = 0; i < frames; i++)
            yield return null;
        Stop();
    }
}
