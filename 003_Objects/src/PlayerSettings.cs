using System.Collections.Generic;

/// <summary>
/// The local player's collectables settings and purchased cosmetics (keyed by uniqueName).
/// </summary>
public static partial class PlayerSettings
{
    public static readonly System.Reactive.Subjects.BehaviorSubject<bool> UnlockablePriceGemmaBordersState = new System.Reactive.Subjects.BehaviorSubject<bool>(false);
    public static bool IsSkullbrainActive;
    public static Dictionary<string, bool> UserPurchasedCosmetics = new Dictionary<string, bool>();
}
