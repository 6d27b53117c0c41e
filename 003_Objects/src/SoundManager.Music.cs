using System.Collections.Generic;

public partial class SoundManager
{
    private readonly List<ETrackType> stoppedTracks = new List<ETrackType>();

    /// <summary>Stops the music tracks playing now (they are kept to play again).</summary>
    public void StopMusic()
    {
        stoppedTracks.Clear();
        foreach (KeyValuePair<object, UnityEngine.AudioSource> source in sources)
            if (source.Key is ETrackType track && source.Value != null && source.Value.isPlaying)
            {
                stoppedTracks.Add(track);
                source.Value.Stop();
            }
    }

    /// <summary>The tracks StopMusic stopped play again.</summary>
    public void ResetMusic()
    {
        foreach (ETrackType track in stoppedTracks)
            PlayTrack(track);
        stoppedTracks.Clear();
    }
}
