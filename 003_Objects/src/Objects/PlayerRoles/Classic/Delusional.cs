/*
 * Reworks the duck kill button for the Delusional: Start swaps the icon and the hold-end handler
 * for OnKillClickNew and runs it once, and each round starts with the vote button on cooldown and
 * with reduced vision. OnKillClickNew murders an outlined target and can play a vision-clone
 * effect that carries the target's skeleton. It then starts a kill cooldown capped at 5 seconds,
 * or disables the button when the player is dead or cannot move.
 */
using System;
using DG.Tweening;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Managers;

namespace Objects.PlayerRoles.Classic
{
	[RegisterRole(RoleType.Delusional)]
	[Preserve]
	public partial class Delusional : Duck
	{
		public override string Name => "Delusional";

		public override string SpotlightText => "Sometimes you are driven to believe\nthat everyone who disagrees is lying.";

		public override int Difficulty => 3;

		public override bool HasSpotlightOverride => true;

		public override void Start()
		{
			base.Start();

			// Change Ducks' kill button for Delusionals'
			UIManager.UpdateBroadcastHoldingText(killButton);
			killButton.AddNewBroadcastConfigMods(config => {
				config.OverlayIcon = ResourceHandler.GetSprite("DelusionalKillButtonBG.png");
			});
			killButton.OnHoldEnd = OnKillClickNew;

			// Runs the handler once at start so the button begins on its capped cooldown or
			// disabled.
			OnKillClickNew();
		}

		public override void OnStartRound()
		{
			base.OnStartRound();

			VoteButton.StartCooldown();
			ReducedVision();
		}

		// Altered Duck's ReactivateKillButton since the Delusional
		// will always get a shortened cooldown
		private void ReactivateKillButtonNew(bool enable)
		{
			killButton.Enabled = enable;
			killButton.IsEnabled = enable;
			if (enable)
			{
				killButton.StartCooldown(CalculateKillCooldown());
			}
		}

		protected void OnKillClickNew()
		{
			if (!IsDead && !LocalData.DuckImpostorWin && LocalData.IsOutlineTarget(buttonTarget))
			{
				PlayableEntity target = buttonTarget.GetComponentInParent<PlayableEntity>();
				// With no braces, only the clone effect depends on this fake-task check; the
				// murder RPC below runs for any outlined target that passes the outer check.
				if (LocalData.ImpostorsKillTheirFakeTasks && LocalData.IsFakeTaskPlayer(target) && !target.IsMurdered)
				Utils.CloneGameObject(Player.MyPlayerBody.MyVision.Circle.transform.parent.gameObject, Player.MyPlayerBody.PlayerSpriteRenderer.transform, posZ: -2f, active: false, onCreated: visionClone => {
					foreach (Transform child in visionClone.transform)
					{
						// Children before the first one with a BaseVision get sorting order 1. The
						// loop stops at that child, so later children keep their order.
						if (child.GetComponent<BaseVision>())
							break;
						child.GetComponent<SpriteRenderer>().sortingOrder = 1;
					}

					visionClone.transform.DOShakePosition(0.8f, 0.005f, 50).SetLoops(-1);
					Timer.Add(new SimpleTimer(0.2f, false, () => visionClone.SetActive(true)));
					Instance.StartNewCoroutine(Lerp.Animate(1.5f, (scale) => visionClone.transform.localScale = new (1.5f - scale, 1.5f - scale, 1.5f - scale), () => {
						Instance.StartNewCoroutine(Lerp.Delay(2f, () => {
							Instance.StartNewCoroutine(Lerp.Animate(2f, (reverseScale) => visionClone.transform.localScale = new (reverseScale, reverseScale, 1f)));
							visionClone.transform.DOShakePosition(0.8f, 0.005f, 50).SetLoops(-1);
						}));
					}), 10, false);
					// The target's skeleton is moved into the clone and returned to its original
					// parent after 6.1 seconds.
					Transform skeleton = target.MyPlayerBody.transform.Find("Animator/CornValve/TheThing/Skeleton");
					skeleton.SetParent(visionClone.transform);
					skeleton.gameObject.SetActive(true);
					Timer.Add(new SimpleTimer(6.1f, false, () => skeleton.SetParent(target.transform.Find("Animator/CornValve/TheThing"))));
				});
				Player.RpcSetMurdered(target);

				if (!target.IsDead)
				{
					Player.Target = target;
				}
			}

			if (IsDead || !Player.CanMove)
			{
				ReactivateKillButtonNew(false);
				return;
			}

			// Caps the cooldown at 5: a setting of 20 seconds with decrease 2 gives ceil(20 ×
			// 0.88) = 18, so 5 is used.
			killButton.StartCooldown(Math.Min(CalculateKillCooldown(), 5));
		}

		private int CalculateKillCooldown()
		{
			int killCooldown = UnifiedSettingsHandler.MyGameSettings.KillCooldown.Value;
			float cooldownDecrease = UnifiedSettingsHandler.MyGameSettings.KillCooldownDecrease.Value;
			// Each decrease step removes 6 percent of the base cooldown, and the result is rounded
			// up.
			return Mathf.CeilToInt(killCooldown * (1 - (0.06f * cooldownDecrease)));
		}
	}
}
