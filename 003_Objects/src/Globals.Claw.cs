using System.Collections.Generic;
using Assets.Scripts.Objects;
using Objects;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's shared catalogue of the claw machines and their unlockables, and the gamepad's button check.
/// </summary>
public partial class Globals
{
	public static Globals Instance { get; } = new Globals();

	/// <summary>The claw machines, by machine key.</summary>
	public Dictionary<string, GachaMachine> clawMachines = new Dictionary<string, GachaMachine>();

	/// <summary>Every gacha unlockable, by key (a machine's own unlockable is under the machine's key).</summary>
	public Dictionary<string, UnlockableInfo> allUnlockables = new Dictionary<string, UnlockableInfo>();

	/// <summary>The level banners, by level - 1.</summary>
	public List<Sprite> allLevelBanners = new List<Sprite>();

	/// <summary>The prizes the prize screen shows no equip button for.</summary>
	public List<string> ignoreEquipButtonPrizes = new List<string>();

	/// <summary>Whether the gamepad button mapped to the control was pressed this frame while the button can take it.</summary>
	public bool CheckButtonInput(Button button, XboxControllerMap control)
	{
		if (button == null || !button.isActiveAndEnabled || !button.interactable)
		{
			return false;
		}
		var gamepad = UnityEngine.InputSystem.Gamepad.current;
		if (gamepad == null)
		{
			return false;
		}
		return control switch
		{
			XboxControllerMap.A => gamepad.buttonSouth.wasPressedThisFrame,
			XboxControllerMap.B => gamepad.buttonEast.wasPressedThisFrame,
			XboxControllerMap.X => gamepad.buttonWest.wasPressedThisFrame,
			_ => gamepad.buttonNorth.wasPressedThisFrame
		};
	}
}
