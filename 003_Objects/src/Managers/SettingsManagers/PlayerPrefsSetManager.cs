/*
 * Keeps a list of PlayerPrefSet entries on a scene component, starting empty.
 */
using System.Collections.Generic;
using Objects;
using UnityEngine;

namespace Managers.SettingsManagers
{
	public class PlayerPrefsSetManager : MonoBehaviour
	{
		private List<PlayerPrefSet> playerPrefsToSet = new List<PlayerPrefSet>();
	}
}
