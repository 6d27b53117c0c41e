/*
 * Provides a static list of fixed words. Readonly stops the field from being reassigned, but the
 * list contents can still be changed.
 */
using System.Collections.Generic;

namespace Handlers.MenuScene
{
	public static class RandomNames
	{
		public static readonly List<string> randomWordsList = new List<string>
		{
			"Agree",
			"Bow",
			"Candy",
			"Daffodil",
			"Egg",
			"Friend",
			"Game",
			"Hana",
			"Interdasting",
			"Joker",
			"Krazy",
			"Music",
			"Neverland",
			"Amusement",
			"Party",
			"Question",
			"Rainbow",
			"Say yes",
			"Toast",
			"Unite",
			"View",
			"World",
		};
	}
}
