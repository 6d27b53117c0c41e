using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Handlers.LobbyHandlers
{
	/// <summary>
	/// Serializable and referencing Newtonsoft.Json, so presets can be saved as JSON.
	/// </summary>
	[Serializable]
	public partial class OutfitPreset
	{
		public string Id;

		public string Name;

		/// <summary>
		/// Maps an item slot type to an item id; each key holds one item, so setting a slot again
		/// replaces its item.
		/// </summary>
		public Dictionary<string, string> Unlockables;

		public OutfitPreset(string id, string name)
		{
		}

		/// <summary>
		/// Copy constructor, used to edit a copy without changing the preset it came from.
		/// </summary>
		public OutfitPreset(OutfitPreset copy)
		{
		}

		public void SetUnlockable(string unlockableType, string unlockableID)
		{
		}

		public bool IsSlotAvailable()
		{
			return default(bool);
		}

		public void SetEmpty()
		{
		}

		public bool IsEquipped()
		{
			return default(bool);
		}
	}
}
