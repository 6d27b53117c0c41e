using UnityEngine;

/// <summary>A shop tab; a claw machine tab shows the configuration of the machine selected.</summary>
public class ShopTabHandler : MonoBehaviour
{
	[SerializeField]
	private bool isClawMachineTab;

	/// <summary>For a claw machine tab, the selected machine's configuration; null otherwise.</summary>
	public ClawMachineObject CheckTabHandlerTypeWithinClawMachine(ClawMachinePanelHandler panel) =>
		isClawMachineTab ? ShopEntityHolder.Instance.GetClawMachineConfig(panel) : null;
}
