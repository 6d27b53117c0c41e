/*
 * A Goose role whose only extra behaviour is its response to a sabotage: it looks up the sabotage
 * spot by id and makes it spawn a can target.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Utilities;

namespace Objects.PlayerRoles.Classic
{
	[Preserve]
	[RegisterRole(RoleType.Technician)]
	public class Technician : Goose
	{
		public override string Name { get { return Locale.Get(RoleNameLabel, SUBCATEGORY); } }
		public override string SpotlightText { get { return Locale.Get(RoleSpotlightTextLabel, SUBCATEGORY); } }
		public override int Difficulty { get { return FACTION_1_DIFFICULTY; } }

		public override void OnSabotage(string sabotageId, Vector3 sabotagePosition)
		{
			((Sabotage_Spots) MapHandler.GetSabotageSpot(sabotageId)).SpawnCanTarget();
		}
	}
}
