using Assets.Scripts.Objects;
using UnityEngine;

/// <summary>
/// The claw machines as the mall's room drives them: the collections panel, the chute and the
/// ticket switches, the machine played and the prize won last.
/// </summary>
public partial class PeckAndClaw
{
	/// <summary>Set while the collection is being edited (the panel stays as it is).</summary>
	public bool editing;

	/// <summary>The collections panel.</summary>
	public GameObject collectionsPanel;

	public PeckAndClawChute peckAndClawChute;
	public GachaTicketSwitchout gachaTicketSwitchout;
	public TicketingSwitcher ticketingSwitcher;
	public GameObject _gachaMachineBlocker;
	public GameObject demoTicket;

	/// <summary>The objects of the machines the player can use from the room.</summary>
	public GameObject[] interactables = new GameObject[0];

	/// <summary>The machine played now, and its slot's data for the clients.</summary>
	public GachaMachine m_CurrentSlot = new GachaMachine();
	public GachaSlotData slotDataForClient = new GachaSlotData();

	/// <summary>The prize won last.</summary>
	public GachaPrize cachedPrize = new GachaPrize();

	/// <summary>Whether a machine is spinning for a play.</summary>
	public bool IsSpinning { get; private set; }

	public bool IsOpen { get; private set; }

	public void OpenPanel() => SetPanel(true);

	public void ClosePanel() => SetPanel(false);

	public void ShowInteractables(bool show)
	{
		foreach (GameObject interactable in interactables)
			if (interactable != null)
				interactable.SetActive(show);
	}

	/// <summary>A play starts on the machine of that name: it becomes the current slot and spins.</summary>
	public void BeginSpin(string machineName)
	{
		if (machines != null && machines.TryGetValue(machineName, out GachaMachine machine))
		{
			m_CurrentSlot = machine;
			slotDataForClient.boardID = machineName;
		}
		IsSpinning = true;
	}

	private void SetPanel(bool open)
	{
		IsOpen = open;
		if (collectionsPanel != null)
			collectionsPanel.SetActive(open);
	}
}
