using System;
using Beebyte.Obfuscator;
using Handlers.CommonHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using System.Linq;
using System.Reflection;
using Managers;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using TMPro;
using UnityEngine;

namespace Objects.PlayerRoles.Bloodhaven
{
	[UnityEngine.Scripting.Preserve]
	[RegisterRole(RoleType.BHCDemonHunter)]
	public class DemonHunter : Goose, ICorruptionRole, IKillerRole
	{
		// --- CLASS VARIABLES
		// Kill feedback.
		private Color baseKillLockTextColor;
		private UIButton killButton;
		private TMP_Text killLockText;
		private DemonHunterKillState demonHunterKillState;

		// Meta
		public override string Name { get; }
		public override string SpotlightText { get; }
		public override int Difficulty => default;

		[Obfuscation(Exclude = false)]
		[ReplaceLiteralsWithName]
		// Called when role is assigned
		public override void Start()
		{
			if (!IsLocalPlayer)
				return;

			// Distribute on light and normal light bloodlust roles.
			demonHunterKillState = (DemonHunterKillState)UnityEngine.Random.Range(0, 2);

			baseKillLockTextColor = new Color(1f, 0.89f, 0.76f);

			// Text object is built locally only, so remote copies have no killLockText.
			killLockText = new GameObject("BloodHavenLockInText").AddComponent<TextMeshPro>();
			killLockText.transform.SetParent(RoleSolidCanvas);

			UpdateKillLockText();

			// Need to update text if this happens.
			MeetingManager.onMeetingEnd += UpdateKillLockText;
			OnCorruptionChanged += OnCorruptionChange;
		}

		[Obfuscation(Exclude = false)]
		[ReplaceLiteralsWithName]
		public void SetKillButtonInteractable(bool enable)
		{
			if (enable == killButton.Interactable)
				return;

			if (!enable)
				killButton.Deactivate();
			else
				killButton.Activate();
		}

		// Allows interactivity of the kill button on DH based on corruption state.
		// Also add a trigger for broadcasting an artifact event.
		[Obfuscation(Exclude = false)]
		[ReplaceLiteralsWithName]
		public override void OnReplication(params string[] replicationData)
		{
			switch (replicationData[0])
			{
			case ReplicationType.EVENT_DH_CORRUPT_KILL:

				// Broadcast scary sound.
				AudioHandler.PlaySfx(AudioHandler.RandomlyPickSfx("custom_scream_1", "custom_scream_2"));

				// They're corrupted, nothing to lock.
				if (IsCorrupted)
					return;

				// Possessed
				if (localPlayer.FindAbility(out PossessionCapacity possessionCapacity) && possessionCapacity.IsPossessed)
					return;

				// Not corrupted here, so this passes true and hides the text until the
				// unconditional update below runs.
				UpdateKillLockText(!IsCorrupted);

				// Indefinite duration.
				Killtions = 0;

				break;
			}

			// For the moment they can unlock early due to receiving an artifact.
			UpdateKillLockText();

			// Call the base's replication.
			base.OnReplication(replicationData);
		}

		#region REPLICATION ON ROUND START

		// We need to wait for the kill manager to instantiate, so we grab the kill button on round start.
		[Obfuscation(Exclude = false)]
		[ReplaceLiteralsWithName]
		public override void OnStartRound()
		{
			// Basic stuff.
			base.OnStartRound();

			if (!IsLocalPlayer)
				return;

			// Grab it this round.
			killButton = LocalPlayer.KillButtonHandler.UIButton;

			// Rebuild the text destroyed at the end of the previous round.
			if (killLockText == null)
			{
				killLockText = new GameObject("BloodHavenLockInText").AddComponent<TextMeshPro>();
				killLockText.transform.SetParent(RoleSolidCanvas);
				UpdateKillLockText();
			}

			// Sub to tick notif event.
			killButton.OnClickPre += OnKillClick;

			// Reset state to not lockedin.
			ResetLockedInKillCast();

			// Determined via local seed.
			LocalPlayer.KillLockDurationMultiplier = demonHunterKillState == DemonHunterKillState.Normal ? 2f : 1f;
		}

		#endregion

		[Obfuscation(Exclude = false)]
		[ReplaceLiteralsWithName]
		public override void OnEndRound()
		{
			// Basic OnEnd
			base.OnEndRound();

			// Checking for localPlayer is redundant (killButton is null for remote players).
			if (!IsLocalPlayer)
				return;

			killButton.OnClickPre -= OnKillClick;

			// Text is destroyed each round and rebuilt on round start.
			Destroy(killLockText.gameObject);
			killLockText = null;
		}

		[Obfuscation(Exclude = false)]
		[ReplaceLiteralsWithName]
		public override void OnEndGame()
		{
			base.OnEndGame();

			if (!IsLocalPlayer)
				return;

			if (killButton != null)
				killButton.OnClickPre -= OnKillClick;

			// Finish up the rest of the sequence required to quit the round.
			if (killLockText != null)
				Destroy(killLockText.gameObject);

			killLockText = null;
		}

		[Obfuscation(Exclude = false)]
		[ReplaceLiteralsWithName]
		private void OnKillClick()
		{
			// If the kill is denied we need to change the state of bloodlust (server side) and start corruption visibility.
			// Also, directly corrupted when kill is processed on server side.
			// If corruption is needed for other effects it's server's job to broadcast corruption visibility.
			if (IsCorrupted || (LocalPlayer.FindAbility(out PossessionCapacity possessionCapacity) && possessionCapacity.IsPossessed))
				return;

			RPCSend(true, new string[] { ReplicationType.EVENT_DH_CORRUPT_KILL });
		}

		[Obfuscation(Exclude = false)]
		[ReplaceLiteralsWithName]
		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			// Basic OnDeath
			base.OnDeath(deathReason);

			// Check for only local player.
			if (!IsLocalPlayer)
				return;

			if (killButton != null)
				killButton.OnClickPre -= OnKillClick;

			// Hide the text once dead.
			killLockText.gameObject.SetActive(false);
		}

		// Doesn't take Possession into account.
		[Obfuscation(Exclude = false)]
		[ReplaceLiteralsWithName]
		private void OnCorruptionChange(bool isCorrupted)
		{
			// Self explanatory.
			UpdateKillLockText(isCorrupted);
		}

		/*
		  ----  FUNCTIONALITY EXPLAINED  ----
		  This section will update the text color based on kill lock status. The text
		  only oscillates if the kill button is locked and the DH is NOT corrupted.
		*/

		private void UpdateKillLockTextColor()
		{
			// Give kill feedback via text color.
			if (killButton.Interactable == false && IsCorrupted == false)
			{
				// Rapid oscillation of color.
				var lerpTo = baseKillLockTextColor - new Color(0f, 0.5f, 0.5f);

				// Rapid oscilate to lerpTo ^^^
				killLockText.color = Color.Lerp(baseKillLockTextColor, lerpTo, (Mathf.Sin(Time.time * 20) + 1f) / 2f);
			}
			else if (killLockText.color != Color.white)
				killLockText.color = Color.white; // back to white.
		}

		/*
		  ----  FUNCTIONALITY EXPLAINED  ----
		  Shows or hides the kill lock text next to the kill button,
		  depending on corruption and the kill button state.
		 */

		private void UpdateKillLockText()
		{
			// Update killLock text.
			if (IsCorrupted)
				UpdateKillLockText(true);
			else if (killButton != null)
				// Turn off killButton.
				UpdateKillLockText(killButton.Interactable);
			else if (killLockText != null)
				killLockText.gameObject.SetActive(false);
		}

		private void UpdateKillLockText(bool isCorrupted)
		{
			if (killLockText == null)
				return;

			var dummyRt = killLockText.transform as RectTransform;

			// Clear button lock.
			if (isCorrupted)
			{
				killLockText.gameObject.SetActive(false);

				// Hide tick so that the button becomes interactable again.
				if (killButton != null)
					killButton.SetNotificationTick(false);

				return;
			}

			// Text is anchored to the kill icon's grandparent transform, 50 units left of it.
			var killIconRt = LocalPlayer.KillButtonHandler.KillButtonRenderer.transform.parent.parent.transform as RectTransform;

			// Update text attributes so it looks good in both fullscreen and maximized mode.
			killLockText.fontSize = Screen.currentResolution.width / 83.33f;
			killLockText.alignment = TextAlignmentOptions.Right;
			killLockText.transform.SetParent(RoleSolidCanvas);
			dummyRt.SetParent(killIconRt);
			dummyRt.anchoredPosition = new Vector2(-50f, 0f);
			dummyRt.sizeDelta = new Vector2(300f, 60f);
			killLockText.font = LanguageManager.Instance.CurrentFont.Font;
			killLockText.color = new Color(1f, 0.89f, 0.76f);

			killLockText.text = LanguageManager.Instance.GetTranslation("classic_dh_role_desc");

			// Show tick so that the buttons aren't interactable.
			killButton.SetNotificationTick();

			killLockText.gameObject.SetActive(true);
		}

		#region CORRUPTION FUNCTIONALITY

		public void OnArtifactCollected(int corruptionIncrease)
		{ }

		public void OnBecomeCorrupted()
		{
			// We know they are corrupted.
		}

		public void OnCorruptSomeone(PlayableEntity otherPlayer)
		{
			// We also know they are corrupted.
		}

		#endregion

		public bool KillTargetPredicate(PlayableEntity target)
		{
			// Only kill entities in the same room.
			if (!LocalPlayer.CurrentRoomHandler.PlayersInsideRoom.Contains(target))
			{
				return false;
			}

			return true;
		}

		public UIButton GetKillButton() => killButton;
	}
}
