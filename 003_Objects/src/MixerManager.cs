/// <summary>The sound mixer's volumes as the panels scale their sources by: the effects volume (0 to 1).</summary>
public class MixerManager
{
    /// <summary>The player's effects volume, 0 to 1.</summary>
    public float volumeFx => AppData.Instance.SfxVolume;
}
