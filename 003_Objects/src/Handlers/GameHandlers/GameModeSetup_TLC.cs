/*
 * Adds one prefab, the camo duck visibility range, to the base setup.
 */
using UnityEngine;

namespace Handlers.GameHandlers;

public partial class GameModeSetup_TLC : GameModeSetup
{
	public GameObject CamoDuckVisibilityRangePrefab;
}
