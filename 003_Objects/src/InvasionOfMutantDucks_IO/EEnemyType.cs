namespace InvasionOfMutantDucks_IO;

public enum EEnemyType
{
    Cutter,
    Corvette,
    Frigate,
    Battleship,
    /// <summary>
    /// COUNT must stay last so that its value, 4, equals the number of enemy types.
    /// </summary>
    COUNT
}
