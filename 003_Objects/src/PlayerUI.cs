using TMPro;

/// <summary>The player's interface assets, such as the font used for the "zero hero" texts.</summary>
public class PlayerUI : Singleton<PlayerUI>
{
    public TMP_FontAsset zeroHero;
}
