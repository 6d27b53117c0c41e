/*
 * Base inspector settings shared by game-mode setups: one UI prefab and two name-display toggles.
 */
using UnityEngine;

namespace Handlers.GameHandlers;

public class GameModeSetup : RaldeTra
{
	[Separator("Refs")]
	public GameObject UIPrefab;

	[Separator("Tweakables")]
	public bool showPlayerNames;

	public bool showPlayerRolesNames;
}
