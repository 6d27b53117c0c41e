/*
 * Controls one dead body: its sprite, its colliders, dragging and dropping it, environmental
 * kills, and an alpha that follows the ground, wall, roof or overlay sprites beneath it. Each
 * physics step, FixedUpdate refreshes the colliders, checks overlays and passage ways, and then
 * applies _currentOpacity. The bloodAndBones renderer keeps its alpha in proportion to the body's.
 * LateUpdate stores the latest position in origin. UpdateColliders compares against origin to skip
 * bodies that have not moved, and the ground and furnace probes are centred on it. Bodies go back
 * to BodyPool rather than being created and freed here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Handlers.GameHandlers
{
	public partial class BodyHandler : MonoBehaviour
	{
		/// <summary>
		/// Compared with the local player in OnTeleportEvent and replaced by ChangeBodyOwner.
		/// </summary>
		public string bodyUserId;
		
		/// <summary>
		/// Radius of the overlap probes centred on origin; DesiredDragDisplacement also adds 0.23
		/// to it to get the drag distance.
		/// </summary>
		[SerializeField]
		private float colliderSize;

		/// <summary>
		/// The starting value differs from any ordinary spawn point, so the first UpdateColliders
		/// call sees a move and sets the colliders.
		/// </summary>
		private Vector3 origin = new Vector3(-1f, -1f, -1f);

		[SerializeField]
		private LayerMask layerMask;

		/// <summary>
		/// Only compared with 1 in UpdateOpacity, where that value turns on tinting by the ground
		/// or roof under the body.
		/// </summary>
		[SerializeField]
		private LayerMask draggingLayerMask;

		[SerializeField]
		private PolygonCollider2D polyCollider;

		[SerializeField]
		private CircleCollider2D dragCollider;

		private float rotationMultiplier = 0.1f;

		private bool colliderSpawned;

		[SerializeField]
		private SpriteRenderer bloodAndBonesRenderer;

		[SerializeField]
		private SpriteRenderer bodyRenderer;

		public string currentRoom;

		public BodyType bodyType;

		public bool killedByProfessional;

		public bool bindToShuttle;

		public bool bindToBoat;

		public bool isBeingDragged;

		public bool isInsideWall;
		
		public bool isAlternateFrame;

		public bool morticianRevealed;

		public bool isDyingFromEnv;

		/// <summary>
		/// The point a furnace or danger-zone fall was detected at; it is broadcast with
		/// ADD_BODY_DELAYED.
		/// </summary>
		private Vector3 fallingPosition = Vector3.zero;

		/// <summary>
		/// Set by StartDraggingBody and read by DesiredDragDisplacement and OnTeleportEvent.
		/// </summary>
		private EntityReference dragTarget;

		/// <summary>
		/// Used for the 360 probe rays in GetNearestValidLocation and handed out by
		/// GetDraggingLayerFilter.
		/// </summary>
		private ContactFilter2D filter;

		public delegate void MapDimensionChange(EMapDimension newDimension);

		/// <summary>
		/// Lock-free add and remove. Each accessor reads the field, builds the combined or reduced
		/// delegate, and swaps it in with CompareExchange. If another thread changed the field in
		/// between, the loop retries with the newer value.
		/// </summary>
		public event MapDimensionChange OnMapDimensionChange
		{
			add
			{
				var handler = onMapDimensionChange;
				MapDimensionChange mapDimensionChange;
				do
				{
					mapDimensionChange = handler;
					MapDimensionChange combined = (MapDimensionChange)Delegate.Combine(mapDimensionChange, value);
					handler = Interlocked.CompareExchange(ref onMapDimensionChange, combined, mapDimensionChange);
				}
				while (handler != mapDimensionChange);
			}
			remove
			{
				var handler = onMapDimensionChange;
				MapDimensionChange mapDimensionChange;
				do
				{
					mapDimensionChange = handler;
					MapDimensionChange remaining = (MapDimensionChange)Delegate.Remove(mapDimensionChange, value);
					handler = Interlocked.CompareExchange(ref onMapDimensionChange, remaining, mapDimensionChange);
				}
				while (handler != mapDimensionChange);
			}
		}

		public bool blockOpacityUpdate;

		/// <summary>
		/// The alpha actually written to bodyRenderer. It moves toward _targetOpacity only where a
		/// Lerp runs, or at once through SetOpacity with instant set.
		/// </summary>
		private float _currentOpacity = 1f;

		private float _targetOpacity = 1f;

		/// <summary>
		/// The last blood-to-body alpha ratio. It is kept so that a body alpha of zero does not
		/// erase it.
		/// </summary>
		private float _bloodRatio = 1f;

		private MapDimensionChange onMapDimensionChange;

		private EMapDimension currentDimension;

		private void OnEnable()
		{
			// A body enabled from the pool starts with the drag collider hidden until
			// UpdateColliders picks a collider.
			dragCollider.gameObject.SetActive(false);
		}

		/// <summary>
		/// Scores one candidate direction. x counts the hits whose normal lies within 0.25° of the
		/// direction one degree either side of angle. Those two directions are 2° apart, so each
		/// hit adds at most 1. y is the smallest distance from any hit point to the point one unit
		/// from the body along angle. Example: three hits, two with normals at angle-1, give x = 2.
		/// </summary>
		private Vector2 CalculateSoundMode(float angle, RaycastHit2D[] hits)
		{
			float matchCount = 0f;
			float minDistance = float.PositiveInfinity;
			Vector2 lowerDirection = GetVectorFromAngle(angle - 1f);
			Vector3 upperDirection = GetVectorFromAngle(angle + 1f);
			Vector3 direction = GetVectorFromAngle(angle);
			for (int i = 0; i < hits.Length; i++)
			{
				Vector2 normal = hits[i].normal;
				if (Vector2.Angle(normal, lowerDirection) < 0.25f)
				{
					matchCount += 1f;
				}
				if (Vector2.Angle(normal, upperDirection) < 0.25f)
				{
					matchCount += 1f;
				}
				float distance = Vector2.Distance(hits[i].point, base.transform.position + direction);
				if (distance < minDistance)
				{
					minDistance = distance;
				}
			}
			return new Vector2(matchCount, minDistance);
		}

		/// <summary>
		/// Angles are in degrees, measured from straight down toward +x, with z always 0: 0 gives
		/// (0,-1) and 90 gives (1,0).
		/// </summary>
		public Vector3 GetVectorFromAngle(float angle)
		{
			float radians = angle * Mathf.Deg2Rad;
			return new Vector3(Mathf.Sin(radians), -Mathf.Cos(radians));
		}

		public EMapDimension GetMapDimension()
		{
			return currentDimension;
		}

		/// <summary>
		/// For a main player with the SECURITY or MORTICIAN role, the body gets a live render on
		/// the overhead map. Security also sees the blood tinted almost black.
		/// </summary>
		private void Start()
		{
			RefreshBody();
			PlayerController mainPlayer = PlayerHandler.Instance.GetMainPlayer();
			if (mainPlayer.GetRole() == EJobs.SECURITY)
			{
				OverheadMapHandler.Instance.GenerateLiveRender(bodyRenderer);
				bloodAndBonesRenderer.color = new Color(0.001f, 0.001f, 0.001f, 1f);
			}
			else if (mainPlayer.GetRole() == EJobs.MORTICIAN)
			{
				OverheadMapHandler.Instance.GenerateLiveRender(bodyRenderer);
			}

			UpdateOpacity();
		}

		private void FixedUpdate()
		{
			UpdateColliders();
			UpdateOpacityGodzilla();
			UpdatePassageWaysOpacity();
			UpdateOpacity();
		}

		private void LateUpdate()
		{
			if (!origin.Equals(transform.position))
			{
				origin = transform.position;
			}
		}

		public void RefreshBody()
		{
			// Dummy bodies keep whatever sprite they have. Other bodies use sprite two if
			// isAlternateFrame is set or the object is on layer 27, and sprite one otherwise.
			if (bodyType != BodyType.DUMMY)
			{
				BodySpriteSetterHelper bodySpriteSetterHelper = GetComponent<BodySpriteSetterHelper>();
				if (bodySpriteSetterHelper != null)
				{
					if (isAlternateFrame)
					{
						if (bodyRenderer != null)
						{
							bodyRenderer.sprite = bodySpriteSetterHelper.GetSpriteTwo();
						}
					}
					else if (gameObject.layer != 27)
					{
						Debug.Log("[BODY HANDLER]: Setting Body To Sprite One");
						if (bodyRenderer != null)
						{
							bodyRenderer.sprite = bodySpriteSetterHelper.GetSpriteOne();
						}
					}
					else
					{
						Debug.Log("[BODY HANDLER]: Setting Body To Sprite Two");
						if (bodyRenderer != null)
						{
							bodyRenderer.sprite = bodySpriteSetterHelper.GetSpriteTwo();
						}
					}
				}
			}
		}

		/// <summary>
		/// This returns early unless the body moved since the last LateUpdate or forceUpdate is
		/// set. A body that is rendered, enabled and not being dragged uses its polygon collider.
		/// In every other case the polygon collider is off and the drag collider's object is
		/// switched on instead.
		/// </summary>
		public void UpdateColliders(bool forceUpdate = false)
		{
			if (origin.Equals(transform.position) && !forceUpdate)
			{
				return;
			}
			if (bodyRenderer.isVisible && bodyRenderer.enabled && !isBeingDragged)
			{
				polyCollider.enabled = true;
				dragCollider.gameObject.SetActive(false);
			}
			else
			{
				polyCollider.enabled = false;
				dragCollider.gameObject.SetActive(true);
			}
		}

		private void OnDestroy()
		{
			// FindObjectsOfType scans the whole scene. Only the first boat bound to this body is
			// destroyed.
			foreach (BoatDetectionHandler boatDetectionHandler in FindObjectsOfType<BoatDetectionHandler>())
			{
				if (boatDetectionHandler.boundBody == gameObject)
				{
					boatDetectionHandler.DestroyBoat(false);
					break;
				}
			}
		}

		/// <summary>
		/// Switches off the first BoxCollider2D on this object or its children, the renderer, and
		/// the polygon collider.
		/// </summary>
		public void TurnInvisibleBody()
		{
			GetComponentInChildren<BoxCollider2D>().enabled = false;
			bodyRenderer.enabled = false;
			polyCollider.enabled = false;
		}

		public void TurnVisibleBody()
		{
			GetComponentInChildren<BoxCollider2D>().enabled = true;
			bodyRenderer.enabled = true;
			polyCollider.enabled = true;
		}

		public void DestroyBody()
		{
			BodyPool.Instance.ReturnBodyToPool(gameObject, transform);
		}

		/// <summary>
		/// Dummy bodies and bodies already being dragged are ignored, so a second dragger cannot
		/// take one over. SetOpacity is called without instant, so only the target alpha changes
		/// here.
		/// </summary>
		public void StartDraggingBody(EntityReference player)
		{
			if (bodyType != BodyType.DUMMY && !isBeingDragged)
			{
				dragTarget = player;
				isBeingDragged = true;
				SetOpacity(0.5f);
				gameObject.layer = 2;
			}
		}

		/// <summary>
		/// There are three outcomes. A drop of a body that is already isDyingFromEnv hides it,
		/// clears both flags and returns early. A first environmental drop asks BodyIsDyingFromEnv,
		/// which returns true on every path. That sets isDyingFromEnv and uses bodyShownOpacity, so
		/// the next drop takes the early path. A normal drop uses bodyHiddenOpacity. Every outcome
		/// unparents the body, clears isBeingDragged, sets layer 15 and disables the drag cursor.
		/// </summary>
		public void StopDraggingBody(Vector2 dropLocation, string bodyRoom, bool isEnvKill)
		{
			if (!isBeingDragged)
			{
				return;
			}
			float bodyOpacity;
			if (isEnvKill || isDyingFromEnv)
			{
				ToastNotificationHandler.QueueBodyToast(NetworkHandler.GetLocalPlayerID(), "");
				if (isDyingFromEnv)
				{
					SetOpacity(BodyPool.Instance.bodyHiddenOpacity);
					isBeingDragged = false;
					isDyingFromEnv = false;
					transform.parent = null;
					CursorHandler.Instance.DisableDrag();
					gameObject.layer = 15;
					return;
				}
				isDyingFromEnv = BodyIsDyingFromEnv(isEnvKill);
				bodyOpacity = (isDyingFromEnv ? BodyPool.Instance.bodyShownOpacity : BodyPool.Instance.bodyHiddenOpacity);
			}
			else
			{
				bodyOpacity = BodyPool.Instance.bodyHiddenOpacity;
			}
			SetOpacity(bodyOpacity);
			transform.parent = null;
			isBeingDragged = false;
			gameObject.layer = 15;
			CursorHandler.Instance.DisableDrag();
		}

		/// <summary>
		/// First picks a start point: the BASE hit found by the diagonal ray, or the body itself.
		/// It then casts one ray per degree, 5 units long, using filter. A direction is kept when
		/// every hit is named BASE, and also when there is no hit at all. For each kept direction,
		/// a 100-unit ray gives a candidate point. CalculateSoundMode then scores that point from
		/// hits along the perpendicular, at angle-90, over 2.5 units. With no candidates, the start
		/// point is returned.
		/// </summary>
		public Vector2 GetNearestValidLocation()
		{
			// At most 6 hits per ray are examined, and the buffer is reused by every ray below.
			RaycastHit2D[] hits = new RaycastHit2D[6];
			ContactFilter2D contactFilter2D = default(ContactFilter2D);
			contactFilter2D.SetLayerMask(1024);
			contactFilter2D.useLayerMask = true;
			contactFilter2D.useNormalAngle = true;
			contactFilter2D.useTriggers = true;
			// First finds the nearest hit named BASE along the diagonal within 1.25 units; with no
			// BASE hit, point is the body's own position.
			int hitCount = Physics2D.Raycast(transform.position, new Vector2(1f, 1f), contactFilter2D, hits, 1.25f);
			Vector2 point = transform.position;
			for (int i = 0; i < hitCount; i++)
			{
				if (hits[i].collider.name == "BASE")
				{
					point = hits[i].point;
					break;
				}
			}
			// Sized for one entry per whole degree, so candidateCount never goes past it.
			RaycastHit2D[] candidateHits = new RaycastHit2D[360];
			int candidateCount = 0;
			List<float> candidateAngles = new List<float>();
			for (int j = 0; j < 360; j++)
			{
				Vector2 direction = GetVectorFromAngle((float)j);
				int rayHitCount = Physics2D.Raycast(point, direction, filter, hits, 5f);
				bool allBase = true;
				for (int k = 0; k < rayHitCount; k++)
				{
					if (hits[k].collider.name != "BASE")
					{
						allBase = false;
						break;
					}
				}
				if (allBase)
				{
					candidateHits[candidateCount] = Physics2D.Raycast(point, direction, 100f);
					candidateAngles.Add((float)j);
					candidateCount++;
				}
			}
			float[] matchCounts = new float[candidateAngles.Count];
			Vector2[] soundModes = new Vector2[candidateAngles.Count];
			Vector2[] candidatePoints = new Vector2[candidateAngles.Count];
			for (int l = 0; l < candidateAngles.Count; l++)
			{
				soundModes[l] = CalculateSoundMode(candidateAngles[l], Physics2D.RaycastAll(candidateHits[l].point, GetVectorFromAngle(candidateAngles[l] - 90f), 2.5f, layerMask));
				matchCounts[l] = soundModes[l].x;
				candidatePoints[l] = candidateHits[l].point;
			}
			if (matchCounts.Length == 0)
			{
				return point;
			}
			// If no candidate scores above 0, this pass leaves the first candidate in place and
			// the next pass chooses purely by distance.
			float bestMatchCount = 0f;
			Vector2 result = candidatePoints[0];
			for (int m = 0; m < matchCounts.Length; m++)
			{
				if (matchCounts[m] > bestMatchCount)
				{
					bestMatchCount = matchCounts[m];
					result = candidatePoints[m];
				}
			}
			// Tie-break among the top scores: the smallest y wins. Example: scores [1,2,2] with
			// distances [0.2,0.8,0.3] pick the third point.
			float bestDistance = 100000f;
			for (int n = 0; n < matchCounts.Length; n++)
			{
				if (matchCounts[n] >= bestMatchCount && soundModes[n].y < bestDistance)
				{
					bestDistance = soundModes[n].y;
					result = candidatePoints[n];
				}
			}
			return result;
		}

		/// <summary>
		/// Returns true on every path; its real effect is the side effects. On ragdoll levels it
		/// only logs. Otherwise it probes the Prop layer twice: around origin with radius
		/// colliderSize, and around the current position with radius 0.4. If FURNACE ground is
		/// under origin, the fall is broadcast and the body is pooled after a delay. If DANGER_ZONE
		/// ground is under the current position, the same happens.
		/// </summary>
		private bool BodyIsDyingFromEnv(bool isEnvKill)
		{
			if (isEnvKill)
			{
				if (BodyPool.Instance.isRagdollLevel)
				{
					AnalyticsHandler.Instance.LogEventFloat("Environmental Kills", "Updated Fixed Duo Star Locations");
					return true;
				}
				Vector3 position = transform.transform.position;
				float dangerZoneRadius = 0.4f;
				LayerMask mask = 1 << LayerMask.NameToLayer("Prop");
				Collider2D originCollider = Physics2D.OverlapCircle(origin, colliderSize, mask);
				Collider2D positionCollider = Physics2D.OverlapCircle(position, dangerZoneRadius, mask);
				if (originCollider != null)
				{
					FloorInfo originFloor = originCollider.GetComponent<FloorInfo>();
					if (originFloor != null)
					{
						if (originFloor.groundType == EGroundType.FURNACE)
						{
							fallingPosition = origin;
							AmongUsClone.EventSystem.Broadcast<GameObject, Vector3>(ECloneEventType.ADD_BODY_DELAYED, gameObject, fallingPosition);
							StartCoroutine(BodyFallingIntoFurnace());
							AnalyticsHandler.Instance.LogEventFloat("Environmental Kills", "Thermals Destroyed The Villagers");
						}
						else
						{
							AnalyticsHandler.Instance.LogEventFloat("Environmental Kills", "Chilled To Death");
						}
					}
				}
				if (positionCollider == null)
				{
					return true;
				}
				FloorInfo positionFloor = positionCollider.GetComponent<FloorInfo>();
				if (positionFloor != null)
				{
					if (positionFloor.groundType == EGroundType.DANGER_ZONE)
					{
						fallingPosition = position;
						AmongUsClone.EventSystem.Broadcast<GameObject, Vector3>(ECloneEventType.ADD_BODY_DELAYED, gameObject, fallingPosition);
						StartCoroutine(BodyFallingIntoFurnace());
						AnalyticsHandler.Instance.LogEventFloat("Environmental Kills", "The Gods Ate The Villagers");
					}
					else
					{
						AnalyticsHandler.Instance.LogEventFloat("Environmental Kills", "Sucked Into The Black Hole");
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Waits 1.7 real seconds so the fall can play, then hands the body back to BodyPool.
		/// </summary>
		private IEnumerator BodyFallingIntoFurnace()
		{
			yield return new WaitForSecondsRealtime(1.7f);
			BodyPool.Instance.ReturnBodyToPool(gameObject, transform);
			yield break;
		}

		/// <summary>
		/// Without instant, _currentOpacity stays as it is and only the target changes; the alpha
		/// written immediately is the old one.
		/// </summary>
		public void SetOpacity(float opacity, bool instant = false)
		{
			_targetOpacity = opacity;
			if (instant)
			{
				_currentOpacity = _targetOpacity;
			}
			UpdateOpacity();
		}

		public void UpdateOpacity()
		{
			Color color = bodyRenderer.color;
			// Blood keeps its alpha ratio to the body: body 0.5 and blood 0.25 gives ratio 0.5, so
			// a body alpha of 0.8 sets blood to 0.4. A zero body alpha keeps the last ratio.
			if (bodyRenderer.color.a > 0f)
			{
				_bloodRatio = bloodAndBonesRenderer.color.a / bodyRenderer.color.a;
			}
			float bloodRatio = _bloodRatio;
			color.a = _currentOpacity;
			bodyRenderer.color = color;
			Color bloodColor = bloodAndBonesRenderer.color;
			bloodColor.a = color.a * bloodRatio;
			bloodAndBonesRenderer.color = bloodColor;
			// When draggingLayerMask equals 1, the alpha is multiplied by the ground sprite under
			// origin. If that ground object has no SpriteRenderer, the RoofOpacity sprite is used
			// instead. Example: a current alpha of 0.8 over ground of alpha 0.5 gives a body alpha
			// of 0.4.
			if (draggingLayerMask == 1)
			{
				LayerMask mask = 516;
				Collider2D groundCollider = Physics2D.OverlapCircle(origin, colliderSize, mask);
				if (groundCollider != null)
				{
					GroundRenderHandler groundHandler = groundCollider.GetComponent<GroundRenderHandler>();
					if (groundHandler != null)
					{
						SpriteRenderer groundRenderer = groundHandler.GetGameObject().GetComponent<SpriteRenderer>();
						if (groundRenderer != null)
						{
							color.a *= groundRenderer.color.a;
							bodyRenderer.color = color;
							Color groundBloodColor = bloodAndBonesRenderer.color;
							groundBloodColor.a = color.a * bloodRatio;
							bloodAndBonesRenderer.color = groundBloodColor;
							return;
						}
						RoofOpacity roofOpacity = groundHandler.GetGameObject().GetComponent<RoofOpacity>();
						if (roofOpacity != null)
						{
							color.a *= roofOpacity.spriteRenderer.color.a;
							bodyRenderer.color = color;
							Color roofBloodColor = bloodAndBonesRenderer.color;
							roofBloodColor.a = color.a * bloodRatio;
							bloodAndBonesRenderer.color = roofBloodColor;

						}
					}
				}
			}
		}

		/// <summary>
		/// A CircleCast with a zero direction acts as an overlap of radius 0.5 at the body. The
		/// target starts at 0 and becomes the highest alpha among the visible ground and wall
		/// renderers in the current map dimension, or among roof sprites. With nothing found, the
		/// body fades toward 0. Example: with a deltaTime of 0.02 the factor is 0.05, so an alpha
		/// of 1 heading for 0 becomes 0.95.
		/// </summary>
		public void UpdateTargetOpacity()
		{
			if (blockOpacityUpdate)
			{
				return;
			}
			RaycastHit2D[] hits = null;
			Vector3 position = base.transform.position;
			if (hits == null)
			{
				hits = Physics2D.CircleCastAll(position, 0.5f, Vector2.zero);
			}
			_targetOpacity = 0f;
			if (hits != null && hits.Length != 0)
			{
				EMapDimension mapDimension = OverheadMapHandler.GetMapDimension();
				for (int i = 0; i < hits.Length; i++)
				{
					if (hits[i].collider)
					{
						GroundRenderHandler groundHandler = hits[i].collider.GetComponent<GroundRenderHandler>();
						SpriteRenderer spriteRenderer = hits[i].transform.GetComponent<SpriteRenderer>();
						if (groundHandler != null)
						{
							BaseOpacityHandler baseOpacityHandler = groundHandler.GetBaseOpacityHandler();
							if (baseOpacityHandler.GetMapDimension() == mapDimension)
							{
								SpriteRenderer groundRenderer = baseOpacityHandler.GetGroundRenderer();
								if (groundRenderer.isVisible && groundRenderer.color.a > _targetOpacity)
								{
									_targetOpacity = groundRenderer.color.a;
								}
								BaseOpacityHandler wallRenderer = baseOpacityHandler.GetWallRenderer();
								if (wallRenderer.GetMapDimension() == mapDimension)
								{
									SpriteRenderer wallsRenderer = wallRenderer.GetWallsRenderer();
									if (wallsRenderer.isVisible && wallsRenderer.color.a > _targetOpacity)
									{
										_targetOpacity = wallsRenderer.color.a;
									}
								}
							}
						}
						else if (spriteRenderer != null)
						{
							RoofOpacity roofOpacity = spriteRenderer.GetComponent<RoofOpacity>();
							if (roofOpacity != null && roofOpacity.spriteRenderer.color.a > _targetOpacity)
							{
								_targetOpacity = roofOpacity.spriteRenderer.color.a;
							}
						}
					}
				}
			}
			_currentOpacity = Mathf.Lerp(_currentOpacity, _targetOpacity, 2.5f * Time.deltaTime);
			UpdateOpacity();
		}

		/// <summary>
		/// Skipped while isInsideWall is set. A tiny probe of mask 70 at the body finds an overlay
		/// sprite; its alpha becomes the target, which is lerped and applied. FixedUpdate ignores
		/// the returned flag.
		/// </summary>
		private bool UpdateOpacityGodzilla()
		{
			bool overlayFound = false;
			if (!isInsideWall)
			{
				LayerMask mask = 70;
				Collider2D overlayCollider = Physics2D.OverlapCircle(base.transform.position, 0.01f, mask);
				if (overlayCollider != null)
				{
					SpriteRenderer overlayRenderer = overlayCollider.GetComponent<SpriteRenderer>();
					if (overlayRenderer != null)
					{
						overlayFound = true;
						_targetOpacity = overlayRenderer.color.a;
						_currentOpacity = Mathf.Lerp(_currentOpacity, _targetOpacity, 2.5f * Time.deltaTime);
						UpdateOpacity();
						float bodyToBloodRatio = bodyRenderer.color.a / bloodAndBonesRenderer.color.a;
						Color color = bodyRenderer.color;
						color.a = _currentOpacity;
						bodyRenderer.color = color;
						Color bloodColor = bloodAndBonesRenderer.color;
						bloodColor.a = color.a * bodyToBloodRatio;
						bloodAndBonesRenderer.color = bloodColor;
					}
				}
			}
			return overlayFound;
		}

		/// <summary>
		/// Each PassageWayOpacity gives a probe point at an offset from the body, using the left
		/// offset when the sprite is flipped. A probe counts only if its rotation angle is within
		/// rayAngle and KMath.RayTest passes. A non-occluder sets isInsideWall and records its
		/// distance. A later occluder farther than that distance clears isInsideWall and targets
		/// full opacity. Because nearestDistance starts at 9999, an occluder seen before any
		/// non-occluder has no effect, so the scene search order matters.
		/// </summary>
		private bool UpdatePassageWaysOpacity()
		{
			Vector3 position = base.transform.position;
			float nearestDistance = 9999f;
			bool found = false;
			foreach (PassageWayOpacity passageWayOpacity in FindObjectsOfType<PassageWayOpacity>())
			{
				Vector3 target = position + (bodyRenderer.flipX ? passageWayOpacity.offsetLeft : passageWayOpacity.offsetRight);
				float distance = Vector2.Distance(position, target);
				Vector3 offset = target - position;
				if (offset != Vector3.zero && Quaternion.Angle(Quaternion.LookRotation(offset), Quaternion.identity) <= passageWayOpacity.rayAngle && KMath.RayTest(position, target, distance, Color.green))
				{
					float targetDistance = Vector3.Distance(target, position);
					if (passageWayOpacity.isOccluder && targetDistance > nearestDistance)
					{
						found = true;
						isInsideWall = false;
						SetOpacity(1f);
					}
					else if (!passageWayOpacity.isOccluder)
					{
						nearestDistance = targetDistance;
						found = true;
						isInsideWall = true;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Returns a vector toward the dragger, of length colliderSize + 0.23; for example, a
		/// colliderSize of 0.27 gives 0.5 units. Another player is followed by its graph transform,
		/// the local player by its parent player. Without a drag target the result is zero.
		/// </summary>
		private Vector2 DesiredDragDisplacement()
		{
			if (dragTarget == null)
			{
				return Vector2.zero;
			}
			Transform draggerTransform = (dragTarget.GetIsOtherPlayer() ? dragTarget.graph.transform : dragTarget.GetParentPlayer().transform);
			return ((Vector2)(draggerTransform.position - base.transform.position)).normalized * (colliderSize + 0.23f);
		}

		/// <summary>
		/// Does nothing if there is no current map room. A teleport ends any drag. The layer
		/// becomes 13 only when a body being dragged is in a room marked isBelow and the teleport
		/// is local. Every other case sets layer 0. GetRoomById is expected to find currentRoom.
		/// </summary>
		private void OnTeleportEvent(EMapDimension newDimension, string teleporterID, bool isLocal)
		{
			if (BodyPool.Instance.GetCurrentMapRoom() == null)
			{
				return;
			}
			bool isBelow = BodyPool.Instance.GetCurrentMapRoom().GetRoomById(currentRoom).isBelow;
			int layer = 0;
			if (isBeingDragged)
			{
				dragTarget.GetParentPlayer().RevalidateDraggable();
				bool isMine = dragTarget.GetParentPlayer().CompareTag("LocalPlayer");
				CursorHandler.Instance.DisableDrag(isMine);
				isBeingDragged = false;
				bool isMasterAndNotOwner = NetworkHandler.IsMasterClient() && !NetworkHandler.IsLocalPlayer(bodyUserId);
				if (isBelow && isLocal)
				{
					layer = 13;
					if (!dragTarget.GetParentPlayer().GetIsOtherPlayer() && isMasterAndNotOwner)
					{
						AnalyticsHandler.Instance.LogEventFloat("Bodies Teleporting Power", "Stairs - Has Body");
					}
				}
			}
			Debug.Log(bodyUserId);
			Debug.Log("Finishing Impostor Transform");
			gameObject.layer = layer;

		}

		public void SetBodyColor(Color color)
		{
			bodyRenderer.color = color;
		}

		public void ChangeBodyOwner(string newOwner)
		{
			bodyUserId = newOwner;
		}

		public bool IsInteractable()
		{
			return true;
		}

		public bool IsReportable()
		{
			return true;
		}

		public bool IsVultureEdible()
		{
			return true;
		}

		/// <summary>
		/// The position is applied after 0.1 real seconds. A later call does not cancel an earlier
		/// one, so the last coroutine to finish decides the position.
		/// </summary>
		public void SetLocalPositionAfterDelay(Vector3 position)
		{
			StartCoroutine(SetLocalPositionCor(position));
		}

		private IEnumerator SetLocalPositionCor(Vector3 position)
		{
			yield return new WaitForSecondsRealtime(0.1f);
			transform.localPosition = position;
			yield break;
		}

		/// <summary>
		/// Returns a copy of the same filter used by the probe rays in GetNearestValidLocation.
		/// </summary>
		public ContactFilter2D GetDraggingLayerFilter()
		{
			return filter;
		}
	}
}
