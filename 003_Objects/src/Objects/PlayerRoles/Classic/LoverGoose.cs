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
		/// Win check against the winning role; currently always false.
		/// </summary>
		public override bool DidWin(RoleType winnerRole)
		{
			return false;
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
		}
		
		/// <summary>
		/// Reference to the paired lover, assigned from outside.
		/// </summary>
		public EntityReference otherLover;
	}
}
