using System.Linq;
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

	/// <summary>Seconds the infect button cools down after each infection.</summary>
	public const float InfectCooldown = 15f;

	/// <summary>The user ids of the players the Pigeon has infected.</summary>
	private readonly System.Collections.Generic.HashSet<string> infectedPlayers = new System.Collections.Generic.HashSet<string>();

	public override void Start()
	{
		base.Start();

		// The infect button exists only on the owner's client.
		if (!photonView.IsMine) return;

		button = UICooldownButtonHandler.CreateUICooldownButton(this, InfectCooldown, ESprite.Custom, OnInfect, 0, 0, "Infect");
		button.OnTimerReady(true);
	}

	/// <summary>The Pigeon wins on its own once every other living player is infected (or when the game was its win).</summary>
	public override bool DidWin(RoleType winnerRole)
	{
		if (winnerRole == RoleType.Pigeon) return true;
		if (Owner == null || Owner.IsDead) return false;
		var others = PlayableEntity.PlayableEntities.Values.Where(player => player != null && player != Owner && player.IsAlive).ToList();
		return others.Count > 0 && others.All(player => infectedPlayers.Contains(player.UserID));
	}

	/// <summary>
	/// One method handles both directions: true infects the player and false clears the infection.
	/// </summary>
	public void SetPlayerInfected(PlayableEntity player, bool isInfected)
	{
		if (player == null) return;
		if (isInfected) infectedPlayers.Add(player.UserID);
		else infectedPlayers.Remove(player.UserID);
	}

	/// <summary>The button infects the player in reach (none: nothing), and cools down.</summary>
	public void OnInfect()
	{
		if (!button.IsReady || !Owner.IsAlive) return;
		PlayableEntity target = Owner.PlayerGameComponent.PlayerInteraction.Target;
		if (target == null || infectedPlayers.Contains(target.UserID)) return;

		// Every client marks the infection.
		PlayerManager.Instance.Broadcast(nameof(SetPlayerInfected), PlayerId, target.UserID, bool.TrueString);
		button.StartCooldown();
	}

	public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
	{
		base.OnDeath(deathReason);
		if (button) button.gameObject.SetActive(false);
	}

	public override void OnStartRound()
	{
		base.OnStartRound();
		// Each round the button cools down before the first infection.
		if (button && Owner.IsAlive) button.StartCooldown();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (button) button.Dispose();
		button = null;
	}

	/// <summary>
	/// params allows zero arguments, so replicationData may be an empty array.
	/// </summary>
	public override void OnReplication(params string[] replicationData)
	{
		base.OnReplication(replicationData);
		// An infection by this Pigeon: (SetPlayerInfected, its player id, the infected player's id, true/false).
		if (replicationData.Length < 4 || replicationData[0] != nameof(SetPlayerInfected) || replicationData[1] != PlayerId) return;
		SetPlayerInfected(PlayerManager.Instance.GetPlayer(replicationData[2]), bool.TryParse(replicationData[3], out bool infected) && infected);
	}
}
