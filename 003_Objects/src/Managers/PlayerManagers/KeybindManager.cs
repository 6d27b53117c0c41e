/*
 * Holds one shared map from each Keybind to its KeyCode, along with default pairs set in the
 * inspector.
 */
using System.Collections.Generic;
using Objects;
using UnityEngine;

namespace Managers.PlayerManagers
{
	public class KeybindManager : Singleton<KeybindManager>
	{
		private Dictionary<Keybind, KeyCode> Mapping;

		[SerializeField]
		private KeyBindCodeMapping[] DefaultMapping;
	}
}
