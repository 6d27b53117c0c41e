using Managers.GameManagers;
using Photon.Pun;

/// <summary>The room's machines: the host, the crane panel's state, and a machine's view opening and closing.</summary>
public partial class PeckAndClawHandler
{
	/// <summary>The list of the machines: the claw machines' data.</summary>
	private PeckAndClaw m_MachineListManager => peckAndClaw;

	/// <summary>Whether this machine hosts the room (the master client, or alone).</summary>
	private bool IsHost() => !PhotonNetwork.InRoom || PhotonNetwork.IsMasterClient;

	/// <summary>The crane panel shows how the machine is played now, and the prize won.</summary>
	private void UpdateCranePanel(PtoA.PlayState state, string prizeName)
	{
		prizePanel.playState = state;
		prizePanel.SetPrizeStatus(prizeName, prizePanel.GetprizeStatus(prizeName));
	}

	/// <summary>
	/// The machine's view opens (the panel shows that machine's prizes) or closes (the player
	/// steers again).
	/// </summary>
	private void PeckAndClawMachineChange(string machineName, bool open)
	{
		if (open)
			prizePanel.SetMachine(machineName);
		clawMachineIO.gameObject.SetActive(open);
		if (!open && GameManager.Instance.CameraHandler != null)
			GameManager.Instance.CameraHandler.SwitchControls(CameraHandler.ControlMode.Player);
	}
}
