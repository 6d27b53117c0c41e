/// <summary>The audio mixer's layers a sound plays on.</summary>
public enum MixerLayerTypes
{
    Master,
    Music,
    Ambience,
    GameSfx,
    UISfx
}
