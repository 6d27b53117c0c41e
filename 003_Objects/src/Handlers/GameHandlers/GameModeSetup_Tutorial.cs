/*
 * Holds tutorial start points for the goose and the duck, each a location name paired with a 2D
 * position.
 */
using UnityEngine;

namespace Handlers.GameHandlers;

public partial class GameModeSetup_Tutorial : GameModeSetup
{
	public string gooseStartingLocation;

	public Vector2 gooseStartingPos;

	public string duckStartingLocation;

	public Vector2 duckStartingPos;
}
