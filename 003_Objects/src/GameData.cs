using UnityEngine;

/// <summary>
/// The game's fixed data shared by the screens.
/// </summary>
public partial class GameData
{
    /// <summary>The two draft teams' colours: even slots take the first, odd slots the second.</summary>
    public static readonly Color[] DRAFT_COLORS = { new Color32(96, 178, 255, 255), new Color32(255, 110, 96, 255) };
}
