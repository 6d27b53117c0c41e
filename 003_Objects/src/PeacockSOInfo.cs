using System;

/// <summary>
/// A flight pass as the store's data describes it: its icon, when it starts (epoch seconds) and the
/// level unlocked so far.
/// </summary>
[Serializable]
public class PeacockSOInfo
{
    public string icon;
    public long startDate;
    public int unlockedLevel;

    /// <summary>True once the pass has started.</summary>
    public bool IsActivated() => EstimatedServerTime.UTCNow() >= startDate;
}
