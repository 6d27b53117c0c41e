using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Handlers.GameHandlers.PlayerHandlers;

namespace Objects.PlayerRoles.Classic
{
	/// <summary>
	/// Goose-side half of a lover pair with its own win colour and team name.
	/// </summary>
	[Preserve]
	[RegisterRole(RoleType.LoverGoose)]
	public class LoverGoose : Goose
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

		/// <summary>
		/// default(Color) is transparent black, all components zero.
		/// </summary>
		public override Color WinColor
		{
			get
			{
				return default(Color);
			}
		}

		public override string WinTeamName
		{
			get
			{
				return null;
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
		/// Win check against the winning role.
		/// </summary>
		public override bool DidWin(RoleType winnerRole)
		{
			// A lover wins with its side, or with whichever side wins while both lovers live.
			return winnerRole == RoleType.Goose || (winnerRole != RoleType.None && Owner != null && Owner.IsAlive && otherLover?.GetEntity() is PlayableEntity lover && lover.IsAlive);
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
		/// Reference to the paired lover, assigned from outside.
		/// </summary>
		public EntityReference otherLover;
	}
}
