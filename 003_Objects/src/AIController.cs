/*
 * Base behaviour for networked AI entities. Spawn and Despawn toggle the spawned flag, and Despawn
 * can also play the despawn effect, unregister the entity and have the raycast manager rebuild
 * paths for its room. Movement starts in NextPosition: on the owning client it either builds a
 * five-point detour toward the target AI or steps straight at the given point, and it hands off to
 * MoveTowards, which scales the speed and writes the rigidbody. FixedUpdate then reconciles the
 * rigidbody with lastPosition, the smoothed position both paths share, in different ways for
 * owning and non-owning clients. Static Bézier helpers turn a position into a progress ratio along
 * a curve.
 */
using System;
using System.Collections.Generic;
using GooseGoosePlugin.Engine.AI;
using Handlers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Managers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public partial class AIController : PlayableEntity, IPetOwner
{
	protected const float CST_MIN_DELTA_TO_RUN = 0.005f;

	protected const float CST_RIGIDBODY_STOP_LIMIT = 0.3f;

	[Separator("Network", true)]
	[SerializeField]
	private bool useNetworkDistanceActivator;

	/// <summary>
	/// When above zero, the owning client checks other players' distances in FixedUpdate whenever
	/// the entity is outside the fog-of-war view and its photon view is not visible; zero turns
	/// that check off.
	/// </summary>
	[SerializeField]
	[PositiveValueOnly]
	private float networkDistanceActivator;

	/// <summary>
	/// Threshold for networkShiftFix on non-owning clients: at or above it lastPosition follows the
	/// rigidbody, below it the rigidbody is held at lastPosition.
	/// </summary>
	[SerializeField]
	[Range(0f, 1f)]
	private float networkShiftLimit;

	/// <summary>
	/// Decays by Time.deltaTime toward zero in FixedUpdate on non-owning clients; this code only
	/// ever lowers it.
	/// </summary>
	[SerializeField]
	[Range(0f, 1f)]
	private float networkShiftFix;

	[Separator("Sound", true)]
	[SerializeField]
	protected AudioSource doorBashAudioSource;

	/// <summary>
	/// Smoothed position shared by FixedUpdate, MoveTowards and NextPosition; SetPosition resets it
	/// to the clamped rigidbody position.
	/// </summary>
	protected Vector2 lastPosition;

	/// <summary>
	/// Candidate path points built by NextPosition; null means the entity steps straight toward the
	/// given point.
	/// </summary>
	protected Vector2[] currentTargetPositions;

	/// <summary>
	/// Null or empty means no target, which is what HasTarget checks.
	/// </summary>
	protected string targetId;

	[SerializeField]
	protected EAIEntityType type;

	/// <summary>
	/// Second effect handed, after Poof, to the despawn coroutine in DespawnEffect.
	/// </summary>
	protected EAnimatedEffect despawnEffect;

	protected float speed;

	/// <summary>
	/// Multiplies the movement step in MoveTowards; zero makes every step zero.
	/// </summary>
	protected float speedGlobalModifier;

	protected bool canBeSpectate;

	private AIEntityPropertiesData properties;

	public AIEntityPropertiesData Properties
	{
		get
		{
			return this.properties;
		}
	}

	public override bool CanBeSpectated
	{
		get
		{
			return this.canBeSpectate;
		}
	}

	/// <summary>
	/// Only marks the entity spawned; overrides do their own setup and call this.
	/// </summary>
	public virtual void Spawn(AIEntityData _data, Vector2 _spawnPosition, float _speed, bool _canBeSpectate, EAnimatedEffect _despawnEffect, AIEntityPropertiesData _propertiesData, CosmeticsData _cosmetics)
	{
		spawned = true;
	}

	public virtual void Despawn(EAIStopReason _stopReason, bool _stopEffect)
	{
		spawned = false;
		if (_stopEffect)
		{
			this.DespawnEffect();
		}
		// NONE and DEAD remove the entity from the player registry; DEAD also triggers the path
		// rebuild below.
		bool mustUnregister = _stopReason == EAIStopReason.NONE || _stopReason == EAIStopReason.DEAD;
		if (mustUnregister)
		{
			base.UnregisterPlayer();
		}
		// After these reasons the entity is marked not reachable by raycast and the important
		// paths of its room are rebuilt.
		bool mustRecalculatePaths = _stopReason == EAIStopReason.TARGET_ERROR || _stopReason == EAIStopReason.DEAD || _stopReason == EAIStopReason.PLAYER_UPGRADE;
		if (mustRecalculatePaths)
		{
			this.raycastAccessible = false;
			Managers.InstanceManager.RaycastManager.RecalculateImportantPaths(base.GetRoomID());
		}
	}

	public override void TurnIntoGhost(EDeathReason deathReason = EDeathReason.None)
	{
		// Only the owner edits the session's alive and spectatable lists; every client plays the
		// despawn effect.
		bool photonMine = this.photonView.IsMine;
		if (photonMine)
		{
			Managers.InstanceManager.GameSessionManager.RemoveEntityFromAlivePlayersList(base.UserID);
			Managers.InstanceManager.GameSessionManager.RemoveEntityFromCanBeSpectatedList(base.UserID);
		}
		this.DespawnEffect();
	}

	public void UpdateGlobalModifiers(float _speedModifier)
	{
		this.speedGlobalModifier = _speedModifier;
	}

	public virtual void OnContact(AIEntityData _data, string _targetId)
	{
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		bool photonMine = this.photonView.IsMine;
		if (photonMine)
		{
			// Inside the fog-of-war view the entity is made visible and no position correction
			// happens this step.
			bool isInVision = FogOfWar.Instance.IsPointInsideView(base.Rigidbody.position);
			if (isInVision)
			{
				this.VisibleByPlayers(10f, false);
			}
			else
			{
				bool checkPlayersDistance = this.networkDistanceActivator > 0f && !this.photonView.IsVisible;
				if (checkPlayersDistance)
				{
					// Stays true when no other player is listed, or when every listed non-local
					// player is beyond the limit on at least one axis.
					bool isFarFromPlayer = true;
					Vector2 position = base.Rigidbody.position;
					foreach (KeyValuePair<int, Vector2> playerPosition in LevelManager.PositionOfAllPlayers)
					{
						bool isLocalPlayer = playerPosition.Key == PhotonNetwork.LocalPlayer.ActorNumber;
						if (!isLocalPlayer)
						{
							Vector2 otherPosition = playerPosition.Value;
							Vector2 distance = position - otherPosition;
							// Each axis of the returned distance is tested on its own, so being
							// past the limit on either x or y is enough to be far from that player.
							bool isFarOnX = Mathf.Abs(distance.x) > this.networkDistanceActivator;
							if (isFarOnX)
							{
								continue;
							}
							bool isFarOnY = Mathf.Abs(distance.y) > this.networkDistanceActivator;
							if (isFarOnY)
							{
								continue;
							}
							isFarFromPlayer = false;
							break;
						}
					}
					// Far from all other players, lastPosition moves halfway toward the physics
					// position: lastPosition (0,0) and rigidbody (2,0) give (1,0). Near any
					// player, the rigidbody is pulled back to lastPosition instead.
					if (isFarFromPlayer)
					{
						this.lastPosition = (this.lastPosition + base.Rigidbody.position) / 2f;
					}
					else
					{
						base.Rigidbody.position = this.lastPosition;
					}
				}
				else
				{
					// Without the distance check, lastPosition just tracks the rigidbody.
					this.lastPosition = base.Rigidbody.position;
				}
			}
		}
		else
		{
			// Non-owning clients: with shiftFix 0.2 and limit 0.5, the rigidbody is snapped to
			// lastPosition and shiftFix drops to 0.2 minus the frame time, never below 0.
			bool isShiftLimitReached = this.networkShiftFix >= this.networkShiftLimit;
			if (isShiftLimitReached)
			{
				this.lastPosition = (this.lastPosition + base.Rigidbody.position) / 2f;
			}
			else
			{
				this.networkShiftFix = Mathf.Max(0f, this.networkShiftFix - Time.deltaTime);
				base.Rigidbody.position = this.lastPosition;
			}
		}
	}

	protected void MoveTowards(Vector2 _targetPosition)
	{
		bool moving = this.isMoving;
		if (moving)
		{
			// The coefficient is floored at 2. Example: speed 1, coefficient 1, modifier 1 and
			// fixedDeltaTime 0.02 give 1·2·1·0.02 = 0.04 units per physics step.
			float difficultyCoefficient = Mathf.Max(2f, the_game_manager.difficulty_levels_coefficient);
			float step = this.speed * difficultyCoefficient * this.speedGlobalModifier * Time.fixedDeltaTime;
			// While a path is being followed, the step is applied to lastPosition and written
			// straight into the rigidbody, so the two stay equal; without a path, MovePosition
			// moves the rigidbody through physics and lastPosition is untouched.
			bool hasTargetPositions = this.currentTargetPositions != null;
			if (hasTargetPositions)
			{
				this.lastPosition = Vector2.MoveTowards(this.lastPosition, _targetPosition, step);
				base.Rigidbody.position = this.lastPosition;
			}
			else
			{
				Vector2 nextPosition = Vector2.MoveTowards(base.Rigidbody.position, _targetPosition, step);
				base.Rigidbody.MovePosition(nextPosition);
			}
		}
	}

	/// <summary>
	/// Names, and their roles, show only while the BOARD menu is open.
	/// </summary>
	protected override bool IsPlayerNameDisplayed()
	{
		return Managers.UIManager.IsMenuActive(EMenus.BOARD);
	}

	protected override bool IsPlayerNameRoleDisplayed()
	{
		return Managers.UIManager.IsMenuActive(EMenus.BOARD);
	}

	public void NextPosition(Vector2 _targetPosition)
	{
		// Only the owning client drives movement.
		bool notMine = !this.photonView.IsMine;
		if (!notMine)
		{
			bool noTargetPositions = this.currentTargetPositions == null;
			if (noTargetPositions)
			{
				// The first call with a target AI only zeroes velocity and builds the path;
				// movement starts on a later call.
				AIController targetController = AIController.GetAIController(this.targetId);
				bool hasTargetController = targetController != null;
				if (hasTargetController)
				{
					base.Rigidbody.velocity = Vector2.zero;
					Vector2 origin = new Vector2(base.transform.position.x, base.transform.position.y);
					Vector2 destination = new Vector2(targetController.transform.position.x, targetController.transform.position.y);
					Vector2 middle = (origin + destination) / 2f;
					// Candidates are the target itself, the two other corners of the axis-aligned
					// box spanned by origin and target (origin (0,0) and target (4,2) give (0,2)
					// and (4,0)), and points 10 units above and below the midpoint.
					this.currentTargetPositions = new Vector2[]
					{
						destination,
						destination * Vector2.up + origin * Vector2.right,
						destination * Vector2.right + origin * Vector2.up,
						middle + Vector2.up * 10f,
						middle + Vector2.down * 10f
					};
					// Sorted by ascending distance from origin, so index 0 is the nearest
					// candidate, not necessarily the target.
					Array.Sort<Vector2>(this.currentTargetPositions, delegate(Vector2 point1, Vector2 point2)
					{
						bool isFarther = Vector2.Distance(origin, point1) > Vector2.Distance(origin, point2);
						int result;
						if (isFarther)
						{
							result = 1;
						}
						else
						{
							bool isSameDistance = Vector2.Distance(origin, point1) == Vector2.Distance(origin, point2);
							if (isSameDistance)
							{
								result = 0;
							}
							else
							{
								result = -1;
							}
						}
						return result;
					});
				}
				else
				{
					this.MoveTowards(_targetPosition);
				}
			}
			else
			{
				this.SetReverseParallax(false);
				bool hasTargetPositions = this.currentTargetPositions.Length >= 1;
				if (hasTargetPositions)
				{
					// Progress is measured along the quadratic curve through the first three
					// sorted points at lastPosition; -1 means no sample of that curve lies within
					// 0.35 of lastPosition.
					float progress = AIController.EvaluateQuadraticPoint(this.currentTargetPositions[0], this.currentTargetPositions[1], this.currentTargetPositions[2], this.lastPosition);
					Vector2 nextPosition = default(Vector2);
					// Above 1.3 no move is made on this call.
					bool isOffPath = progress > 1.3f;
					if (!isOffPath)
					{
						// Progress of zero or less, including the not-found -1, falls back to a
						// straight step toward _targetPosition.
						bool useTargetPosition = this.currentTargetPositions.Length == 1 || progress <= 0f;
						if (useTargetPosition)
						{
							nextPosition = _targetPosition;
						}
						else
						{
							// Points within 0.0001 of the first point, including the first point
							// itself, are dropped before the curved path is evaluated at that
							// progress.
							List<Vector2> curvePoints = new List<Vector2>();
							foreach (Vector2 targetPoint in this.currentTargetPositions)
							{
								bool isFirstPoint = Vector2.Distance(targetPoint, this.currentTargetPositions[0]) <= 0.0001f;
								if (!isFirstPoint)
								{
									curvePoints.Add(targetPoint);
								}
							}
							nextPosition = AIController.EvaluateCurvedPath(curvePoints.ToArray(), progress);
						}
						this.MoveTowards(nextPosition);
					}
				}
			}
		}
	}

	public void SetPosition(Vector2 _position)
	{
		bool notMine = !this.photonView.IsMine;
		if (!notMine)
		{
			// The rigidbody position is passed through ClampPoint with a box reaching 0.05 on each
			// side of _position. Both lastPosition and currentPosition take the result, so
			// FixedUpdate does not pull it back.
			Vector2 min = _position - new Vector2(0.05f, 0.05f);
			Vector2 max = _position + new Vector2(0.05f, 0.05f);
			Vector2 point = base.Rigidbody.position;
			base.Rigidbody.position = AIController.ClampPoint(point, min, max);
			this.lastPosition = (this.currentPosition = base.Rigidbody.position);
		}
	}

	/// <summary>
	/// Samples the quadratic Bézier a-b-c at t = 0.01 up to 1.00 and sums the segment lengths. At
	/// the first sample within 0.35 of point it returns that length divided by the straight a-to-c
	/// distance, so a curved path can give more than 1. Example: a (0,0), b (5,0), c (10,0) place
	/// samples at x = 0.1·i; for point (5,0) the first hit is x 4.7, giving 0.47. Returns 1 when a
	/// and c coincide and -1 when no sample is close enough.
	/// </summary>
	public static float EvaluateQuadraticPoint(Vector2 a, Vector2 b, Vector2 c, Vector2 point)
	{
		bool isSamePoint = Mathf.Approximately(a.x, c.x) && Mathf.Approximately(a.y, c.y);
		float result;
		if (isSamePoint)
		{
			result = 1f;
		}
		else
		{
			float chordLength = (c - a).magnitude;
			float curveLength = 0f;
			Vector2 previousPoint = a;
			for (int i = 1; i <= 100; i++)
			{
				Vector2 ab = Vector2.Lerp(a, b, (float)i * 0.01f);
				Vector2 bc = Vector2.Lerp(b, c, (float)i * 0.01f);
				Vector2 curvePoint = Vector2.Lerp(ab, bc, (float)i * 0.01f);
				curveLength += (curvePoint - previousPoint).magnitude;
				previousPoint = curvePoint;
				bool isNearPoint = (curvePoint - point).magnitude <= 0.35f;
				if (isNearPoint)
				{
					return curveLength / chordLength;
				}
			}
			result = -1f;
		}
		return result;
	}

	/// <summary>
	/// Same measure as EvaluateQuadraticPoint, but on the cubic Bézier a-b-c-d and divided by the
	/// a-to-d distance; returns 1 when a equals d and -1 when no sample is within 0.35.
	/// </summary>
	public static float EvaluateCubicPoint(Vector2 a, Vector2 b, Vector2 c, Vector2 d, Vector2 point)
	{
		bool isSamePoint = Mathf.Approximately(a.x, d.x) && Mathf.Approximately(a.y, d.y);
		float result;
		if (isSamePoint)
		{
			result = 1f;
		}
		else
		{
			float chordLength = (d - a).magnitude;
			float curveLength = 0f;
			Vector2 previousPoint = a;
			for (int i = 1; i <= 100; i++)
			{
				Vector2 ab = Vector2.Lerp(a, b, (float)i * 0.01f);
				Vector2 bc = Vector2.Lerp(b, c, (float)i * 0.01f);
				Vector2 cd = Vector2.Lerp(c, d, (float)i * 0.01f);
				Vector2 abc = Vector2.Lerp(ab, bc, (float)i * 0.01f);
				Vector2 bcd = Vector2.Lerp(bc, cd, (float)i * 0.01f);
				Vector2 curvePoint = Vector2.Lerp(abc, bcd, (float)i * 0.01f);
				curveLength += (curvePoint - previousPoint).magnitude;
				previousPoint = curvePoint;
				bool isNearPoint = (curvePoint - point).magnitude <= 0.35f;
				if (isNearPoint)
				{
					return curveLength / chordLength;
				}
			}
			result = -1f;
		}
		return result;
	}

	public virtual void SetTargetId(string _newTargetId)
	{
		this.targetId = _newTargetId;
	}

	public void UpdateProperties(AIEntityPropertiesData _properties)
	{
		this.properties = _properties;
	}

	public EAIEntityType GetAIEntityType()
	{
		return this.type;
	}

	/// <summary>
	/// Whether the AI is spawned: from Spawn until Despawn.
	/// </summary>
	public bool IsSpawned()
	{
		return spawned;
	}

	public AIEntityPropertiesData GetProperties()
	{
		return this.properties;
	}

	public string GetTargetId()
	{
		return this.targetId;
	}

	public bool HasThisTarget(string _checkedTargetId)
	{
		return this.targetId == _checkedTargetId;
	}

	public bool HasTarget()
	{
		return !string.IsNullOrEmpty(this.targetId);
	}

	public override EEntityType GetEntityType()
	{
		return EEntityType.AI;
	}

	public override byte GetEntitySubType()
	{
		return (byte)this.type;
	}

	public override string GetCurrentRoom()
	{
		return this.currentRoom;
	}

	/// <summary>
	/// Treats the collider bounds as viewport coordinates. For each edge the bounds reach (min at
	/// or below 0, max at or above 1) it returns screen points along that edge, with an extra point
	/// in the two-edge cases, and it returns null when no edge is reached. Right-edge cases are
	/// checked only when the left edge is not reached.
	/// </summary>
	public override Vector2[] GetVisibilityOnScreenPoints()
	{
		Bounds fakeBounds = this.GetFakeBounds();
		Vector2 screenMin = Camera.main.ViewportToScreenPoint(fakeBounds.min);
		Vector2 screenMax = Camera.main.ViewportToScreenPoint(fakeBounds.max);
		bool isOutLeft = fakeBounds.min.x <= 0f;
		Vector2[] result;
		if (isOutLeft)
		{
			bool isOutBottom = fakeBounds.min.y <= 0f;
			if (isOutBottom)
			{
				result = new Vector2[]
				{
					Vector2.zero,
					new Vector2(0f, screenMax.y),
					new Vector2(screenMax.x, 0f)
				};
			}
			else
			{
				bool isOutTop = fakeBounds.max.y >= 1f;
				if (isOutTop)
				{
					result = new Vector2[]
					{
						new Vector2(0f, screenMin.y),
						Vector2.up * Camera.main.pixelHeight,
						new Vector2(screenMax.x, Camera.main.pixelHeight)
					};
				}
				else
				{
					result = new Vector2[]
					{
						new Vector2(0f, screenMin.y),
						new Vector2(0f, screenMax.y)
					};
				}
			}
		}
		else
		{
			bool isOutBottom = fakeBounds.min.y <= 0f;
			if (isOutBottom)
			{
				bool isOutRight = fakeBounds.max.x >= 1f;
				if (isOutRight)
				{
					result = new Vector2[]
					{
						new Vector2(screenMin.x, 0f),
						new Vector2(0f, screenMin.x),
						new Vector2(Camera.main.pixelWidth, 0f)
					};
				}
				else
				{
					result = new Vector2[]
					{
						new Vector2(screenMin.x, 0f),
						Vector2.right * Camera.main.pixelWidth
					};
				}
			}
			else
			{
				bool isOutTop = fakeBounds.max.y >= 1f;
				if (isOutTop)
				{
					bool isOutRight = fakeBounds.max.x >= 1f;
					if (isOutRight)
					{
						result = new Vector2[]
						{
							new Vector2(screenMin.x, Camera.main.pixelHeight),
							new Vector2(screenMax.x, Camera.main.pixelHeight),
							new Vector2(Camera.main.pixelWidth, 0f)
						};
					}
					else
					{
						result = new Vector2[]
						{
							new Vector2(screenMin.x, Camera.main.pixelHeight),
							Vector2.up * Camera.main.pixelHeight
						};
					}
				}
				else
				{
					bool isOutRight = fakeBounds.max.x >= 1f;
					if (isOutRight)
					{
						result = new Vector2[]
						{
							Vector2.right * Camera.main.pixelWidth,
							new Vector2(screenMax.x, 0f)
						};
					}
					else
					{
						result = null;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// World bounds of playerCollider, used as they are by the visibility code and by the dummy's
	/// control code.
	/// </summary>
	public Bounds GetFakeBounds()
	{
		return this.playerCollider.bounds;
	}

	public void GenerateFart(bool _soundOnly)
	{
		AIController targetController = AIController.GetAIController(this.targetId);
		// Only the owner spawns the fart through the base class, with the second argument equal to
		// _soundOnly.
		bool photonMine = this.photonView.IsMine;
		if (photonMine)
		{
			bool dissipate = !_soundOnly;
			if (dissipate)
			{
				base.GenerateFart(null, false);
			}
			else
			{
				base.GenerateFart(null, true);
			}
		}
		// GRUMPY and DUMMY entities use one voice key and every other type uses the other.
		string textToPlay = (this.type == EAIEntityType.GRUMPY || this.type == EAIEntityType.DUMMY) ? "GRU_1" : "FC_A2";
		bool hasFartsPool = AIManager.aiFartsPool != null;
		if (hasFartsPool)
		{
			// With no target AI, the zone stays -1 for the random pool pick and no voice line
			// plays.
			int zoneID = -1;
			bool hasTargetController = targetController != null;
			if (hasTargetController)
			{
				zoneID = targetController.CurrentZone;
				this.vm.PlayVoiceSoundFar(textToPlay, targetController, 0.5f, 1f);
			}
			StringKeyable<AssetBundlesHandler.Asset> pool = AIManager.aiFartsPool.GetRandom(zoneID);
			bool hasPool = pool != null;
			if (hasPool)
			{
				foreach (AssetBundlesHandler.Asset asset in pool.Values)
				{
					this.PlayAudioAsset(asset.AssetName, AssetCategory.Level, asset.RoomId, true, true);
				}
			}
			else
			{
				// When there is no pool for the zone, a single generic sound plays instead.
				this.vm.PlayVoiceSoundFar("p_general_wc_fart_01", null, 0.5f, 1f);
			}
		}
		// Every client reports the noise to the weapons manager, whether or not any sound played.
		StaticInstanceHandler<WeaponsManager>.Instance.TriggerSoundOnNoisyness(this, EWeapons.NONE, GameConstants.Weapons.MAX_DISTANCE_SFX_ON_AI_FART, true);
	}

	public void DespawnEffect()
	{
		CoroutinesHandler.StartStaticCoroutine(this.CWaitAnimatedEffectDespawn(EAnimatedEffect.Poof, this.despawnEffect), null);
	}

	public void PlayDoorBashSound()
	{
		// Does nothing when no door-bash source is assigned.
		bool hasDoorBashAudioSource = this.doorBashAudioSource != null;
		if (hasDoorBashAudioSource)
		{
			StaticInstanceHandler<GameAudioHandler>.Instance.PlayAudio(this.doorBashAudioSource, false);
		}
	}
}
