using ExitGames.Client.Photon;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles;

[Preserve]
[RegisterRole(RoleType.Pigeon)]
public class Pigeon : ClassicRole
{
	/// <summary>
	/// The infect action's button is held for the whole life of the role.
	/// </summary>
	private UICooldownButton button;

	public override string Name => null;

	public override string SpotlightText => null;

	public override Color Color => default(Color);

	protected override bool CanVent => false;

	protected override bool CanUseSecretPassageways => false;

	/// <summary>
	/// Vent cooldown is an int, unlike a duration in seconds given as a float.
	/// </summary>
	protected override int VentCooldown => 0;

	public override bool CanSeeInDark => false;

	public override bool TasksAreFake => false;

	public override bool CanHaveSpecialTasks => false;

	public override ESoundSFX IntroSound => default(ESoundSFX);

	public override string TeamName => null;

	public override string EjectionText => null;

	public override int Difficulty => 0;

	public override void Start()
	{
	}

	public override bool DidWin(RoleType winnerRole)
	{
		return false;
	}

	/// <summary>
	/// One method handles both directions: true infects the player and false clears the infection.
	/// </summary>
	public void SetPlayerInfected(PlayableEntity player, bool isInfected)
	{
	}

	public void OnInfect()
	{
	}

	public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
	{
	}

	public override void OnStartRound()
	{
	}

	public override void OnDestroy()
	{
	}

	/// <summary>
	/// params allows zero arguments, so replicationData may be an empty array.
	/// </summary>
	public override void OnReplication(params string[] replicationData)
	{
	}
}
