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

	/// <summary>The bodies the Vulture eats to win.</summary>
	public const int BodiesToWin = 3;

	/// <summary>Seconds the eat button cools down after a meal.</summary>
	public const float EatCooldown = 10f;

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
		base.Start();

		// The eat button exists only on the owner's client.
		if (!photonView.IsMine) return;

		eatButton = UICooldownButtonHandler.CreateUICooldownButton(this, EatCooldown, ESprite.DuckHit, OnEat, 0, 0, "Eat");
		eatButton.OnTimerReady(true);
	}

	/// <summary>The Vulture wins on its own once it has eaten its bodies (or when the game was its win).</summary>
	public override bool DidWin(RoleType winnerRole)
	{
		return winnerRole == RoleType.Vulture || bodiesEaten >= BodiesToWin;
	}

	private void OnEat()
	{
		// Only a ready button eats: the first body in reach that isn't eaten yet.
		if (!eatButton.IsReady) return;

		foreach (BodyHandler body in new System.Collections.Generic.List<BodyHandler>(GameHandler.GetHandlers<BodyHandler>()))
		{
			if (!body || body.IsConsumed() || Vector2.Distance(body.actualPosition, Owner.transform.position) >= 1f) continue;

			body.photonView.RPC(nameof(body.RPCConsumeBody), RpcTarget.All);
			eatButton.StartCooldown();
			// Every client counts the meal.
			PlayerManager.Instance.Broadcast(nameof(bodiesEaten), PlayerId);
			break;
		}
	}

	public void UpdateBodiesEatenCount()
	{
		bodiesEaten++;
	}

	/// <summary>
	/// Returns the count without changing it. UpdateBodiesEatenCount is the method that refreshes
	/// it.
	/// </summary>
	public int ReturnBodiesEatenCount()
	{
		return bodiesEaten;
	}

	public override void OnReplication(params string[] replicationData)
	{
		base.OnReplication(replicationData);
		// A meal of this Vulture ("bodiesEaten", its player id).
		if (replicationData.Length > 1 && replicationData[0] == nameof(bodiesEaten) && replicationData[1] == PlayerId)
			UpdateBodiesEatenCount();
	}

	public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
	{
		base.OnDeath(deathReason);
		if (eatButton) eatButton.gameObject.SetActive(false);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (eatButton) eatButton.Dispose();
		eatButton = null;
	}
}
