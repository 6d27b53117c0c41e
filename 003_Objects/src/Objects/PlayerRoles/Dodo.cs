/*
 * Defines the Dodo role as a classic role whose display and ability properties all return null,
 * false, zero or the type default, so its behaviour lies in the win rule below.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles;

[Preserve]
[RegisterRole(RoleType.Dodo)]
public class Dodo : ClassicRole
{
	public override string Name => null;

	public override string SpotlightText => null;

	public override Color Color => default(Color);

	protected override bool CanVent => false;

	protected override bool CanUseSecretPassageways => false;

	public override bool CanSeeInDark => false;

	public override bool TasksAreFake => false;

	public override bool CanHaveSpecialTasks => false;

	public override ESoundSFX IntroSound => default(ESoundSFX);

	public override string TeamName => null;

	public override string EjectionText => null;

	public override int Difficulty => 0;

	/// <summary>
	/// True when the game's winner is the Dodo, or when its owner is dead with ejection as the last
	/// cause of death, even if another role won; with no owner, only the winner check counts.
	/// </summary>
	public override bool DidWin(RoleType winnerRole)
	{
		// The Dodo wins on its own once the vote ejects it.
		return winnerRole == RoleType.Dodo || (Owner != null && Owner.IsDead && Owner.LastCauseOfDeath == EDeathReason.WasEjected);
	}
}
