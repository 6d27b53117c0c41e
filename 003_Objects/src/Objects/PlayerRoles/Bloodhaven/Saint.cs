/*
 * Defines a role with no ability: its spotlight text is empty, its difficulty is 0 and its
 * corruption hooks do nothing. The Inquisitor's CanQueryTarget refuses any target whose role is
 * Saint.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Bloodhaven
{
	[Preserve]
	[RegisterRole(RoleType.BHCSaint)]
	public class Saint : Goose, ICorruptionRole
	{
		public override string Name
		{
			get
			{
				return "Saint";
			}
		}

		public override string SpotlightText
		{
			get
			{
				return string.Empty;
			}
		}

		public override int Difficulty
		{
			get
			{
				return 0;
			}
		}

		public void OnArtifactCollected(int corruptionIncrease)
		{
		}

		public void OnBecomeCorrupted()
		{
		}

		public void OnCorruptSomeone(PlayableEntity otherPlayer)
		{
		}
	}
}
