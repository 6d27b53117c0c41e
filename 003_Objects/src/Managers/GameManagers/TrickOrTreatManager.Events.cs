using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;

namespace Managers.GameManagers
{
	public partial class TrickOrTreatManager
	{
		/// <summary>The roles that react to Dr. Turducken's monster hitting a wall (their values are the roles').</summary>
		public enum ETurduckenReactionRole
		{
			Villager = RoleType.Villager,
			Vampire = RoleType.Vampire
		}

		/// <summary>The victims spared by their biter: each bitten villager with the monster that bit it.</summary>
		private readonly Dictionary<PlayableEntity, PlayableEntity> reprieveList = new Dictionary<PlayableEntity, PlayableEntity>();

		/// <summary>The mode's setup.</summary>
		public GameModeSetup_ToT Setup => setup;

		/// <summary>The bitten villagers the host spares, each with its biter.</summary>
		public IReadOnlyDictionary<PlayableEntity, PlayableEntity> ReprieveList => reprieveList;

		/// <summary>The host spares the bitten villager while its biter holds it.</summary>
		public void AddVictimToReprieveList(PlayableEntity victim, PlayableEntity biter) => reprieveList[victim] = biter;

		/// <summary>
		/// The villager and its biter are linked: the villager is attached to the biter in the
		/// attached villagers, following it.
		/// </summary>
		public void VillagerLinkedVariables(PlayableEntity biter, PlayableEntity villager)
		{
			attachedVillagers ??= new List<VillagerInfo>();
			VillagerInfo info = attachedVillagers.FirstOrDefault(v => v.villagerId == biter.PlayerId);
			if (info == null)
				attachedVillagers.Add(info = new VillagerInfo { villagerId = biter.PlayerId, attachedThralls = new List<Follower>() });
			info.lastPos = biter.transform.position;
			if (!info.attachedThralls.Any(f => f.followerId == villager.PlayerId))
				info.attachedThralls.Add(new Follower { followerId = villager.PlayerId, movePos = biter.transform.position });
		}

		/// <summary>
		/// The link ends: the biter and the villager are free to move again and shown as before, the
		/// villager leaves the biter's followers and the reprieve list.
		/// </summary>
		public void VillagerRemoveDelegates(PlayableEntity biter, PlayableEntity villager)
		{
			biter.Movement.IsLocked.RemoveBlocker(typeof(TrickOrTreatManager));
			biter.Movement.ResetDebuffMultipliers();
			villager.Movement.IsLocked.RemoveBlocker(villager);
			if (biter is PlayerController biterController)
				biterController.VisualManager.DisplayModelBasedOnVillagerState(VillagerState.Carrying, false, true);
			if (villager is PlayerController villagerController)
			{
				villagerController.VisualManager.DisplayModelBasedOnVillagerState(VillagerState.Carried, false, true);
				villagerController.PlayerSetup.Trail.SetTarget();
				villagerController.PlayerSetup.Trail.SetIsUsingTrail(false);
			}
			attachedVillagers?.FirstOrDefault(v => v.villagerId == biter.PlayerId)?.attachedThralls.RemoveAll(f => f.followerId == villager.PlayerId);
			reprieveList.Remove(villager);
		}

		/// <summary>
		/// The replies of the reacting role to a wall hit of that count: slot 0 is the count's own
		/// line, slots 1 and 2 are the role's two replies (text keys under the mode's name).
		/// </summary>
		public string[] CheckCounterInList(ETurduckenReactionRole role, int counter)
		{
			string prefix = $"{gameObject.name}/VISUALS/{role.ToString().ToUpperInvariant()}";
			return new[]
			{
				Language.Get($"{prefix}_HIT_{counter}"),
				Language.Get($"{prefix}_REPLY_1"),
				Language.Get($"{prefix}_REPLY_2")
			};
		}
	}
}
