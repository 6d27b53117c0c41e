using System.Collections.Generic;
using System.Linq;
using Objects;
using UnityEngine;

/// <summary>
/// The game's hub for the claw machine screens: the machines (whether the player got all of a machine's
/// prizes), the player's controller and what they interact with, the gacha in use, the gooses and the
/// player's unlockables.
/// </summary>
public class TheBigDuck
{
	/// <summary>A claw machine as the prize screens check it.</summary>
	public class MachineInfo
	{
		public string id;

		public bool allUnlocked;
	}

	/// <summary>The local player as the prize screens move them: their controls.</summary>
	public class PlayerControls
	{
		public bool controlsEnabled = true;

		public void EnableControls() => this.controlsEnabled = true;
	}

	/// <summary>What the player is interacting with.</summary>
	public class PlayerInteraction
	{
		public GameObject target;
	}

	/// <summary>The player's controller: their controls, interaction and the interaction bubbles.</summary>
	public class Controller
	{
		public PlayerControls player = new PlayerControls();

		public PlayerInteraction playerInteraction = new PlayerInteraction();

		public bool bubblesShown;

		public void ShowAvailableBubbles() => this.bubblesShown = true;

		public void HideAvailableBubbles() => this.bubblesShown = false;

		/// <summary>Whether the unlockable can be shown: it is known, and (when asked) it has a picture or a name to show.</summary>
		public bool CheckValidUnlockables(UnlockableInfo unlockable, bool showable)
		{
			return unlockable != null && (!showable || unlockable.sprite != null || !string.IsNullOrEmpty(unlockable.uniqueName));
		}
	}

	/// <summary>The gacha in use: the machine selected.</summary>
	public class Gacha
	{
		public string gachaId => DataHelper.UserData.userData.selectedGachaMachine;
	}

	/// <summary>The player's game data the prize screens read: their unlockables, by key.</summary>
	public class SharedGameData
	{
		public List<string> UnlockablesList => DataHelper.UserData.userData.unlockableData;
	}

	public static TheBigDuck instance { get; } = new TheBigDuck();

	public Controller controller = new Controller();

	public Gacha gacha = new Gacha();

	public SharedGameData shared_gameData = new SharedGameData();

	/// <summary>The machine with the id; null when there is none. allUnlocked tells whether the player has every prize it gives.</summary>
	public MachineInfo GetClawMachineByid(string id, string theme)
	{
		if (id == null || !Globals.Instance.clawMachines.TryGetValue(id, out Assets.Scripts.Objects.GachaMachine machine))
		{
			return null;
		}
		List<string> owned = this.shared_gameData.UnlockablesList;
		return new MachineInfo
		{
			id = id,
			allUnlocked = machine.possiblePrizes.All(p => p.unlockableId == null || owned.Contains(p.unlockableId))
		};
	}

	/// <summary>The goose with the unique id; null when there is none.</summary>
	public UnlockableInfo FindGoose(string uniqueId)
	{
		return Globals.Instance.allUnlockables.Values.FirstOrDefault(u => u != null && u.type == BaseUnlockablePrefabHandler.UnlockableType.Goose && u.uniqueName == uniqueId);
	}
}
