/*
 * Goose role that picks a player to stalk, marks that player in the UI and drops the target once
 * it comes within half a unit. A press on the owner's button first flags the player in reach by
 * colour through PlayerManager. TryStalk then turns a flagged colour (green, then blue) into a
 * target: on the master client directly through SetTarget, and elsewhere through an RPC. SetTarget
 * on the master client sends the RPC, shows the target marker on the matching player controller,
 * hides the markers on the others and logs the procedure. Death, destruction and reaching the
 * target each clear the target with an empty reference.
 */
using System;
using Handlers;
using Assets.CoreScripts;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using Newtonsoft.Json;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using UnityEngine.Scripting;

namespace Assets.Scripts.Objects.PlayerRoles.Classic;

[Preserve]
[RegisterRole(RoleType.Stalker)]
public partial class Stalker : Goose
{
	private UICooldownButton button;
	/// <summary>
	/// Current stalk target; while it is not null, Update shows its name and checks the distance to
	/// it.
	/// </summary>
	private EntityReference target;

	public override string Name => "Stalker";

	public override string SpotlightText => "Stalker";

	public override int Difficulty => (int)MinigameDifficulty.Easy;

	public override void Start()
	{
		base.Start();

		// The stalk button is its owner's: a press stalks the player in reach (none: nothing).
		if (hasAuthority)
		{
			// TryStalk runs only if TryApplyToPlayer managed to flag the player in reach by
			// colour.
			button = UIButtonFactory.CreateCooldownButton("Stalk Button", "Stalk", () =>
			{
				if (TryApplyToPlayer(Owner.PlayerGameComponent.PlayerInteraction.Target))
					TryStalk();
			});
			button.OnTimerReady(true);
		}
	}

	public override void Update()
	{
		base.Update();

		if (target != null)//as long as goose is targeting a player
		{
			if (target.TryGetToPlayer(out PlayableEntity p))
			{
				GameplayManager.Instance.SpotlightText = "Target Locked: " + p.name;
			}
			
			// For example, a target 0.4 units away ends stalking, but StopTargetingPlayer acts
			// only on the master client with authority.
			if (Vector2.Distance(transform.position, target.Position) < 0.50f)//and the player gets this close
			{
				StopTargetingPlayer();//stopstalking
			}
		}
	}

	public void TryStalk()
	{
		if (!hasAuthority)
			return;

		if (NetworkManager.Instance.IsMasterClient())
		{
			// Green is checked before blue, so if both are flagged, green is taken and blue stays
			// flagged.
			if (PlayerManager.Instance.IsEntityByColorBeingStalked("green"))
			{
				SetTarget(PlayerManager.Instance.GetStalkerTarget("green"));
				PlayerManager.Instance.SetEntityByColorBeingStalked("green", false);
			}
			else if (PlayerManager.Instance.IsEntityByColorBeingStalked("blue"))
			{
				SetTarget(PlayerManager.Instance.GetStalkerTarget("blue"));
				PlayerManager.Instance.SetEntityByColorBeingStalked("blue", false);
			}
			else
			{
				// With neither colour flagged, the master client sets an empty reference, which
				// clears any current target.
				SetTarget(new ClientControllerReference());
			}
		}
		else
		{
			// Off the master client, the choice follows this client's own colour, compared in
			// lower case, and not the flags. Any colour other than green or blue sends nothing.
			if (PeerInfo.PlayerColor.ToLower() == "green")
			{
				RpcSetTarget(PlayerManager.Instance.GetStalkerTargetRef("green"));
				PlayerManager.Instance.SetEntityByColorBeingStalked("green", false);
			}
			else if (PeerInfo.PlayerColor.ToLower() == "blue")
			{
				RpcSetTarget(PlayerManager.Instance.GetStalkerTargetRef("blue"));
				PlayerManager.Instance.SetEntityByColorBeingStalked("blue", false);
			}
		}

		// The cooldown starts on every path past the authority check, even when no target was set.
		StartCoroutine(cooldownStalk());
	}

	public void SetTarget(EntityReference target)
	{
		if (!hasAuthority)
			return;

		if (NetworkManager.Instance.IsMasterClient())
		{
			RpcSetTarget(target);

			InteractionHandler handler = NetworkManager.Instance.GetNetworkInteractionInstance();
			ProcedureData procData = new();

			// Set UI marker on target character
			PlayableEntity entity = null;
			// Only the players' controllers are matched, by owner id.
			foreach(PlayableEntity player in PlayerManager.Instance.GetAllPlayers())//using foreach instead of a dictionary so we can filter by type
			{
				// Only PlayerController entities are matched, by data.ownerId against the
				// reference's ownerID.
				if (player is not global::Handlers.GameHandlers.PlayerHandlers.PlayerController)//ignore anything that's not the client controller
					continue;

				if(player.data.ownerId == target.ownerID)
				{
					entity = player;
					break;
				}
			}
			
			// With no matching controller, the method returns after the RPC is already sent, so no
			// marker is shown and nothing is logged.
			if(entity == null)
				return;


			foreach(PlayableEntity player in PlayerManager.Instance.GetAllPlayers())
			{
				if (player is not global::Handlers.GameHandlers.PlayerHandlers.PlayerController)
					continue;

				PlayableEntity plaent = player;
				// ABSetActive(false) is applied to every controller, including the chosen one,
				// while only the other controllers lose their target marker.
				plaent.ABSetActive(false);
				if (plaent != entity)
				{
					plaent.TargetMarker.gameObject.SetActive(false);
				}
			}

			entity.SetUITargetMarkerSprite(uiMarkerSprite);
			entity.TargetMarker.gameObject.SetActive(true);

			procData.locationName = gameObject.scene.name;
			procData.creatorPlayerId = GetOwnerID();
			procData.procedureId = procedure.id;
			procData.procedureType = ProcedureData.EProcedureType.Ability;
			procData.eventType = ProcedureData.ProcedureEventType.Activated;
			procData.roles.Add(entity.ownerID, entity.roleID);

			handler.LogProcedure(procedure, procData);
		}
	}

	public void StopTargetingPlayer()
	{
		if (!hasAuthority)
			return;

		if (NetworkManager.Instance.IsMasterClient())
		{
			// An empty ClientControllerReference acts as "no target" for the RPC.
			ClientControllerReference nullTarget = new();
			RpcSetTarget(nullTarget);
		}
	}

	public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
	{
		//clear target
		StopTargetingPlayer();

		base.OnDeath(deathReason);
	}

	public override void OnDestroy()
	{
		//clear target
		StopTargetingPlayer();

		base.OnDestroy();
	}

	public override void OnReplication(params string[] replicationData)
	{
		//synced variables
		name = replicationData[10]; //10 name

		//UI Cooldown Button
		if (button != null)
		{
			button.SetButtonForRole(replicationData[2], RoleNameType); //2 roleID
			// On the master client the button is rebound straight to TryStalk, replacing the Start
			// lambda. Presses there then skip TryApplyToPlayer and rely on colour flags that are
			// already set.
			if (NetworkManager.Instance.IsMasterClient())
			{
				button.OnButtonClick.RemoveAllListeners();
				button.OnButtonClick.AddListener(TryStalk);
			}
		}
	}

	/// <summary>
	/// Marks another living player, by its colour, as the one to stalk; false when there is none
	/// or it has no colour.
	/// </summary>
	bool TryApplyToPlayer(PlayableEntity player)
	{
		// Rejects a null target, the owner itself and dead players before any flag is set.
		if (player == null || player == Owner || !player.IsAlive)
			return false;

		string color = PeerInfo.GetPlayerColor(player);
		// A player without a colour cannot be flagged, so the button press does not go on to
		// TryStalk.
		if (string.IsNullOrEmpty(color))
			return false;

		PlayerManager.Instance.SetEntityByColorBeingStalked(color, true);
		return true;
	}
}
