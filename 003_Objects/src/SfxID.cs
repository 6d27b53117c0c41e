/// <summary>The station's named sounds (Main.M.SfxGroup): each plays the audio manager's clip of the same name.</summary>
public enum SfxID
{
    SND_TaskStartTvStatic,
    SND_Bathroom
}
