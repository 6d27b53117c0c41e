/// <summary>
/// The values of EPlayableEntityState that VotePrefabHandler.cs name.
/// </summary>
public enum EPlayableEntityState
{
    Dead,
    Missing,
    /// <summary>A living player.</summary>
    Alive
}
