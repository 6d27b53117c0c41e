/*
 * Toggles this object's active state, and showing it also calls UpdateRoles, which hiding does
 * not.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.SettingsHandler;

public partial class HelpValueGamemodeHandler : MonoBehaviour
{
	public List<EGameMode> gamemodes;

	public void Show()
	{
		gameObject.SetActive(true);
		UpdateRoles();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
