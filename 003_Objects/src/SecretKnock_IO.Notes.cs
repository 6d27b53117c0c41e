
/// <summary>
/// The knock notes crossing the tracks: each note that reaches a track is counted, and a note that leaves it
/// unplayed is a mistake.
/// </summary>
public partial class SecretKnock_IO
{
    /// <summary>A note reached a track: one more knock to play.</summary>
    public void RegisterKnockNote() => knocksSpawned++;

    /// <summary>A note left its track without being played.</summary>
    public void MissNote() => Mistake();
}
