/*
 * A saved outfit is an id, a name and a map from unlockable type to unlockable ID. An empty map
 * marks a free slot, and IsEquipped checks the map against
 * PlayerCustomizationPanelHandler.EquippedUnlockables.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Handlers.LobbyHandlers
{
	[Serializable]
	public partial class OutfitPreset
	{
		public string Id;

		public string Name;

		public Dictionary<string, string> Unlockables;

		public OutfitPreset(string id, string name)
		{
			Id = id;
			Name = name;
			Unlockables = new Dictionary<string, string>();
		}

		/// <summary>
		/// The copy gets its own dictionary, so later edits don't reach the source. A null source
		/// map becomes an empty one, and copy itself must not be null.
		/// </summary>
		public OutfitPreset(OutfitPreset copy)
		{
			Id = copy.Id;
			Name = copy.Name;
			Unlockables = new Dictionary<string, string>(copy.Unlockables ?? new Dictionary<string, string>());
		}

		public void SetUnlockable(string unlockableType, string unlockableID)
		{
			Unlockables ??= new Dictionary<string, string>();
			// There is one ID per type, so setting a type again replaces its ID.
			Unlockables[unlockableType] = unlockableID;
		}

		public bool IsSlotAvailable()
		{
			// A preset with nothing saved in it is a free slot.
			return Unlockables == null || Unlockables.Count == 0;
		}

		public void SetEmpty()
		{
			// Id and Name are kept, and the preset then counts as a free slot.
			Unlockables?.Clear();
		}

		public bool IsEquipped()
		{
			// The player wears every item of the preset.
			if (IsSlotAvailable())
				return false;
			// {Hat:A, Shirt:B} against worn Hat:A and Shirt:C gives false. Worn types that aren't
			// in the preset don't matter.
			foreach (KeyValuePair<string, string> slot in Unlockables)
				if (!PlayerCustomizationPanelHandler.EquippedUnlockables.TryGetValue(slot.Key, out string worn) || worn != slot.Value)
					return false;
			return true;
		}
	}
}
