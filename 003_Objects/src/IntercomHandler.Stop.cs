public partial class IntercomHandler
{
    /// <summary>The intercom stops sounding.</summary>
    public void StopPlaying()
    {
        if (audioSource != null)
            audioSource.Stop();
    }
}
