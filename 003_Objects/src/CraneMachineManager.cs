using System;
using System.Collections.Generic;
using ClawMachine;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The crane (claw) machines of the scene: their information and unlock state, the one being
/// played, its panels, and the gamepad navigation of their canvases.
/// </summary>
public class CraneMachineManager : MonoBehaviour
{
	/// <summary>What a machine shows on its front panel, and its kind (its name: e.g. "GOOD", "EBT").</summary>
	[Serializable]
	public class MachineInformation
	{
		public string name;
		public FrontPanelData frontPanel = new FrontPanelData();
		public Sprite currencySprite;
	}

	[Serializable]
	public class UnlockData
	{
		public bool unlocked;
	}

	/// <summary>A machine in the scene: its panel, its play screen, and whether it can be played.</summary>
	[Serializable]
	public class CraneMachine
	{
		public string machineName;
		public GameObject panel;
		public ClawMachine_IO playPanel;
		public bool playButtonEnabled = true;
		public Selectable initialSelection;

		/// <summary>The gamepad's selection goes to the machine's first control.</summary>
		public void SetInitialSelection()
		{
			if (initialSelection != null && EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(initialSelection.gameObject);
		}
	}

	[Serializable]
	public class MachineEntry
	{
		public string machineName;
		public MachineInformation information = new MachineInformation();
		public UnlockData unlockData = new UnlockData();
	}

	public static CraneMachineManager Instance { get; private set; }

	[SerializeField]
	private List<MachineEntry> machineEntries = new List<MachineEntry>();

	[SerializeField]
	private List<CraneMachine> machines = new List<CraneMachine>();

	public readonly CanvasNavigation canvasNav = new CanvasNavigation();

	public GachaPrizePanel prizePanel;

	/// <summary>The text of the token frame that shows the machine's currency.</summary>
	public TMP_Text tokenFrameText;

	public bool isGamepadNavigating;

	public string currentMachineName;

	/// <summary>Raised with the machine's name each time it is played.</summary>
	public event Action<string> OnMachinePlayed;

	public CraneMachine currentMachine => machines.Find(m => m.machineName == currentMachineName);

	public bool playButtonEnabled => currentMachine != null && currentMachine.playButtonEnabled;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	private MachineEntry GetEntry(string machineName)
	{
		MachineEntry entry = machineEntries.Find(e => e.machineName == machineName);
		if (entry == null)
		{
			entry = new MachineEntry { machineName = machineName };
			entry.information.frontPanel.id = machineName;
			machineEntries.Add(entry);
		}
		return entry;
	}

	public MachineInformation GetMachineInformation(string machineName) => GetEntry(machineName).information;

	public UnlockData GetUnlockData(string machineName) => GetEntry(machineName).unlockData;

	/// <summary>The machine becomes the current one and is played.</summary>
	public void PlayMachine(string machineName)
	{
		currentMachineName = machineName;
		OnMachinePlayed?.Invoke(machineName);
	}

	/// <summary>The current machine is unlocked; its play screen is told with its front panel.</summary>
	public void UnlockCurrentMachine()
	{
		CraneMachine machine = currentMachine;
		if (machine == null)
			return;
		MachineEntry entry = GetEntry(machine.machineName);
		entry.unlockData.unlocked = true;
		entry.information.frontPanel.isUnlocked = true;
		if (machine.playPanel != null)
			machine.playPanel.UnlockMachineDone(entry.information.frontPanel);
	}

	/// <summary>Every machine's play screen shows its front panel again (each machine's panel shown first when asked).</summary>
	public void GetAllMachineInformation(bool spawnCanvas)
	{
		foreach (CraneMachine machine in machines)
		{
			if (spawnCanvas && machine.panel != null)
				machine.panel.SetActive(true);
			if (machine.playPanel == null)
				continue;
			MachineInformation information = GetMachineInformation(machine.machineName);
			machine.playPanel.SetFrontPanel(information.frontPanel, information.currencySprite);
		}
	}
}
