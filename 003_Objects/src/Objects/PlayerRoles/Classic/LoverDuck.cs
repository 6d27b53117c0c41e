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
		/// Decides whether this lover counts as a winner for the given winning role; currently
		/// reports no win.
		/// </summary>
		public override bool DidWin(RoleType winnerRole)
		{
			return false;
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
		}
		
		/// <summary>
		/// Reference to the paired lover; public so pairing code can assign it.
		/// </summary>
		public EntityReference otherLover;
	}
}
