namespace InvasionOfMutantDucks_IO;

public enum EEnemyType
{
    Cutter,
    Corvette,
    Frigate,
    Battleship,
    // The wave system's enemies, each with its own prefab slot in the level balancing.
    Regular,
    Fast,
    Big,
    Mini,
    SquareMimic,
    CircleMimic,
    TriangleMimic,
    DiamondMimic,
    TruckMimic,
    SquareSandwich,
    CircleSandwich,
    TriangleSandwich,
    DiamondSandwich,
    DuckMom,
    /// <summary>
    /// COUNT must stay last so that its value, 18, equals the number of enemy types.
    /// </summary>
    COUNT
}
