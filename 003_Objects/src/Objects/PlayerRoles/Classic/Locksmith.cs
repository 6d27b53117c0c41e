using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
	/// <summary>
	/// Registered for RoleType.Locksmith; Preserve keeps the type from being stripped, since
	/// nothing references it directly.
	/// </summary>
	[Preserve]
	[RegisterRole(RoleType.Locksmith)]
	public class Locksmith : Goose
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

		public override int Difficulty
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Runs at the start of each round: the locksmith starts it as any goose.
		/// </summary>
		public override void OnStartRound()
		{
			base.OnStartRound();
		}
	}
}
