using System.Collections.Generic;
using UnityEngine;

/// <summary>The shop's entities: the claw machines' configurations, by machine.</summary>
public class ShopEntityHolder : MonoBehaviour
{
	public static ShopEntityHolder Instance => StaticInstanceHandler<ShopEntityHolder>.Instance;

	public List<ClawMachineObject> clawMachineConfigs = new List<ClawMachineObject>();

	/// <summary>The configuration of the machine the panel has selected; null when there is none.</summary>
	public ClawMachineObject GetClawMachineConfig(ClawMachinePanelHandler panel) =>
		panel == null ? null : clawMachineConfigs.Find(c => c.machineKey == panel.SelectedMachine);
}
