/*
 * Role-keyed serializable dictionary of MaybeState values that adds no members of its own here.
 */
using System;
using Handlers;
using SettingsHandler = Handlers.SettingsHandler;

namespace Objects {
	[Serializable]
	public partial class RoleDictionary : Utilities.SerializableDictionary<RoleType, SettingsHandler.MaybeToggleSettingValueHandler.MaybeState>
	{
		public RoleDictionary()
		{
		}
	}
}
