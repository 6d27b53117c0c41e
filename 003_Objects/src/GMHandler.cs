using System;
using UnityEngine;

/// <summary>
/// The game master's handler: the party's sound clips.
/// </summary>
public partial class GMHandler : Singleton<GMHandler>
{
    /// <summary>
    /// The party's clips.
    /// </summary>
    [Serializable]
    public class PartyClips
    {
        public AudioClip reaction;
    }

    public PartyClips PartyAudioClipping = new PartyClips();
}
