/*
 * Duck role whose owner, through a telepathy button, starts a trance on the player in reach or
 * ends the current one. Starting a trance reads the target's previous room, checks line of sight
 * or the target's class, sends the trance RPC, fires telepathy UI triggers and logs an Activated
 * procedure. It then starts the cooldown coroutine. Ending sends the end RPC and logs a
 * Deactivated procedure. On death the master client clears the shared trance target, and
 * replication rebinds the button to the role ID it receives.
 */
using Assets.CoreScripts;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using UnityEngine.Scripting;

namespace Assets.Scripts.Objects.PlayerRoles.Classic;

[Preserve]
[RegisterRole(RoleType.EsperDuck)]
public partial class EsperDuck : Duck
{
	/// <summary>
	/// Created only in Start on the client with authority, so it stays null on every other client.
	/// </summary>
	private UICooldownButton telepathicButton;
	private int telepathicCooldown = 0;
	private bool hasTarget = false;

	/// <summary>
	/// Filled by TryReadMind with the target's PreviousRoom when the read succeeds.
	/// </summary>
	public string previousRoom;

	public override string Name => "EsperDuck";
	public override string SpotlightText => "Meditate: [Input] Read minds";

	public override bool HasSpotlightOverride => false;
	public override int Difficulty => 0;

	protected override bool CanVent => false;
	protected override bool CanUseSecretPassageways => false;

	public override void Start()
	{
		base.Start();

		// The telepathy button is its owner's.
		if (hasAuthority)
		{
			telepathicButton = UIButtonFactory.CreateCooldownButton("Telepathic Button", "Telepathy", OnTelepathic);
			telepathicButton.OnTimerReady(true);
		}
	}

	public override void OnStartRound()
	{
		base.OnStartRound();
	}

	/// <summary>
	/// Index 0 gives one-tap input and any other index gives hold. The cooldown is stored only when
	/// positive, so (1, 0) switches to hold and keeps the earlier cooldown.
	/// </summary>
	public void SwitchTelepathicButton(int index, int cooldown)
	{
		//switch button layout
		telepathicButton.UpdateInputBehavior(index == 0 ? TouchButton.EButtonBehavior.OneTap : TouchButton.EButtonBehavior.Hold);
		if (cooldown > 0)
		{
			telepathicCooldown = cooldown;
		}
	}

	private void OnTelepathic()
	{
		// Presses are ignored without authority, without a controller, while input is disabled or
		// while the player is busy.
		if (!hasAuthority || playerController == null)
		{
			return;
		}

		if (!playerController.IsInputEnabled)
		{
			return;
		}

		if (playerController.IsBusy)
		{
			return;
		}

		// A press in a trance ends it; else the trance starts on the player in reach (none: nothing).
		if (hasTarget)
		{
			if (PlayableEntity.TryGetEntity(PlayerManager.Instance.TranceTarget, out PlayableEntity held))
				OnTranceEnd(held);
			return;
		}

		PlayableEntity target = playerController.PlayerGameComponent.PlayerInteraction.Target;
		if (target != null)
			OnTranceStart(target);
	}

	public void OnTranceStart(PlayableEntity target)
	{
		if (!hasAuthority)
			return;

		InteractionHandler handler = NetworkManager.Instance.GetNetworkInteractionInstance();
		ProcedureData procData = new();

		procData.locationName = gameObject.scene.name;

		// TryReadMind returns false for a null, own or dead target. In that case no RPC is sent,
		// but the else branch still logs an Activated procedure for the target.
		bool doRead = TryReadMind(target);
		if (doRead)
		{
			// The trance starts if the raycast toward the target hits something in the gameplay
			// layer mask within 1000 units, or if the target's class is not named "Goose". A Goose
			// target therefore needs a hit.
			if (Physics2D.Raycast(transform.position, target.gameObject.transform.position - transform.position, 1000, GameplayManager.Instance.layerMask) || target.entityClass.Name != "Goose")
			{
				RpcTranceStart(target.id);

				// Log procedure
				procData.creatorPlayerId = GetOwnerID();
				procData.procedureId = procedure.id;
				procData.procedureType = ProcedureData.EProcedureType.Ability;
				procData.eventType = ProcedureData.ProcedureEventType.Activated;
				// Records the target's owner ID with its role ID so the logged procedure names who
				// was affected.
				procData.roles.Add(target.ownerID, target.roleID);
				if (target.entityClass.Interacts)
				{
					target.entityClass.ABTriggerOverride("triggerui", new string[] { "telepathy" });
				}

				if (HasOverrideTriggers("telepathy"))
				{
					getAction<PlayerAction_uiTrigger>("telepathy").TriggerOverride(new string[] { target.ownerID });
				}

				handler.LogProcedure(procedure, procData);
			}
		}
		else
		{
			// Log procedure
			procData.creatorPlayerId = GetOwnerID();
			procData.procedureId = procedure.id;
			procData.procedureType = ProcedureData.EProcedureType.Ability;
			procData.eventType = ProcedureData.ProcedureEventType.Activated;
			procData.roles.Add(target.ownerID, target.roleID);

			handler.LogProcedure(procedure, procData);
		}

		// The cooldown starts on every path past the authority check, including a failed read and
		// a raycast miss.
		StartCoroutine(cooldownTelepathic());
	}

	public void OnTranceEnd(PlayableEntity target)
	{
		if (!hasAuthority)
			return;

		RpcTranceEnd(target.id);

		// The Deactivated log carries no location and no roles, unlike the activation log.
		var procData = new ProcedureData
		{
			creatorPlayerId = GetOwnerID(),
			procedureId = procedure.id,
			procedureType = ProcedureData.EProcedureType.Ability,
			eventType = ProcedureData.ProcedureEventType.Deactivated,
		};

		NetworkManager.Instance.GetNetworkInteractionInstance().LogProcedure(procedure, procData);
	}

	public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
	{
		// Without a NetworkManager the method returns before base.OnDeath runs.
		if (NetworkManager.Instance == null)
		{
			return;
		}

		// Only the master client clears the shared trance target and turns the player's input back
		// on.
		if (NetworkManager.Instance.IsMasterClient())
		{
			PlayerManager.Instance.ClearTranceTarget();
			playerController.SetInputDisabled(false);
		}

		base.OnDeath(deathReason);
	}

	//******* REPLICATION CODE

	public override void OnReplication(params string[] replicationData)
	{
		//synced variables
		name = replicationData[10]; //10 name

		//input mappings
		if (playerController != null)
			EntityClassHandler.Instance.EntityClassInputRemappingSpriteSwap(replicationData[13], replicationData[14], this); //13 abType, 14 bType

		//UI Cooldown Button
		if (telepathicButton != null)
		{
			telepathicButton.SetButtonForRole(replicationData[2], RoleNameType); //2 roleID
			// Listeners are cleared before OnTelepathic is re-added, so repeated replication
			// leaves one handler on the button.
			telepathicButton.OnButtonClick.RemoveAllListeners();
			telepathicButton.OnButtonClick.AddListener(OnTelepathic);
			telepathicButton.SetCooldown2(0, 0);
		}
	}

	/// <summary>Reads the mind of another living player: the room it was in before the one it stands in.</summary>
	bool TryReadMind(PlayableEntity target)
	{
		// Fails for a null target, for the owner itself or for a dead target; previousRoom then
		// keeps its last value.
		if (target == null || target == Owner || !target.IsAlive)
			return false;

		previousRoom = target.PreviousRoom;
		return true;
	}
}
