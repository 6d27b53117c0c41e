/// <summary>
/// The values of EAudioClip that InvasionOfMutantDucks_IO.cs name.
/// </summary>
public enum EAudioClip
{
    end_jingle
}
