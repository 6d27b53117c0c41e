/*
 * Runs the Sensor role's minimap radar scan. On the local owner's client it builds a "Scan"
 * cooldown button whose cooldown callback is OnScanClick, which sends RPCs that hide name tags and
 * start minimap detection, and queues a follow-up on OnMiniMapNext that undoes both. On other
 * clients it places a radar overlay on the minimap and hands OnMiniMapClose to minimap state
 * changes. OnScanActivated shows the overlay and blips and starts MiniMapDetect, which grows a
 * detection circle each frame and records the players inside it in scannedPlayers. OnMiniMapClose
 * restores the minimap, stops that coroutine and runs a 30-unit timed action over scannedPlayers,
 * while RemoveSensorElements tears the overlay and blips down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Objects.PlayerRoles.Classic;

[UnityEngine.Scripting.Preserve]
[RegisterRole(RoleType.Sensor)]
public partial class Sensor : Goose {
	public override string Name => "Sensor";
	public override string SpotlightText => GeneralStrings.Spotlights.SensorSpotlightText;
	public override int Difficulty => 1;

	/// <summary>
	/// Base scan cooldown, used as the button's OverrideMaxCooldown and as the centre of the random
	/// cooldown rolled on each click.
	/// </summary>
	private const byte SCAN_COOLDOWN = 15;
	private const float OPEN_MAP_EXTRA_TIME = 1.35f;
	private const float SCAN_SPEED = 7.5f;
	/// <summary>
	/// Negative padding shrinks the detection distance, so nobody is detected until the growing
	/// radius passes 67 minimap units.
	/// </summary>
	private const float SCAN_RADIUS_DETECTION_PADDING = -67f;
	private const string SCAN_BLIP_PREFIX = "radar_blip_";
	
	
	private UICooldownButton scanButton;
	private RectMask2D radarOperatorOverlay;
	private Image radarDetectionRadius;
	private Coroutine radiusDetectCoroutine;
	/// <summary>
	/// Players found inside the detection circle, collected by MiniMapDetect and pruned or cleared
	/// by the handlers added in OnMiniMapClose.
	/// </summary>
	private HashSet<PlayableEntity> scannedPlayers;
	
	public override bool HasSpotlightOverride => false;

	public override void Start() {
		base.Start();
		// Created before the owner check because MiniMapDetect and OnMiniMapClose use it on every
		// client.
		scannedPlayers = new HashSet<PlayableEntity>();
		if (Owner.IsMe()) {
			scanButton = new UICooldownButton(
				() => {
					// Random.Range with int arguments excludes the maximum, so this cooldown is
					// one of 10 through 19.
					Owner.SetCooldown(Random.Range(SCAN_COOLDOWN - 5, SCAN_COOLDOWN + 5));
					Owner.TriggerKillCooldown(OnScanClick, Player.SyncCooldownPlayerRpc);
				},
				true,
				Globals.HUD.KillButton.Text,
				"Scan",
				() => {
					Owner.SetCanInteract(false);
					Owner.ShowInteractButton(false);
					// When this callback runs while cooldown remains, the cooldown is raised by
					// one unit.
					if (Owner.Cooldown > 0)
						Owner.SetCooldown(Owner.Cooldown + 1);
				}
			) {
				OverrideMaxCooldown = SCAN_COOLDOWN
			};

			// Registers OnScanClick with the kill cooldown once at start as well as after each
			// click.
			Owner.TriggerKillCooldown(OnScanClick, Player.SyncCooldownPlayerRpc);
			
			PlayerManager.PlayerProcess(x => {
				// The owner's own blips use locator tier 4 and start disabled; other Sensor
				// players get none.
				if (x.role is Sensor) return;
				new GenericBlip(new BlipLocator(x, 4), new ColorComponent(4), new EnabledComponent(false){Enabled = false});
			});
		} else {
			UnityEngine.GameObject radarOperatorOverlayPrefab = PrefabManager.GetGameObject("HUD", "RadarSensorOverlay");
			// Passing false keeps the prefab's local layout under the minimap renderer; the
			// overlay stays disabled until OnScanActivated.
			UnityEngine.GameObject radarOperatorOverlayObject = UnityEngine.Object.Instantiate(radarOperatorOverlayPrefab, Globals.HUD.miniMapRenderer.transform, false);
			radarOperatorOverlay = radarOperatorOverlayObject.GetComponent<RectMask2D>();
			radarOperatorOverlay.enabled = false;
			radarDetectionRadius = radarOperatorOverlayObject.GetComponentInChildren<Image>();

			// Tier-10 blips are the ones OnScanActivated repositions and RemoveSensorElements
			// destroys.
			PlayerManager.PlayerProcess(x => new GenericBlip(new BlipLocator(x, 10), new ColorComponent(4), new EnabledComponent(false)));

			Globals.HUD.OnMiniMapStateChanged += (sender, args) => {
				sender.Switch(OnMiniMapClose, (a,b) => {});
			};
		}
	}

	public override void OnStartRound() {
		base.OnStartRound();
	}

	private void OnScanClick() {
		if (Owner.CanInteract() && Owner.IsMe()) {
			Owner.TrySendRpc(nameof(Player.BloodCleanupRpc), Owner.transform.position);
			
			PlayerManager.PlayerProcess(x => {
				x.TrySendRpc(nameof(Player.TriggerShowAllNameTagsRpc), false);
			});

			Owner.TrySendRpc(nameof(SyncStartMinimapDetectionRpc));

			// The queued action runs later: it shows name tags again for everyone except the local
			// player and stops detection on all clients through an RPC.
			OnMiniMapNext?.Invoke(() => {
				PlayerManager.PlayerProcess(x => {
					if (!x.IsMe()) {
						x.TrySendRpc(nameof(Player.TriggerShowAllNameTagsRpc), true);
					}
				});
				Owner.TrySendRpc(nameof(SyncStopMinimapDetectionRpc));
			});
			
			Owner.TriggerScanRelated();
		}
	}

	public void OnScanActivated() {
		Owner.TriggerScanRelated();
		// When roles are blocked, only TriggerScanRelated runs: no overlay, blips or detection
		// coroutine.
		if (RoleBlocker.Blocked) return;
        
		radarOperatorOverlay.enabled = true;
		radarDetectionRadius.transform.localScale = Vector3.zero;
		PlayerManager.PlayerProcess(x => {
			if (x.CurrentRole is Sensor) return;
			UnityEngine.GameObject blip = new GenericBlip(new BlipLocator(x, 10), new ColorComponent(4), new EnabledComponent(true)).UnityObject;
			// Blip position is the player's minimap position offset by the renderer's anchored
			// position, so blips track a dragged map.
			blip.transform.localPosition = PositionCalculator.GetGooseMinimapPosition(x.transform.position) + Globals.HUD.miniMapRenderer.rectTransform.anchoredPosition;
		});

		if (Owner.IsMe()) {
			// The draggable panel and the "Mask" RectMask2D are switched off here and switched
			// back on by OnMiniMapClose.
			Globals.HUD.miniMapDraggablePanel.enabled = false;
			Globals.HUD.miniMapRenderer.transform.GetChild(0).Find("Mask")
				.GetComponent<RectMask2D>().enabled = false;
			
			PlayerManager.PlayerProcess(x => {
				if (x.IsMe()) return;
				x.SetCanInteract(false);
			});
		} else if (Owner.isDead) {
			PlayerManager.PlayerProcess(x => {
				if (x.CurrentRole is Sensor) return;
				UnityEngine.GameObject blip = new GenericBlip(new BlipLocator(x, 10), new ColorComponent(4), new EnabledComponent(true)).UnityObject;
				blip.transform.localPosition = PositionCalculator.GetGooseMinimapPosition(x.transform.position) + Globals.HUD.miniMapRenderer.rectTransform.anchoredPosition;
			});
			radarDetectionRadius.transform.localScale = Vector3.zero;
			// A dead owner's earlier coroutine is stopped before the new one is started below.
			if (radiusDetectCoroutine != null) {
				Player.SubCoroutine(radiusDetectCoroutine);
				radiusDetectCoroutine = null;
			}
		}
		
		Owner.TriggerScanRelatedReset();
		// Kept so OnMiniMapClose can stop it.
		radiusDetectCoroutine = Owner.Subroutine(MiniMapDetect());
	}

	/// <summary>
	/// Only the local, living owner runs the growth loop. Other clients just enable the overlay and
	/// leave the ring at zero scale. A dead owner toggles the task section instead.
	/// </summary>
	private IEnumerator MiniMapDetect() {
		radarOperatorOverlay.enabled = true;
		radarDetectionRadius.transform.localScale = Vector3.zero;
		
		const float delta = 0.15625f;

		(Vector2 radarPlayerPosition, float detectionRadius) tuple;
		if (Owner.IsMe()) {
			radarDetectionRadius.enabled = false;
		}

		if (!Owner.isDead) {
			tuple.radarPlayerPosition = PositionCalculator.GetGooseMinimapPosition(Owner.transform.position);
			tuple.detectionRadius = 0;
			while (tuple.detectionRadius < ScanRadiusFullsize && Owner.IsMe()) {
				const float HALF_DELTA = delta / 2;
				
				// Grows by DeltaTime × 7.5 per frame, so 0.125 units at 60 fps, clamped so the
				// last frame lands exactly on ScanRadiusFullsize and ends the loop.
				tuple.detectionRadius = Mathf.Min(ScanRadiusFullsize, tuple.detectionRadius + (Invoker.DeltaTime * SCAN_SPEED));
				// Fraction of full size from 0 to 1, used directly as the ring's scale.
				float scanRadiusQuarter = tuple.detectionRadius / ScanRadiusFullsize;
				radarDetectionRadius.transform.localScale = scanRadiusQuarter * Vector3.one;
				
				PlayerManager.PlayerProcess((x => {
					if (x.CurrentRole is Sensor || x.IsMe()) return;
					Vector2 playerPosition = PositionCalculator.GetGooseMinimapPosition(x.transform.position);

					// Vector2.down is (0, -1), so this raises y by HALF_DELTA, which is 0.078125.
					playerPosition -= Vector2.down * HALF_DELTA;
					if (IsInDetectionRadius(playerPosition, ref tuple)) {
						// A player already in the set is skipped, so each player is recorded once
						// per set lifetime.
						if (scannedPlayers.Contains(x)) return;
						
						scannedPlayers.Add(x);
					}
				}));
				// Resumes on the next frame, so the circle grows over time rather than all at
				// once.
				yield return null;
			}
		} else {
			Globals.HUD.ToggleTaskSection(Owner.isDead);
		}
	}

	private void OnMiniMapClose() {
		if (Owner.IsMe()) {
			Owner.TriggerScanTasksReset();
		}
		
		// With roles disabled, only the scan-task reset above runs and the minimap is left as is.
		if (ClassicGameManager.IsRolesDisabled) return;

		if (Owner.IsMe()) {
			// Restores dragging, the mask and the map's position after a delay rather than
			// immediately.
			Coroutines.Delay(() => {
				Globals.HUD.miniMapDraggablePanel.enabled = true;
				Globals.HUD.miniMapRenderer.transform.GetChild(0)
					.Find("Mask").GetComponent<RectMask2D>().enabled = true;
				Globals.HUD.miniMapRenderer.transform.localPosition = Vector3.zero;
			});
		}

		if (Owner.IsMe()) {
			// Returning here also skips restoring interaction, stopping the coroutine and the
			// timed action below.
			if (RoleBlocker.Blocked) return;

			PlayerManager.PlayerProcess(x => {
				// Skips other Sensor players but still includes the local player.
				if (x.role is Sensor && !x.IsMe()) return;
				x.TrySendRpc(nameof(Player.TriggerShowAllNameTagsRpc), true);
			});

			OnMiniMapNext?.Invoke(RemoveSensorElements);
		}

		if (Owner.IsMe()) {
			PlayerManager.PlayerProcess(x => {
				x.SetCanInteract(true);
			});
		}
		
		Owner.SubCoroutine(radiusDetectCoroutine);
		const float DURATION = 30;
		// For 30 units this drops scanned players whose role is a non-suiciding Sheriff and adds
		// handlers that remove a killed player or clear the set; when it ends, the local owner
		// triggers TriggerScanAll.
		Owner.Subroutine(NetworkingManager<RoleManager>.InvokeActionForDuration(() => {
			scannedPlayers.RemoveWhere(x => {
				bool isDead = x.role is Sheriff { Suiciding: false };
				return isDead;
			});

			Owner.OnKilledPlayer += (_, _, nw) => {
				scannedPlayers.Remove(nw);
			};
			
			Owner.OnSelfKilledEvt += (x, y) => scannedPlayers.Clear();
			Owner.OnResumingSpecrole += x => scannedPlayers.Clear();
		}, null, DURATION, () => {
			if (Owner.IsMe()) Owner.TriggerScanAll();
		}));
	}

	private void RemoveSensorElements() {
		// Unity's bool conversion also treats destroyed objects as absent, and nulling the fields
		// makes repeat calls skip them.
		if (radarOperatorOverlay) {
			UnityEngine.Object.Destroy(radarOperatorOverlay.gameObject);
			radarOperatorOverlay = null;
		}
		if (radarDetectionRadius) {
			UnityEngine.Object.Destroy(radarDetectionRadius.gameObject);
			radarDetectionRadius = null;
		}
		
		PlayerManager.PlayerProcess(x => {
			GenericBlip.GetUnityObject(x, 10).SafeDestroy();
		});
		Globals.SetOpacity();
	}

	public override void OnDeath(EDeathReason deathReason = EDeathReason.None) {
		// Only the local owner cleans up on death; OnDestroy cleans up on every client.
		if (Owner.IsMe()) RemoveSensorElements();
		base.OnDeath(deathReason);
	}

	public override void OnDestroy() {
		base.OnDestroy();
		RemoveSensorElements();

		if (Owner.IsMe()) {
			// The button exists only for the local owner, so the null-conditional covers a missing
			// button.
			scanButton?.Dispose();
			scanButton = null;
		}
	}
	
	/// <summary>
	/// Example: radar at (0,0) and player at (30,40) are 50 apart, so the player counts once
	/// detectionRadius reaches 117, because 50 &lt;= 117 - 67.
	/// </summary>
	private static bool IsInDetectionRadius(Vector2 position, ref (Vector2 radarPlayerPosition, float detectionRadius) a) {
		return (a.radarPlayerPosition - position).magnitude <= (a.detectionRadius + SCAN_RADIUS_DETECTION_PADDING);
	}
}
