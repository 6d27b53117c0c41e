/*
 * A Goose role that adds only a localized name, spotlight text and the faction-1 difficulty; all
 * of its behaviour comes from the Goose base class.
 */
using UnityEngine;
using UnityEngine.Scripting;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using Utilities;

namespace Objects.PlayerRoles.Classic
{
	[Preserve]
	[RegisterRole(RoleType.Tracker)]
	public class Tracker : Goose
	{
		public override string Name { get { return Locale.Get(RoleNameLabel, SUBCATEGORY); } }
		public override string SpotlightText { get { return Locale.Get(RoleSpotlightTextLabel, SUBCATEGORY); } }
		public override int Difficulty { get { return FACTION_1_DIFFICULTY; } }
	}
}
