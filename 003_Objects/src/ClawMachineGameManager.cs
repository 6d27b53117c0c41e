/// <summary>
/// The claw machine in play: its name.
/// </summary>
public static class ClawMachineGameManager
{
    public static string machineName = string.Empty;

    public static string GetMachineName() => machineName;
}
