using System.Collections.Generic;
using Assets.Scripts.Objects;

/// <summary>
/// The game's notices waiting for the player, such as a claw machine's next free pulls.
/// </summary>
public static partial class NotificationManager
{
	/// <summary>The machines with a notice waiting, by machine id.</summary>
	private static readonly HashSet<string> clawMachineNotifications = new HashSet<string>();

	/// <summary>Whether a notice waits for the machine (its pulls coming back).</summary>
	public static bool GetNotificationByClawMachine(GachaMachine machine) => machine != null && clawMachineNotifications.Contains(machine.machineId);
}
