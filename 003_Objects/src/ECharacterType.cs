/// <summary>
/// The values of ECharacterType that CarnivalManager.cs name.
/// </summary>
public enum ECharacterType
{
    PLAYER
}
