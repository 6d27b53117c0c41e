/// <summary>
/// The achievement as its tile shows it.
/// </summary>
public partial class Achievement
{
    /// <summary>The value to reach (the threshold).</summary>
    public int targetValue => threshold;

    public string GetDisplayName() => Localization.Get(name);

    public string GetDescription() => Localization.Get(description);

    /// <summary>Whether the achievement counts up to a target (more than one step).</summary>
    public bool HasProgress() => threshold > 1;
}
