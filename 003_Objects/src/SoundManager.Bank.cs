/// <summary>The sound manager's voice message recorder.</summary>
public partial class SoundManager
{
    /// <summary>The recorder on the sound manager's object, or none without a sound manager.</summary>
    public static VoiceMessageRecorder bank => HasInstance ? Instance.GetComponent<VoiceMessageRecorder>() : null;
}
