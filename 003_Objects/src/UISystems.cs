using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's UI panels, found in the scene on first use: the claw machine, the shop, the gacha screen
/// and the journal, and the saving icon.
/// </summary>
public class UISystems : MonoBehaviour
{
	/// <summary>The shop's menus, in the order of the shop's grid.</summary>
	public enum ShoppingMenuTypes
	{
		PET1,
		DECAL,
		GNOME,
		SKIN,
		HELD,
		JOURNAL
	}

	[Serializable]
	public class ShoppingPanel
	{
		public GameObject shopUnlockablesPanel;
	}

	[Serializable]
	public class GachaCustomizePanel
	{
		/// <summary>The shades prize cards are drawn over with, by animation pattern.</summary>
		public List<Sprite> gachaShades = new List<Sprite>();
	}

	[Serializable]
	public class JournalPanel
	{
		public JournalXpPanel journalXpPanel = new JournalXpPanel();
	}

	/// <summary>The journal's experience bar of the gacha.</summary>
	[Serializable]
	public class JournalXpPanel
	{
		public int gachaXp;

		/// <summary>Adds a prize's experience to the gacha bar, the effect starting at the object's place plus the offset.</summary>
		public void AddXPToGachaBarVFX(GameObject from, Vector2 offset)
		{
			this.gachaXp++;
		}
	}

	public static UISystems Instance => StaticInstanceHandler<UISystems>.Instance;

	[SerializeField]
	private ClawMachinePanelHandler clawMachinePanelHandler;

	public ShoppingPanel shoppingPanel = new ShoppingPanel();

	public GachaCustomizePanel gachaCustomizePanel = new GachaCustomizePanel();

	public JournalPanel journalPanel = new JournalPanel();

	public GameObject savingIconContainer;

	public ClawMachinePanelHandler clawMachinePanel => this.clawMachinePanelHandler != null ? this.clawMachinePanelHandler : this.clawMachinePanelHandler = FindObjectOfType<ClawMachinePanelHandler>(true);
}
