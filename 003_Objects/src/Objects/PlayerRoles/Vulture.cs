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
[RegisterRole(RoleType.Vulture)]
public class Vulture : ClassicRole
{
	/// <summary>
	/// static readonly: one color is shared by every Vulture and can only be set once.
	/// </summary>
	public static readonly Color VultureColor;

	private UICooldownButton eatButton;

	/// <summary>
	/// Eaten bodies are counted per Vulture instance and start at 0.
	/// </summary>
	private int bodiesEaten;

	public override string Name => null;

	public override string SpotlightText => null;

	public override string OverrideSpotlightText => null;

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

	public override void Start()
	{
	}

	public override bool DidWin(RoleType winnerRole)
	{
		return false;
	}

	private void OnEat()
	{
	}

	public void UpdateBodiesEatenCount()
	{
	}

	/// <summary>
	/// Returns the count without changing it. UpdateBodiesEatenCount is the method that refreshes
	/// it.
	/// </summary>
	public int ReturnBodiesEatenCount()
	{
		return 0;
	}

	public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
	{
	}

	public override void OnDestroy()
	{
	}
}
