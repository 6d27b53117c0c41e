/*
 * Extends the goose role with ways to teleport the player to safe spots looked up in
 * SubmarineCache, either by index or nearest to the current position, and each move reports
 * whether it happened.
 */
using UnityEngine;
using Managers;
using Managers.PlayerManagers;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic;

[Preserve]
[RegisterRole(RoleType.Adventurer)]
public class Adventurer : Goose, IEnvironmentSafeRole
{
	public override string Name => "adventurerName".Translate();
	public override string SpotlightText => "adventurerSpotlight".Translate();
	
	public override int Difficulty => 1;
	
	public bool IsSafe()
	{
		// The role itself is never reported as safe.
		return false;
	}
	
	public bool MoveToSafeLocation(int index)
	{
		Vector3 safeLocation;
		bool successful = SubmarineCache.IsSafeAtIndex(index, out safeLocation);

		// When the lookup fails, the position is left unchanged and false is returned.
		if (!successful) return false;
		PlayerControl.transform.position = safeLocation;
		return true;
	}

	public bool MoveToClosestSafeLocation()
	{
		Vector3? nullableSafeLocation = SubmarineCache.FindClosestSafeLocation(PlayerControl.transform.position);

		if (!nullableSafeLocation.HasValue) return false;
		PlayerControl.transform.position = nullableSafeLocation.Value;
		
		return true;
	}

	public void PlaySoundEffect()
	{
		AudioManager.GetInstance().PlaySFX(ESoundSFXType.Flip);
	}
}
