/*
 * Registers a duck role that overrides only its name, spotlight text, spotlight override and
 * difficulty, leaving all behaviour to the duck.
 */
using Managers.PlayerManagers;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
	[Preserve]
	[RegisterRole(RoleType.LostDuckling)]
	public class LostDuckling : Duck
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

		public override int Difficulty
		{
			get
			{
				return 0;
			}
		}
	}
}
