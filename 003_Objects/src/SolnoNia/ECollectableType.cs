namespace SolnoNia;

public enum ECollectableType
{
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
