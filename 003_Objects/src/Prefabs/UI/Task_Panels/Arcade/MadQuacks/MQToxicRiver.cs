/*
 * Runs the river lane of the MadQuacks panel: it spawns and moves a fixed set of floating objects,
 * keeps the player snapped onto whichever one they touch, and raises PlayerFellIn when the player
 * is in the river with nothing to ride. Awake fills two lists of free indices,
 * idleFloatingObjectIDs for floating objects and acidImageQueue for acid-pop images. Spawning
 * takes an index out of a list, and despawning or expiry puts it back. FixedUpdate does nothing
 * unless master reports GameState.InProgress, so every timer freezes outside play. The static
 * MadQuacks_IO.OnResetEvent calls OnReset, which refills both lists and hides everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks;

public class MQToxicRiver : MonoBehaviour
{
	public delegate void ToxicRiverEvent(ToxicRiverEvents toxicRiverEvent);

	public enum ToxicRiverEvents
	{
		PlayerFellIn
	}

	[Header("References")]
	[SerializeField]
	private MadQuacks_IO master;

	[SerializeField]
	private Collider2D riverArea;

	[SerializeField]
	private MQPlayerController player;

	[SerializeField]
	private MQFloatingObject[] floatingObjects;

	[SerializeField]
	private EnvironmentAnimation[] riverAnimations;

	[SerializeField]
	private Image[] acidPopImages;

	[SerializeField]
	private Sprite[] acidPopSprites;

	[Header("River Settings")]
	[SerializeField]
	private MQRange spawnFloatingObjectTimerRange;

	[SerializeField]
	private ObjectSpawnPosition[] floatingObjectsSpawnPositions;

	[SerializeField]
	private MQRange acidBubbleAnimationTimerRange;

	[SerializeField]
	private MQRange acidBubbleSpawnAreaX;

	[SerializeField]
	private MQRange acidBubbleSpawnAreaY;

	/// <summary>
	/// Backing delegate for OnToxicRiverEvent. It is null until the first handler is added, hence
	/// the null-conditional Invoke.
	/// </summary>
	private ToxicRiverEvent onToxicRiverEvent;

	/// <summary>
	/// Cycles through 0, 1, 2, 3 and selects the one stream sprite that is shown.
	/// </summary>
	private uint streamCurrentSpriteIndex;

	/// <summary>
	/// Drops by 20 each FixedUpdate. For example, a roll of 1000 lasts 50 steps before a spawn is
	/// attempted.
	/// </summary>
	private int floatingObjectSpawnTimer;

	/// <summary>
	/// Indices into floatingObjects that are hidden and free to spawn. SpawnObject always takes
	/// element 0.
	/// </summary>
	private List<byte> idleFloatingObjectIDs;

	/// <summary>
	/// Drops by 1 each FixedUpdate. At zero or below, an acid-pop image is shown if one is free.
	/// </summary>
	private int acidAnimationSpawnTimer;

	/// <summary>
	/// Indices into acidPopImages that are hidden and free to show.
	/// </summary>
	private Queue<byte> acidImageQueue;

	public event ToxicRiverEvent OnToxicRiverEvent
	{
		add
		{
			// A handler already in the invocation list is not added again, so subscribing the same
			// delegate twice still calls it once per event.
			if (onToxicRiverEvent == null || !onToxicRiverEvent.GetInvocationList().Contains(value))
			{
				onToxicRiverEvent = (ToxicRiverEvent)Delegate.Combine(onToxicRiverEvent, value);
			}
		}
		remove
		{
			onToxicRiverEvent = (ToxicRiverEvent)Delegate.Remove(onToxicRiverEvent, value);
		}
	}

	private void Awake()
	{
		try
		{
			MadQuacks_IO.OnResetEvent += OnReset;
			floatingObjectSpawnTimer = UnityEngine.Random.Range(spawnFloatingObjectTimerRange.min, spawnFloatingObjectTimerRange.max);
			idleFloatingObjectIDs = new List<byte>();
			// Loops downwards, so the idle list ends up as [n-1, ..., 0]. With 3 objects it is [2,
			// 1, 0], and object 2 spawns first. Each ID equals the array index, so
			// OnFloatingObjectEvent can index floatingObjects directly.
			for (int objectIndex = floatingObjects.Length - 1; objectIndex >= 0; objectIndex--)
			{
				floatingObjects[objectIndex].SetID((byte)objectIndex);
				floatingObjects[objectIndex].OnFloatingObjectEvent += OnFloatingObjectEvent;
				floatingObjects[objectIndex].gameObject.SetActive(value: false);
				idleFloatingObjectIDs.Add((byte)objectIndex);
			}
			acidAnimationSpawnTimer = UnityEngine.Random.Range(acidBubbleAnimationTimerRange.min, acidBubbleAnimationTimerRange.max);
			acidImageQueue = new Queue<byte>();
			for (int imageIndex = acidPopImages.Length - 1; imageIndex >= 0; imageIndex--)
			{
				acidImageQueue.Enqueue((byte)imageIndex);
			}
		}
		catch (Exception ex)
		{
			// The exception is logged and swallowed, so any setup after the failing step is left
			// undone.
			ProjectContext.GetLogger().LogError("msg: {" + ex.Message + "}; stack trace: {" + ex.StackTrace + "}", LogOption.NoStacktrace);
		}
	}

	private void OnEnable()
	{
		// Re-rolls the spawn timer on every enable, which replaces the value Awake rolled.
		UpdateSpawnFloatingObjectTimer();
	}

	private void FixedUpdate()
	{
		try
		{
			if (master.GameSystemState == MadQuacks_IO.GameState.InProgress)
			{
				for (int objectIndex = floatingObjects.Length - 1; objectIndex >= 0; objectIndex--)
				{
					if (floatingObjects[objectIndex].IsActive())
					{
						floatingObjects[objectIndex].UpdateMoveTimer();
						floatingObjects[objectIndex].MoveFloatingObject();
					}
				}
				// The river check runs only when the player is not already riding an object.
				// CheckForPlayerInRiver repeats that test itself.
				if (!CheckForPlayerOnFloatingObject())
				{
					CheckForPlayerInRiver();
				}
				floatingObjectSpawnTimer -= 20;
				// The timer is re-rolled only after a successful spawn. If no object is idle,
				// SpawnObject returns byte.MaxValue, the timer stays at zero or below, and a spawn
				// is retried every step until DespawnObject frees one.
				if (floatingObjectSpawnTimer <= 0 && SpawnObject() != byte.MaxValue)
				{
					UpdateSpawnFloatingObjectTimer();
				}
				for (int animationIndex = riverAnimations.Length - 1; animationIndex >= 0; animationIndex--)
				{
					riverAnimations[animationIndex].UpdateAnimation();
				}
				for (int imageIndex = acidPopImages.Length - 1; imageIndex >= 0; imageIndex--)
				{
					if (acidPopImages[imageIndex].gameObject.activeSelf)
					{
						// A visible acid image sinks 1 unit per step. Once it reaches y of -100 or
						// below, it is hidden and its index is queued again.
						acidPopImages[imageIndex].transform.localPosition += Vector3.down;
						if (acidPopImages[imageIndex].transform.localPosition.y <= -100f)
						{
							acidPopImages[imageIndex].gameObject.SetActive(value: false);
							acidImageQueue.Enqueue((byte)imageIndex);
						}
					}
				}
				UpdateRiverStreamSprite();
				UpdateAcidAnimationTimer();
			}
		}
		catch (Exception ex)
		{
			ProjectContext.GetLogger().LogError("msg: {" + ex.Message + "}; stack trace: {" + ex.StackTrace + "}", LogOption.NoStacktrace);
		}
	}

	/// <summary>
	/// Restores the state Awake built: a fresh spawn timer, all objects hidden and idle, stream
	/// index 0, a refilled acid queue, and reset river animations.
	/// </summary>
	private void OnReset()
	{
		floatingObjectSpawnTimer = UnityEngine.Random.Range(spawnFloatingObjectTimerRange.min, spawnFloatingObjectTimerRange.max);
		idleFloatingObjectIDs.Clear();
		for (int objectIndex = floatingObjects.Length - 1; objectIndex >= 0; objectIndex--)
		{
			floatingObjects[objectIndex].gameObject.SetActive(value: false);
			idleFloatingObjectIDs.Add((byte)objectIndex);
		}
		streamCurrentSpriteIndex = 0u;
		acidAnimationSpawnTimer = UnityEngine.Random.Range(acidBubbleAnimationTimerRange.min, acidBubbleAnimationTimerRange.max);
		acidImageQueue.Clear();
		for (int imageIndex = acidPopImages.Length - 1; imageIndex >= 0; imageIndex--)
		{
			acidImageQueue.Enqueue((byte)imageIndex);
		}
		for (int animationIndex = riverAnimations.Length - 1; animationIndex >= 0; animationIndex--)
		{
			riverAnimations[animationIndex].ResetAnimation();
		}
		for (int imageIndex = acidPopImages.Length - 1; imageIndex >= 0; imageIndex--)
		{
			acidPopImages[imageIndex].gameObject.SetActive(value: false);
		}
	}

	private void UpdateSpawnFloatingObjectTimer()
	{
		floatingObjectSpawnTimer = UnityEngine.Random.Range(spawnFloatingObjectTimerRange.min, spawnFloatingObjectTimerRange.max);
	}

	/// <summary>
	/// Returns the spawned object's index, or byte.MaxValue when nothing is idle or an exception is
	/// logged. With skipSettingTransform true, the object reappears with its last position and
	/// physics state.
	/// </summary>
	private byte SpawnObject(bool skipSettingTransform = false)
	{
		try
		{
			if (idleFloatingObjectIDs.Count == 0)
			{
				return byte.MaxValue;
			}
			if (!skipSettingTransform)
			{
				// The int overload excludes the max, so this picks 0 to 4, and
				// floatingObjectsSpawnPositions needs at least 5 entries.
				int index = UnityEngine.Random.Range(0, 5);
				Vector2 position = floatingObjectsSpawnPositions[index].position;
				Vector2 spawnPosition = new Vector2(position.x, position.y);
				spawnPosition = CheckSpawnPosition(spawnPosition);
				floatingObjects[idleFloatingObjectIDs[0]].transform.localPosition = spawnPosition;
				Rigidbody2D body = floatingObjects[idleFloatingObjectIDs[0]].GetComponent<Rigidbody2D>();
				// direction.z is used as the body's rotation in degrees. Velocity and spin are
				// cleared so that motion from an earlier run does not carry over.
				body.rotation = floatingObjectsSpawnPositions[index].direction.z;
				body.velocity = Vector2.zero;
				body.angularVelocity = 0f;
			}
			floatingObjects[idleFloatingObjectIDs[0]].gameObject.SetActive(value: true);
			byte result = idleFloatingObjectIDs[0];
			idleFloatingObjectIDs.RemoveAt(0);
			return result;
		}
		catch (Exception ex)
		{
			ProjectContext.GetLogger().LogError("msg: {" + ex.Message + "}; stack trace: {" + ex.StackTrace + "}", LogOption.NoStacktrace);
		}
		return byte.MaxValue;
	}

	/// <summary>
	/// If an active object lies within 64 units of the candidate (4096 is 64 squared), the
	/// candidate moves 256 units along y and is checked again recursively. It moves up when that
	/// object's world y is at least 0, and down otherwise. A candidate inside a middle barrier or
	/// vehicle collider is returned unchanged. Example: candidate (0, 100) and an object at (30,
	/// 120) give 900 + 400 = 1300 &lt; 4096, so the next candidate is (0, 356) when moving up.
	/// </summary>
	private Vector2 CheckSpawnPosition(Vector2 spawnPosition)
	{
		foreach (MQFloatingObject floatingObject in floatingObjects)
		{
			if (floatingObject.IsActive())
			{
				Vector2 point = floatingObject.transform.localPosition;
				if ((point - spawnPosition).sqrMagnitude < 4096f)
				{
					foreach (MQMiddleBarrier middleBarrier in master.GetMiddleBarriers())
					{
						if (middleBarrier.GetCollider().OverlapPoint(spawnPosition))
						{
							return spawnPosition;
						}
					}
					foreach (MQVehicle vehicle in master.GetVehicles())
					{
						if (vehicle.GetCollider().OverlapPoint(spawnPosition))
						{
							return spawnPosition;
						}
					}
					spawnPosition = ((!(floatingObject.transform.position.y >= 0f)) ? CheckSpawnPosition(new Vector2(spawnPosition.x, spawnPosition.y - 256f)) : CheckSpawnPosition(new Vector2(spawnPosition.x, spawnPosition.y + 256f)));
					// Only the first nearby object is handled here; the recursive call checks the
					// new candidate against all of them.
					break;
				}
			}
		}
		return spawnPosition;
	}

	/// <summary>
	/// Unlike SpawnObject, this sets neither rotation nor velocity, and it skips the overlap check.
	/// x is a random int within half of |x| on either side of the base point, and y sits |y|/2
	/// below it. Example: base (200, -80) gives x in [100, 300) and y = -120.
	/// </summary>
	private void SpawnObjectInRandomSpot()
	{
		try
		{
			if (idleFloatingObjectIDs.Count != 0)
			{
				MQFloatingObject floatingObject = floatingObjects[idleFloatingObjectIDs[0]];
				int index = UnityEngine.Random.Range(0, 5);
				Vector2 position = floatingObjectsSpawnPositions[index].position;
				float sizeX = Math.Abs(position.x);
				int randomX = UnityEngine.Random.Range((int)(position.x - sizeX * 0.5f), (int)(position.x + sizeX * 0.5f));
				float sizeY = Math.Abs(position.y);
				floatingObject.transform.localPosition = new Vector2(randomX, (int)(position.y - sizeY * 0.5f));
				floatingObject.gameObject.SetActive(value: true);
				idleFloatingObjectIDs.RemoveAt(0);
			}
		}
		catch (Exception ex)
		{
			ProjectContext.GetLogger().LogError("msg: {" + ex.Message + "}; stack trace: {" + ex.StackTrace + "}", LogOption.NoStacktrace);
		}
	}

	private void DespawnObject(byte objectID)
	{
		floatingObjects[objectID].gameObject.SetActive(value: false);
		// The freed ID goes to the end of the idle list, so other idle objects spawn before this
		// one is reused.
		idleFloatingObjectIDs.Add(objectID);
		// Assumes riverAnimations holds at least four entries.
		riverAnimations[0].PlayAnimation();
		riverAnimations[1].PlayAnimation();
		riverAnimations[2].PlayAnimation();
		riverAnimations[3].PlayAnimation();
	}

	/// <summary>
	/// Besides returning true, this moves the player onto the first active object, from the highest
	/// index down, whose collider touches the player's.
	/// </summary>
	private bool CheckForPlayerOnFloatingObject()
	{
		if (player.GetState() != MQPlayerController.PlayerStates.Active)
		{
			return false;
		}
		for (int objectIndex = floatingObjects.Length - 1; objectIndex >= 0; objectIndex--)
		{
			if (floatingObjects[objectIndex].IsActive() && floatingObjects[objectIndex].GetCollider().IsTouching(player.GetCollider()))
			{
				UpdatePlayerPosition(floatingObjects[objectIndex]);
				return true;
			}
		}
		return false;
	}

	private void UpdatePlayerPosition(MQFloatingObject floatingObject)
	{
		Vector2 objectUp = (floatingObject.transform.rotation * Vector2.up).normalized;
		Vector2 playerPosition = player.transform.localPosition;
		Vector2 objectCenter = floatingObject.transform.localPosition;
		// Above world y 0, a probe walks from the object's centre away from the player in growing
		// steps (4, 8, 12, ... so at 4, 12, 24, ...) until it leaves the collider. The player is
		// then placed there, pushed along the object's up axis by the spawn point's y.
		if (floatingObject.transform.position.y >= 0f)
		{
			Vector2 awayFromPlayer = (objectCenter - playerPosition).normalized;
			Vector2 probe = objectCenter;
			float step = 4f;
			while (floatingObject.GetCollider().OverlapPoint(probe))
			{
				probe += awayFromPlayer * step;
				step += 4f;
			}
			playerPosition = probe + objectUp * floatingObject.GetPlayerSpawnPoint().y;
		}
		else
		{
			// Vector2.Angle is unsigned (0 to 180). The player's offset from the centre is split
			// into sin and cos parts against the object's up axis. While the player point is
			// inside the collider, both parts shrink by growing steps of 8, 16, 24, and so on.
			float angle = Vector2.Angle(objectUp, playerPosition - objectCenter);
			float radians = angle * ((float)Math.PI / 180f);
			float offsetX = (float)Math.Sin(radians) * Vector2.Distance(objectCenter, playerPosition);
			float offsetY = (float)Math.Cos(radians) * Vector2.Distance(objectCenter, playerPosition);
			int step = 8;
			while (true)
			{
				if (floatingObject.GetCollider().OverlapPoint(playerPosition))
				{
					offsetX -= (float)step * (float)Math.Sin(radians);
					offsetY -= (float)step * (float)Math.Cos(radians);
					step += 8;
					playerPosition = new Vector2(objectCenter.x + offsetX, objectCenter.y + offsetY);
				}
				else
				{
					step = 8;
					Vector2 probe = floatingObject.transform.localPosition;
					if (!floatingObject.GetCollider().OverlapPoint(playerPosition))
					{
						// The probe starts at the object's centre and climbs along the up axis in
						// half-steps (4, 8, 12, ...) until it lies inside the collider. The player
						// is then moved toward the probe by the spawn point's y.
						while (!floatingObject.GetCollider().OverlapPoint(probe))
						{
							probe += objectUp * ((float)step * 0.5f);
							step += 8;
						}
						playerPosition = playerPosition + (probe - playerPosition).normalized * floatingObject.GetPlayerSpawnPoint().y;
					}
					else
					{
						playerPosition = new Vector2(objectCenter.x + offsetX + objectUp.x * floatingObject.GetPlayerSpawnPoint().y, objectCenter.y + offsetY + objectUp.y * floatingObject.GetPlayerSpawnPoint().y);
					}
					break;
				}
			}
		}
		player.transform.localPosition = playerPosition;
		player.gameObject.SetActive(value: true);
	}

	private void CheckForPlayerInRiver()
	{
		// The player is treated as fallen in when Active, not on a floating object, and either
		// ConditionalCheckInRiver is true or the player's collider is not touching riverArea.
		// Handlers run before the player is hidden.
		if (player.GetState() == MQPlayerController.PlayerStates.Active && (player.ConditionalCheckInRiver() || !riverArea.IsTouching(player.GetCollider())) && !CheckForPlayerOnFloatingObject())
		{
			onToxicRiverEvent?.Invoke(ToxicRiverEvents.PlayerFellIn);
			player.gameObject.SetActive(value: false);
		}
	}

	private void UpdateRiverStreamSprite()
	{
		streamCurrentSpriteIndex++;
		// The index runs 1, 2, 3, 0. Any stream sprites at index 4 or above are never shown.
		if (streamCurrentSpriteIndex >= 4)
		{
			streamCurrentSpriteIndex = 0u;
		}
		GameObject[] riverStreamSprites = master.GetRiverStreamSprites();
		for (int i = riverStreamSprites.Length - 1; i >= 0; i--)
		{
			riverStreamSprites[i].SetActive(i == streamCurrentSpriteIndex);
		}
	}

	private void OnFloatingObjectEvent(MQFloatingObject.FloatingObjectEvents floatingObjectEvent, byte objectID)
	{
		switch (floatingObjectEvent)
		{
		// Objects leaving the river return to the idle list; any other event is ignored.
		case MQFloatingObject.FloatingObjectEvents.HitRightSide:
		case MQFloatingObject.FloatingObjectEvents.HitMapEdge:
			DespawnObject(objectID);
			break;
		}
	}

	private void UpdateAcidAnimationTimer()
	{
		acidAnimationSpawnTimer--;
		if (acidAnimationSpawnTimer <= 0)
		{
			if (acidImageQueue.Count > 0)
			{
				StartCoroutine(SpawnAcidAnimation(acidImageQueue.Dequeue()));
			}
			// The timer is re-rolled even when no image was free, so that bubble is skipped rather
			// than delayed.
			acidAnimationSpawnTimer = UnityEngine.Random.Range(acidBubbleAnimationTimerRange.min, acidBubbleAnimationTimerRange.max);
		}
	}

	private IEnumerator SpawnAcidAnimation(byte acidIndex)
	{
		Image acidPopImage = acidPopImages[acidIndex];
		acidPopImage.overrideSprite = acidPopSprites[UnityEngine.Random.Range(0, acidPopSprites.Length)];
		acidPopImage.transform.localPosition = GenerateRandomAcidPoint();
		acidPopImages[acidIndex].gameObject.SetActive(value: true);
		// Real-time waits ignore Time.timeScale. The image stays up for 1 to 1.2 seconds, then is
		// hidden and its index queued again.
		yield return new WaitForSecondsRealtime(1f);
		yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(0f, 0.2f));
		acidPopImages[acidIndex].gameObject.SetActive(value: false);
		acidImageQueue.Enqueue(acidIndex);
	}

	private Vector2 GenerateRandomAcidPoint()
	{
		// The int overloads exclude max, so x falls in [min, max-1], and the same holds for y.
		return new Vector2(UnityEngine.Random.Range(acidBubbleSpawnAreaX.min, acidBubbleSpawnAreaX.max), UnityEngine.Random.Range(acidBubbleSpawnAreaY.min, acidBubbleSpawnAreaY.max));
	}
}
