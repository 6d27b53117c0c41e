using System;
using System.Collections.Generic;

/// <summary>
/// The rewards as a list of deposits (foreach runs over them; the class stays a plain JSON object).
/// </summary>
public partial class AchievementRewards
{
    public int Count => deposits?.Length ?? 0;

    public IEnumerator<AchievementDeposit> GetEnumerator() =>
        ((IEnumerable<AchievementDeposit>)(deposits ?? Array.Empty<AchievementDeposit>())).GetEnumerator();
}

public partial class AchievementDeposit
{
    /// <summary>The currency given (currencyType).</summary>
    public string currency => currencyType;

    /// <summary>The amount given (value).</summary>
    public int amount => value;
}
