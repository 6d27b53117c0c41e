/// <summary>How Main.M.SfxGroup plays a sound: once, or looping until stopped.</summary>
public enum SoundSfxType
{
    OneShot,
    Loop
}
