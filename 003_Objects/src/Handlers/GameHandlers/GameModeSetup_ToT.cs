/*
 * Adds an array of blood-moon mummy sprites to the base setup.
 */
using UnityEngine;

namespace Handlers.GameHandlers;

public partial class GameModeSetup_ToT : GameModeSetup
{
	public Sprite[] bloodMoonMummySprites;
}
