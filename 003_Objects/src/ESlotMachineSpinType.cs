/// <summary>
/// The kinds of spin the carnival's slot machine starts in (CarnivalEvents.cs names none by name).
/// </summary>
public enum ESlotMachineSpinType : byte
{
}
