namespace SolnoNia;

public enum ECollectableType
{
    /// <summary>No type; -1 so COUNT still counts the real types.</summary>
    None = -1,
    Pellet,
    BigPellet,
    FishBone,
    Fish,
    Bread,
    /// <summary>
    /// COUNT must stay last so that its value, 5, equals the number of collectable types.
    /// </summary>
    COUNT
}
