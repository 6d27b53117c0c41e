using System;
using Handlers;

namespace Objects {
	/// <summary>
	/// Concrete subclass, because Unity cannot serialize an open generic type.
	/// </summary>
	[Serializable]
	public class RoleDictionary : Utilities.SerializableDictionary<RoleType, SettingsHandler.MaybeToggleSettingValueHandler.MaybeState>
	{
		public RoleDictionary()
		{
		}
	}
}
