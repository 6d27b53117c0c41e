using Managers.PlayerManagers;
using UnityEngine.Scripting;
using Handlers.GameHandlers.PlayerHandlers;

namespace Objects.PlayerRoles.Classic
{
	/// <summary>
	/// Duck-side half of a lover pair; the partner is held in otherLover.
	/// </summary>
	[Preserve]
	[RegisterRole(RoleType.LoverDuck)]
	public class LoverDuck : Duck
	{
		public override string Name
		{
			get
			{
				return null;
			}
		}

		public override string SpotlightText
		{
			get
			{
				return null;
			}
		}

		public override bool HasSpotlightOverride
		{
			get
			{
				return false;
			}
		}

		public override bool TranslationNameRequiresTeam
		{
			get
			{
				return false;
			}
		}

		public override int Difficulty
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Decides whether this lover counts as a winner for the given winning role.
		/// </summary>
		public override bool DidWin(RoleType winnerRole)
		{
			// A lover wins with its side, or with whichever side wins while both lovers live.
			return winnerRole == RoleType.Duck || (winnerRole != RoleType.None && Owner != null && Owner.IsAlive && otherLover?.GetEntity() is PlayableEntity lover && lover.IsAlive);
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			base.OnDeath(deathReason);
			// The other lover dies of a broken heart.
			if (otherLover?.GetEntity() is PlayableEntity lover && !lover.IsDead)
			{
				lover.Data.KillerId = PlayerId;
				lover.TurnIntoGhost(EDeathReason.LoverSuicide);
			}
		}
		
		/// <summary>
		/// Reference to the paired lover; public so pairing code can assign it.
		/// </summary>
		public EntityReference otherLover;
	}
}
