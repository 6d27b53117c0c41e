using Objects;
using UnityEngine;

public partial class ClawMachinePrizeUI
{
    /// <summary>
    /// What the prize is shown for: to unlock it, or as a preview.
    /// </summary>
    public enum Mode
    {
        UNLOCK,
        PREVIEW
    }

    /// <summary>What the prize is shown for now.</summary>
    public Mode mode;

    public UnlockableInfo GetInfo() => unlockableInfo;

    /// <summary>Where the prize's item is shown.</summary>
    public Transform GetVisualContainer() => unlockableImage.transform;

    /// <summary>Shows the item, for the purpose given.</summary>
    public void SetDetails(UnlockableInfo info, Mode shownFor)
    {
        unlockableInfo = info;
        mode = shownFor;
        name = $"{info.itemTier + 1}.{info.id}";
    }
}
