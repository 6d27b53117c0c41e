/*
 * A Duck role that drags dead bodies. Start creates a use button with 1 for both timing values and
 * no ready callback, and subscribes the local player to the end-game event. Each frame, Update
 * sets the button's status text. While isDragging is true and the button is off cooldown, it picks
 * the first eligible body collider in range, moves it to the ignore-raycast layer and starts the
 * drag ability, on the server directly or through CmdStartDrag. OnDragClick starts dragging the
 * targeted body or the first body found nearby. ResetDrag ends a drag, restores the body's layer
 * and despawns the active ability; OnEndGame and OnDeath call it conditionally.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Utilities;
using PhotonNetwork = Photon.Pun.PhotonNetwork;

namespace Objects.PlayerRoles.Classic
{
	[Preserve]
	[RegisterRole(RoleType.Undertaker)]
	public partial class Undertaker : Duck
	{
		private UICooldownButton dragButton;
		/// <summary>
		/// Set true when Update picks a body and back to false in ResetDrag.
		/// </summary>
		public bool isDragging;
		/// <summary>
		/// The body currently held. Colliders are compared against it so it is not picked again.
		/// ResetDrag restores its layer but keeps the reference.
		/// </summary>
		private BodyHandler currentlyDragging;
		public override string Name { get { return Locale.Get(RoleNameLabel, SUBCATEGORY); } }
		public override string SpotlightText { get { return Locale.Get(RoleSpotlightTextLabel, SUBCATEGORY); } }
		public override bool HasSpotlightOverride { get { return false; } }
		public override int Difficulty { get { return FACTION_2_DIFFICULTY; } }

		public override void Start()
		{
			base.Start();

			dragButton = Player.Entity.CreateUseButton(0,
				() => { OnDragClick(); }, Locale.Get(SabotageGeese00071Label),
				null, 1, 1
			);

			if (isLocalPlayer)
			{
				PlayerEvents.OnEndGame += OnEndGame;
			}
		}

		public override void OnEndGame()
		{
			if (isDragging)
			{
				ResetDrag();
			}
		}

		private void ResetDragCooldown()
		{
			// The button unlocks only when abilities are usable and no drag is in progress.
			if (Player.CanUseAbility && isDragging == false)
			{
				dragButton.Unlock();
			}
		}

		private static bool BodyPredicate(BodyHandler body)
		{
			// The Unity object check is false when the local controller is missing or destroyed,
			// and then no body qualifies. In range targetRanges[0], while the current sabotage is
			// "Gravitron", only bodies with IsThisBodySabotaged qualify. In every other case any
			// body passes.
			if (PlayerManager.LocalPlayerScript.PlayerController)
			{
				if (PlayerManager.LocalPlayerScript.PlayerController.CurrentRange == targetRanges[0])
				{
					if (MapHandler.CurrentSabotage == "Gravitron")
					{
						return body.IsThisBodySabotaged;
					}
				}

				return true;
			}

			return false;
		}

		public override void Update()
		{
			base.Update();

			// Nothing runs until the local player's role data is ready. This checks the local
			// player, not this role's Player.
			if (PlayerManager.LocalPlayerScript.RoleData.IsReady == false) return;

			// The status is cleared every frame and set again by the branches below, so a message
			// lasts only while its condition holds.
			dragButton.SetStatusText("");

			if (Player.CanUseAbility)
			{
				if (isDragging == false)
				{
					// When not dragging, this only sets the "no body" status if no body within
					// OhrTargetDistance passes BodyPredicate. The body it finds is not used
					// further.
					if (Controller.ActiveAbility != EAbilityType.UndertakerDrag)
					{
						PlayerHandler.GetNearestBody(Player.OhrTargetDistance, out BodyHandler bodyTarget,
							BodyPredicate);

						if (bodyTarget == null)
						{
							dragButton.SetStatusText(Locale.Get(SabotageGeese00070LocaleLabel));
						}
					}
				}
				else
				{
					if (dragButton.IsOnCooldown == false)
					{
						if (Controller.ActiveAbility != EAbilityType.UndertakerDrop)
						{
							// In range targetRanges[1], the status shows the "ANIMATION" label and
							// the rest of this frame's work is skipped.
							if (Player.PlayerController.CurrentRange == targetRanges[1])
							{
								dragButton.SetStatusText(Locale.Get("ANIMATION"));
								return;
							}
							// This finds colliders on the body mask within OhrTargetDistance of
							// localPosition. The loop acts on the first eligible one and then
							// breaks.
							var nearest = Physics2D.OverlapCircleAll(transform.localPosition, Player.OhrTargetDistance,
								LayerManager.BodyMask);
							foreach (var found in nearest)
							{
								// Meeting the held body's collider ends the search for this frame,
								// whatever colliders remain.
								if (currentlyDragging != null)
								{
									if (found.gameObject.Equals(currentlyDragging.gameObject))
									{
										return;
									}
								}

								// Bodies already moved to IGNORE_RAYCAST by an earlier pick are
								// skipped.
								if (found.gameObject.layer == LayerManager.IGNORE_RAYCAST)
								{
									continue;
								}

								var bodyHandler = found.GetComponentInParent<BodyHandler>();

								// Colliders without a parent BodyHandler, and bodies with
								// CauseOfDeath KilledByGoose, get the "no body" status and are
								// skipped.
								if (bodyHandler == null ||
								    bodyHandler.CauseOfDeath == EDeathReason.KilledByGoose)
								{
									dragButton.SetStatusText(Locale.Get(SabotageGeese00070LocaleLabel));
									continue;
								}

								dragButton.SetStatusText(Locale.Get("(Automatic)", SUBCATEGORY),
									UIButton.Status.None, 0.1f);
								// Moving the body to IGNORE_RAYCAST stops later scans from
								// choosing it until ResetDrag puts it back on LAYER_BODIES.
								found.gameObject.layer = LayerManager.IGNORE_RAYCAST;
								if (isLocalPlayer)
								{
									PlayerEvents.AddAbility(new AbilityData(Locale.Get(RoleUndertakerSkillName),
										(_) => { ResetDrag(); })
									);
								}

								// The server sets TargetBody, records it as currentlyDragging and
								// spawns the drag ability itself. A client sends CmdStartDrag, so
								// this path does not set currentlyDragging here.
								if (isServer)
								{
									Player.PlayerController.TargetBody = bodyHandler;
									currentlyDragging = Player.PlayerController.TargetBody;
									Controller.SpawnAbility(EAbilityType.UndertakerDrag, bodyHandler.gameObject);
								}
								else
								{
									CmdStartDrag(bodyHandler.gameObject);
								}
								isDragging = true;
								// The cooldown starts after each pick, so the next pick waits on
								// the IsOnCooldown check above.
								dragButton.StartCooldown();

								ShowDragWarning();
								break;
							}
						}
					}
					else
					{
						// If the cooldown is still running and no body is held, the drag is reset.
						if (currentlyDragging == null)
						{
							ResetDrag();
						}
					}
				}
			}
			else
			{
				dragButton.SetStatusText(Locale.Get(GooseTooBusyLocaleLabel));
			}
		}

		/// <summary>
		/// This can run with no drag active: the layer restore is skipped when currentlyDragging is
		/// null, and the drop pop-up RPC is sent only if isDragging was true.
		/// </summary>
		private void ResetDrag()
		{
			if (isLocalPlayer)
			{
				PlayerEvents.RemoveAbility(EAbilityType.UndertakerDrag);
			}
			if (currentlyDragging != null)
			{
				// The body goes back to LAYER_BODIES so later scans can find it again.
				currentlyDragging.gameObject.layer = LayerManager.LAYER_BODIES;
			}
			dragButton.Unlock();

			Controller.ActiveAbilityData.Despawn();
			dragButton.StartStatusTimeout(Locale.Get("(Automatic)", SUBCATEGORY));

			if (isDragging)
			{
				isDragging = false;
				RpcShowDropPopUp();
			}
		}

		private void OnDragClick()
		{
			// The Unity object check gives a targeted body priority. In range targetRanges[1] it
			// is dragged at once and the method returns. Otherwise the nearby search below runs.
			if (Player.PlayerController.TargetBody)
			{
				if (Player.PlayerController.CurrentRange == targetRanges[1])
				{
					currentlyDragging = Player.PlayerController.TargetBody;
					currentlyDragging.gameObject.layer = LayerManager.LAYER_BODIES;

					Player.AddAbility(new AbilityData(Locale.Get(RoleUndertakerSkillName),
						(_) => { ResetDrag(); }));
					Controller.SpawnAbility(EAbilityType.UndertakerDrag, currentlyDragging.gameObject);

					dragButton.StartStatusTimeout(Locale.Get(SabotageGeese00081Label, SUBCATEGORY), 3f);
					return;
				}
			}
			Collider2D[] nearest = Physics2D.OverlapCircleAll(transform.localPosition, Player.OhrTargetDistance,
				LayerManager.BodyMask);
			foreach (Collider2D found in nearest)
			{
				// The walk matches Update: it stops at the held body and skips ignored-layer
				// colliders and colliders without a BodyHandler. Unlike Update, it neither filters
				// goose kills nor sets isDragging.
				if (currentlyDragging != null)
				{
					if (found.gameObject.Equals(currentlyDragging.gameObject))
					{
						return;
					}
				}

				if (found.gameObject.layer == LayerManager.IGNORE_RAYCAST)
				{
					continue;
				}

				BodyHandler bodyHandler = found.GetComponentInParent<BodyHandler>();
				if (bodyHandler == null)
				{
					continue;
				}

				currentlyDragging = bodyHandler;
				// Here the picked body is placed on LAYER_BODIES, whereas Update moves picked
				// bodies to IGNORE_RAYCAST.
				currentlyDragging.gameObject.layer = LayerManager.LAYER_BODIES;

				Player.AddAbility(new AbilityData(Locale.Get(RoleUndertakerSkillName), (_) => { ResetDrag(); }));
				Controller.SpawnAbility(EAbilityType.UndertakerDrag, currentlyDragging.gameObject);

				dragButton.StartStatusTimeout(Locale.Get(SabotageGeese00081Label, SUBCATEGORY), 3f);
				break;
			}
		}

		public override void OnDeath(EDeathReason reason)
		{
			// The base death handling runs before the drag cleanup.
			base.OnDeath(reason);

			if (Player.Controller.ActiveAbility == EAbilityType.UndertakerDrag)
			{
				ResetDrag();
			}

			// A body can still be referenced, because ResetDrag keeps currentlyDragging. If so,
			// its sprite is toggled by RPC on the server or by command from a client.
			if (currentlyDragging)
			{
				if (isServer)
				{
					RpcToggleBodySprite(-1, currentlyDragging.gameObject, true);
				}
				else
				{
					CmdToggleBodySprite(-1, currentlyDragging.gameObject, true);
				}
			}
		}
	}
}
