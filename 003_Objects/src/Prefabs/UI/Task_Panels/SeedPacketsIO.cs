/*
 * Runs a drag-and-drop matching panel where the player grabs one of three seed packets with mouse
 * or gamepad, drags it inside the padded main frame, and releases it over a drop target. Update
 * moves the grabbed packet each frame. ReleasePacket sends the packet back to its home slot and
 * compares a letter in its name with one in the active target's name. Matches count only after all
 * three packets have been released since the panel was enabled, and three counted matches send the
 * panel's game event. OnEnable resets this state each time the panel opens.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using static GamepadCursor;
using Photon.Pun;
using Prefabs.UI.Task_Panels.Common;
using Systems.SFX_Management;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
	public class SeedPacketsIO : TaskPanel, IGamepadCursor
	{
		[SerializeField] private Canvas canvas;
		[SerializeField] private float padding;
		[SerializeField]
		private RectTransform mainFrame; // Target container with specified aspect ratio

		private float posX;
		private float posY;
		private float duration;

		/// <summary>
		/// Rect of the packet being dragged; GrabPacket sets it, and it still points at the last
		/// packet after a release.
		/// </summary>
		private RectTransform dragItemRct;
		private bool draggingItem;

		[SerializeField] int listCount;
		[SerializeField] int listIterations;
		[SerializeField] GameObject seedPackParent;
		[SerializeField] Sprite[] seedSprites;
		[SerializeField] Image[] seedImages;
		[SerializeField] Image[] targetImages;
		[SerializeField] GameObject[] seedPods;
		[SerializeField] GameObject[] dropTargets;
		[SerializeField] AudioClip[] sfx;
		GameObject activeTarget;
		/// <summary>
		/// goingHome[i] turns true when packet A, B or C (index 0, 1, 2) is released; ReleasePacket
		/// counts matches only once all three are true.
		/// </summary>
		bool[] goingHome;
		bool[] goingTarget;
		Vector2[] homePositions;
		int winCount;
		/// <summary>
		/// Release time per packet slot, in real seconds since startup; OnEnable sizes it to
		/// listCount.
		/// </summary>
		float[] releaseTimes;
		List<int> selectionList;
		List<int> randomList;

		[SerializeField] private GamepadCursor gamepadCursor;

		private readonly ProjectLogger _logger = ProjectContext.GetLogger();

		/// <summary>The gamepad in use; none while the player has no gamepad.</summary>
		private static UnityEngine.InputSystem.Gamepad activeGamepad => UnityEngine.InputSystem.Gamepad.current;

		/// <summary>One packet image goes from the list for each match made, so the list shows the packets left.</summary>
		private void ReduceSeedPackets()
		{
			// Hides every image whose index is below winCount: with winCount 2, images 0 and 1 are
			// hidden and the rest stay shown.
			for (var i = 0; i < seedImages.Length; i++)
				seedImages[i].gameObject.SetActive(i >= winCount);
		}

		protected override void Awake()
		{
			// Home positions are read once from the pods' anchored positions as they stand on
			// wake, before anything moves them.
			SetHomePositions();
		}

		protected override void OnEnable()
		{
			var localPlayer = PhotonNetwork.LocalPlayer;

			for (var i = 0; i < seedImages.Length; i++)
			{
				// Every packet and target image uses the local player's sprite, so seedSprites
				// needs an entry at the highest actor number, and targetImages must be at least as
				// long as seedImages.
				seedImages[i].sprite = seedSprites[localPlayer.ActorNumber];
				targetImages[i].sprite = seedSprites[localPlayer.ActorNumber];
			}

			MoveSeedPodsHome();
			ResetBools();
			GenerateRandomLists();
			winCount = 0;
			// ReleasePacket writes releaseTimes at indices 0 to 2, so listCount must be at least
			// 3.
			releaseTimes = new float[listCount];
		}

		private void OnDisable()
		{
			// The gamepad cursor is turned off on close only when GetGamepadDisableAtEnd reports
			// true.
			if (!GetGamepadDisableAtEnd())
				return;

			gamepadCursor.DisableCursor();
		}

		private void MoveSeedPodsHome()
		{
			foreach (var pod in seedPods)
			{
				// GrabPacket turns raycast blocking off while a packet is dragged; this turns it
				// back on for every pod.
				pod.GetComponent<CanvasGroup>().blocksRaycasts = true;
				pod.GetComponent<ImageFade>().enabled = false;
				// Pods return to the anchored origin rather than to homePositions, with the
				// ImageFade component switched off and alpha put back to 1.
				pod.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

				var podImage = pod.GetComponent<Image>();
				podImage.color = new Color(podImage.color.r, podImage.color.g, podImage.color.b, 1f);
			}

			foreach (var target in dropTargets)
				target.GetComponent<SeedTargetIO>().enabled = true;
		}

		private void Update()
		{
			if (activeGamepad is not null)
			{
				// Submit while carrying a packet drops it, and only if the event system has a
				// selected object. This branch is tested before the grab branch, so one press
				// never drops and grabs in the same frame.
				if (Input.GetButtonDown("Submit") && gamepadCursor.ObjectBeingDragged)
				{
					if (gamepadCursor.EventSystem.currentSelectedGameObject != null)
						ReleasePacket(gamepadCursor.ObjectBeingDragged);
				}
				else if (Input.GetButtonDown("Submit") && gamepadCursor.ObjectHovered && gamepadCursor.ObjectHovered.GetComponentInParent<SeedPacketIO>() != null)
				{
					// The hovered object may be a child of the packet, so the grab takes the
					// SeedPacketIO found above it; the cursor shows a closed hand until Submit is
					// let go.
					GrabPacket(gamepadCursor.ObjectHovered.GetComponentInParent<SeedPacketIO>().gameObject);
					DynamicGamepadCursorManager.SetPointerImageOverride("CursorClosedHand");
				}
				else if (Input.GetButtonUp("Submit"))
				{
					// Releasing Submit drops the closed-hand override and redraws the cursor
					// image.
					DynamicGamepadCursorManager.RemovePointerImageOverride();
					DynamicGamepadCursorManager.UpdatePointerImage();
				}
			}

			// draggingItem is tested first, so dragItemRct, which is null until the first grab, is
			// not read before then.
			if (!draggingItem || !dragItemRct.gameObject.activeSelf)
				return;

			// Follows the gamepad cursor when it exists and is active, and the mouse otherwise;
			// ClampedDrag keeps the packet inside the frame.
			dragItemRct.position = ClampedDrag(gamepadCursor && gamepadCursor.isActiveAndEnabled ? (Vector3)gamepadCursor.GetPosition() : Input.mousePosition);
		}

		private void CheckWinCondition()
				=> gameObject.SendGameEvent();

		/// <summary>
		/// Example: an 800 by 600 frame with padding 50 keeps the local point within x -350..350
		/// and y -250..250 before it is turned back into a world position.
		/// </summary>
		private Vector2 ClampedDrag(Vector3 pos)
		{
			// Convert screen space mouse position to local space of the target rect
			RectTransformUtility.ScreenPointToLocalPointInRectangle(mainFrame, pos, canvas.worldCamera, out var localPoint);

			// Get the half-size of the target rect (in local space)
			var halfSize = new Vector2(mainFrame.rect.width * 0.5f, mainFrame.rect.height * 0.5f);

			// Clamp the local point to the bounds of the target rect with padding
			localPoint.x = Mathf.Clamp(localPoint.x, -halfSize.x + padding, halfSize.x - padding);
			localPoint.y = Mathf.Clamp(localPoint.y, -halfSize.y + padding, halfSize.y - padding);

			// Convert clamped local point back to world space for dragging
			var clampedWorld = mainFrame.TransformPoint(localPoint);
			return clampedWorld;
		}

		public void GrabPacket(GameObject packet)
		{
			// Raycasts are turned off on the grabbed packet so the pointer can reach the drop
			// target under it while dragging.
			dragItemRct = packet.GetComponent<RectTransform>();
			draggingItem = true;
			packet.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}

		public void ReleasePacket(GameObject packet)
		{
			draggingItem = false;
			var packetRect = packet.GetComponent<RectTransform>();
			var packetPos = packetRect.position;
			// activeTarget, whatever SetActiveTarget last stored, is read once here so every step
			// below sees the same target.
			var currentTarget = activeTarget;

			if (currentTarget != null)
			{
				var targetRectTarget = currentTarget.GetComponent<RectTransform>();
				var targetRect = targetRectTarget.rect;
				var targetPos = targetRectTarget.position;
				var targetZ = targetPos.z;

				// Get local position of the packet relative to the target's rect transform
				RectTransformUtility.ScreenPointToLocalPointInRectangle(targetRectTarget, packetPos, canvas.worldCamera, out var localPoint);

				// Define bounds for the target rect
				var min = new Vector2(-targetRect.width * 0.5f, -targetRect.height * 0.5f);
				var max = new Vector2(targetRect.width * 0.5f, targetRect.height * 0.5f);

				// Either branch clamps to the target's half-size on both sides, so the packet
				// lands inside the target rect.
				var localX = packetPos.x >= targetPos.x
						? Mathf.Clamp(localPoint.x, min.x, max.x)
						: Mathf.Clamp(localPoint.x, -max.x, -min.x);

				var localY = packetPos.y >= targetPos.y
						? Mathf.Clamp(localPoint.y, min.y, max.y)
						: Mathf.Clamp(localPoint.y, -max.y, -min.y);

				var localClamped = new Vector2(localX, localY);

				// Convert back to world position
				var finalWorld = targetRectTarget.TransformPoint(localClamped);
				packetRect.position = new Vector3(finalWorld.x, finalWorld.y, targetZ - 100f); // bring it forward into view
			}

			// checkCounter counts only a match made by this release; it is added to winCount
			// further down.
			var checkCounter = 0;

			// The character at index 19 of the packet's name picks slot A, B or C, and the
			// target's name must hold the same letter at index 15. Packet names therefore need at
			// least 20 characters and target names at least 16. In each case the packet goes back
			// to its home anchored position, replacing the snapped position set above, and is
			// marked as released.
			switch (packet.name[19])
			{
				case 'A':
					packetRect.anchoredPosition = homePositions[0];
					releaseTimes[0] = Time.realtimeSinceStartup;
					goingHome[0] = true;

					if (currentTarget != null && (currentTarget.name[15] == 'A'))
						goingTarget[0] = true;
					break;

				case 'B':
					packetRect.anchoredPosition = homePositions[1];
					releaseTimes[1] = Time.realtimeSinceStartup;
					goingHome[1] = true;

					if (currentTarget != null && (currentTarget.name[15] == 'B'))
						goingTarget[1] = true;
					break;

				case 'C':
					packetRect.anchoredPosition = homePositions[2];
					releaseTimes[2] = Time.realtimeSinceStartup;
					goingHome[2] = true;

					if (currentTarget != null && (currentTarget.name[15] == 'C'))
						goingTarget[2] = true;
					break;
			}

			var targetName = currentTarget ? currentTarget.name : "None";

			if (currentTarget != null)
			{
				_logger.Log($"Matching pieces, packet: {packet.name}, target: {targetName}");

				// A matching letter adds one to checkCounter; a packet whose name holds any other
				// letter matches nothing.
				switch (packet.name[19])
				{
					case 'A' when currentTarget.name[15] == 'A':
						checkCounter++;
						goingHome[0] = true;
						goingTarget[0] = false;
						break;

					case 'B' when currentTarget.name[15] == 'B':
						checkCounter++;
						goingHome[1] = true;
						goingTarget[1] = false;
						break;

					case 'C' when currentTarget.name[15] == 'C':
						checkCounter++;
						goingHome[2] = true;
						goingTarget[2] = false;
						break;
				}
			}

			// Until all three packets have been released at least once since OnEnable, the method
			// stops here, so a match made before then is not counted.
			foreach (var isGoingHome in goingHome)
				if (!isGoingHome)
					return;

			// Once past that check, each release puts all pods home and re-enables the drop
			// targets.
			MoveSeedPodsHome();

			// Packet images are hidden only when this release made a match, one for each counted
			// match.
			if (checkCounter > 0)
			{
				winCount += checkCounter;
				ReduceSeedPackets();
			}

			// Example: three counted matches bring winCount to 3 and send the game event; each
			// later release that gets past the check above sends it again.
			if (winCount >= 3)
				CheckWinCondition();
		}

		private void SetHomePositions()
		{
			// One home position per pod, in the same order as seedPods; ReleasePacket reads
			// indices 0 to 2.
			homePositions = new Vector2[seedPods.Length];

			for (var i = 0; i < homePositions.Length; i++)
				homePositions[i] = seedPods[i].GetComponent<RectTransform>().anchoredPosition;
		}

		private void GenerateRandomLists()
		{
			selectionList = new List<int>();
			randomList = new List<int>();
			var rng = new System.Random();

			// selectionList ends up holding listIterations random picks from 0 to listCount - 1,
			// with repeats allowed: with listCount 3 and listIterations 5 it could read 2, 0, 2,
			// 1, 0.
			for (var i = 0; i < listCount; i++)
				selectionList.Add(i);

			for (var i = 0; i < listIterations; i++)
				randomList.Add(rng.Next(0, selectionList.Count));

			var tmpList = new List<int>(selectionList);
			selectionList.Clear();

			// tmpList[index] equals index here, so listCount must be above zero whenever
			// listIterations is.
			foreach (var index in randomList)
				selectionList.Add(tmpList[index]);
		}

		private void ResetBools()
		{
			// Both flag arrays hold three entries, one per packet letter.
			goingHome = new bool[3] { false, false, false };
			goingTarget = new bool[3] { false, false, false };
		}

		/// <summary>
		/// Stores the drop target that ReleasePacket will test against; passing null clears it.
		/// </summary>
		public void SetActiveTarget(GameObject target)
			=> activeTarget = target;

		public void OnGamepadConnected() { }

		public void OnGamepadDisconnected(bool closingPanel) { }
	}
}
