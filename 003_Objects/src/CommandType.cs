/// <summary>
/// The values of CommandType that GlobalPanelsHandler.cs name.
/// </summary>
public enum CommandType
{
    EquipCosmetic
}
