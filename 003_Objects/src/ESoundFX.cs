/// <summary>
/// The values of ESoundFX that LoungeDoor.cs name.
/// </summary>
public enum ESoundFX
{
    extra_PowerDownFAST
}
