/// <summary>
/// The values of ESlotMachineState that CarnivalEvents.cs name.
/// </summary>
public enum ESlotMachineState
{
    PreSpin
}
