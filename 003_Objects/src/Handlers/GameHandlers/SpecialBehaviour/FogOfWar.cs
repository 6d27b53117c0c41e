using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;

namespace Handlers.GameHandlers.SpecialBehaviour;

/// <summary>
/// Singleton over the local player's vision, so one instance drives the fog mesh, the sight checks
/// and the voice volume for the whole scene.
/// </summary>
public class FogOfWar : Singleton<FogOfWar>
{
    [SeparatorAttribute("Refs", true)]
    public GameObject shader;

    public MeshRenderer meshRenderer;

    [SerializeField]
    private MeshFilter meshFilter;

    [SerializeField]
    private PolygonCollider2D polygon;

    [SeparatorAttribute("Tweakables", true)]
    [SerializeField]
    public LayerMask layerMask;

    [SerializeField]
    public LayerMask playerLayerMask;

    /// <summary>
    /// ObscuredFloat keeps the value encrypted in memory, so memory scanners cannot find or edit
    /// the sight radius as a plain float.
    /// </summary>
    [SerializeField]
    public ObscuredFloat baseViewDistance;

    [SerializeField]
    private int fieldOfView;

    [SeparatorAttribute("Voice", true)]
    [SerializeField]
    public bool useExperimentalVoiceBehaviour;

    [SerializeField]
    public LayerMask voiceLayerMask;

    [SeparatorAttribute("Optimization", true)]
    [SerializeField]
    [Range(1f, 720f)]
    private int accuracy;

    [SerializeField]
    [PositiveValueOnly]
    private int recomputeMeshEveryXFrame;

    [SerializeField]
    private bool keepLayoutBetweenFrames;

    [SerializeField]
    private bool useNativeOptimization;

    [SerializeField]
    private bool useDouglasPeucker;

    [SerializeField]
    private double douglasPeuckerTolerance;

    [SerializeField]
    private bool useBoundOptimization;

    [SeparatorAttribute("FlashLightMode", true)]
    public bool flashlightMode;

    public float targetFlashlightAngle;

    [SerializeField]
    private ObscuredFloat flashLightLerpSpeed;

    [HideInInspector]
    public float flashlightAngleMultiplier;

    /// <summary>
    /// Hidden from the inspector because it is set at run time through SetViewDistanceMultiplier
    /// rather than authored.
    /// </summary>
    [HideInInspector]
    public ObscuredFloat viewDistanceMultiplier;

    [HideInInspector]
    public PlayableEntity targetController;

    /// <summary>
    /// Whether the view follows a player (the local one, or the one it spectates).
    /// </summary>
    public bool TargetPlayerSet => targetControllerSet;

    /// <summary>
    /// The flashlight cone's current angle, in degrees.
    /// </summary>
    public float FlashlightAngle => flashlightAngle;

    /// <summary>
    /// Readonly, so the field always refers to the same array once it is assigned.
    /// </summary>
    private readonly RaycastHit2D[] visionHitBuffer = new RaycastHit2D[1];

    /// <summary>
    /// Kept separate from visionHitBuffer, so the voice checks do not overwrite the vision hits and
    /// the reverse.
    /// </summary>
    private readonly RaycastHit2D[] voiceHitBuffer = new RaycastHit2D[1];

    private readonly List<RaycastInfo> raycastsBuffer = new List<RaycastInfo>();

    private List<RaycastInfo> edgeRaycastBuffer;

    private List<Vector2> collidersEdgePointsBuffer;

    private Vector2[] collidersPointsBuffer;

    private Vector3[] verticesBuffer;

    private int[] trianglesBuffer;

    private List<Vector2> verticesShapeBuffer;

    private ObscuredInt playerCh;

    private Transform origin;

    private Vector2 computedOrigin;

    private Vector2 listeningOrigin;

    private bool lockListeningOrigin;

    private bool targetControllerSet;

    private List<EdgeCollider2D> data_edges;

    private List<PolygonCollider2D> data_polygons;

    private List<BoxCollider2D> data_boxes;

    private Mesh mesh;

    public bool shouldUpdate;

    private float fovChangeSpeedFactor;

    private bool disabled;

    private bool freezeFow;

    private float delta;

    private float flashlightAngle;

    private float soundDistance;

    private bool isBlind;

    private float currentBlindness;

    private float targetBlindness;

    private bool mayanLightsSabotaged;

    private bool hasWaitedFirstFrame;

    private int frameIterator;

    private Action<bool> onFogOfWarToggled;

    /// <summary>
    /// Raised with true when the fog is switched on, false when off.
    /// </summary>
    public event Action<bool> OnFogOfWarToggled
    {
        add
        {
            onFogOfWarToggled += value;
        }
        remove
        {
            onFogOfWarToggled -= value;
        }
    }

    public void SetTargetBlindness(float value)
    {
        targetBlindness = Mathf.Clamp01(value);
    }

    public float GetTargetBlindness()
    {
        return targetBlindness;
    }

    public void SetFovChangeSpeedFactor(float value)
    {
        fovChangeSpeedFactor = value;
    }

    public float GetFovChangeSpeedFactor()
    {
        return fovChangeSpeedFactor;
    }

    protected override void Awake()
    {
        base.Awake();
        if (instance != this)
            return;
        viewDistanceMultiplier = 1f;
        flashlightAngleMultiplier = 1f;
        fovChangeSpeedFactor = 1f;
        flashlightAngle = targetFlashlightAngle;
        StartFogOfWar();
    }

    private void StartFogOfWar()
    {
        mesh = new Mesh();
        if (meshFilter != null)
            meshFilter.mesh = mesh;
        if (polygon != null)
            polygon.isTrigger = true;
        ResetData();
        shouldUpdate = true;
    }

    /// <summary>
    /// Forgets the walls gathered, the player followed and the view computed; the next fixed step
    /// gathers and follows again.
    /// </summary>
    public void ResetData()
    {
        data_edges = new List<EdgeCollider2D>();
        data_polygons = new List<PolygonCollider2D>();
        data_boxes = new List<BoxCollider2D>();
        edgeRaycastBuffer = new List<RaycastInfo>();
        collidersEdgePointsBuffer = new List<Vector2>();
        verticesShapeBuffer = new List<Vector2>();
        raycastsBuffer.Clear();
        targetController = null;
        targetControllerSet = false;
        origin = null;
        freezeFow = false;
        hasWaitedFirstFrame = false;
        frameIterator = 0;
        if (mesh != null)
        {
            mesh.triangles = Array.Empty<int>();
            mesh.vertices = Array.Empty<Vector3>();
        }
    }

    protected override void OnDestroy()
    {
        UnlistenOnMapDimensionChange();
        if (instance == this)
        {
            onFogOfWarToggled = null;
            VoiceChatHandler voice = VoiceChatManager.HasInstance ? VoiceChatManager.Instance.VoiceHandler : null;
            if (voice != null)
                voice.ClearAllOcclusion();
        }
        base.OnDestroy();
    }

    /// <summary>
    /// The first step gathers the walls that block the view (once the scene is up); then each step
    /// follows the local player (or the one it spectates), lets the blindness reach its target,
    /// recomputes the view and sets each other player's voice volume.
    /// </summary>
    private void FixedUpdate()
    {
        delta = Time.fixedDeltaTime;
        if (!hasWaitedFirstFrame)
        {
            hasWaitedFirstFrame = true;
            GatherWalls();
            return;
        }
        if (!targetControllerSet || targetController == null)
        {
            RefreshAccordingToSpectateTarget();
            if (!targetControllerSet)
                return;
        }
        if (currentBlindness != targetBlindness)
        {
            currentBlindness = Mathf.MoveTowards(currentBlindness, targetBlindness, delta * fovChangeSpeedFactor);
            shouldUpdate = true;
        }
        if (shouldUpdate)
            UpdateFieldOfView();
        foreach (KeyValuePair<string, PlayableEntity> player in PlayableEntity.PlayableEntities)
            SetVolume(player);
    }

    /// <summary>The solid colliders on the view's layers: their corners get rays of their own.</summary>
    private void GatherWalls()
    {
        bool Blocks(Collider2D collider) => collider.enabled && !collider.isTrigger && (layerMask.value & (1 << collider.gameObject.layer)) != 0;
        data_boxes.Clear();
        data_polygons.Clear();
        data_edges.Clear();
        foreach (BoxCollider2D box in FindObjectsOfType<BoxCollider2D>())
            if (Blocks(box)) data_boxes.Add(box);
        foreach (PolygonCollider2D shape in FindObjectsOfType<PolygonCollider2D>())
            if (shape != polygon && Blocks(shape)) data_polygons.Add(shape);
        foreach (EdgeCollider2D edge in FindObjectsOfType<EdgeCollider2D>())
            if (Blocks(edge)) data_edges.Add(edge);
    }

    /// <summary>
    /// Both flags default to false, so a call with no arguments keeps the time check and the
    /// flashlight lerp.
    /// </summary>
    public void UpdateFieldOfView(bool skipTimeCheck = false, bool skipFlashlightLerp = false)
    {
        if (disabled || freezeFow || mesh == null || origin == null)
            return;
        if (!skipTimeCheck)
        {
            frameIterator++;
            if (recomputeMeshEveryXFrame > 1 && frameIterator % recomputeMeshEveryXFrame != 0)
                return;
        }
        if (flashlightMode && !skipFlashlightLerp)
            flashlightAngle = Mathf.Lerp(flashlightAngle, targetFlashlightAngle * flashlightAngleMultiplier, flashLightLerpSpeed * delta);
        ComputeOrigin(false);
        float viewDistance = CalculateViewDistance();
        soundDistance = viewDistance;

        // Rays evenly over the view's angle, and a pair beside each wall corner in reach, so the
        // shadows' edges fall on the corners.
        float angleOfView = flashlightMode ? flashlightAngle : fieldOfView;
        bool fullCircle = angleOfView >= 360f;
        float startAngle = flashlightMode ? transform.eulerAngles.z - angleOfView * 0.5f : 0f;
        int steps = Mathf.Max(3, Mathf.CeilToInt(accuracy * angleOfView / 360f));
        raycastsBuffer.Clear();
        for (int i = 0; i < (fullCircle ? steps : steps + 1); i++)
        {
            float angle = (startAngle + angleOfView * i / steps) * Mathf.Deg2Rad;
            raycastsBuffer.Add(CastRay(computedOrigin + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)), 0f, viewDistance));
        }
        edgeRaycastBuffer.Clear();
        foreach (BoxCollider2D box in data_boxes)
        {
            if (box == null) continue;
            Matrix4x4 matrix = box.transform.localToWorldMatrix;
            Vector2 half = box.size * 0.5f;
            foreach (Vector2 corner in new[] { box.offset + new Vector2(-half.x, -half.y), box.offset + new Vector2(half.x, -half.y), box.offset + half, box.offset + new Vector2(-half.x, half.y) })
                HasEdge(matrix, corner, viewDistance, edgeRaycastBuffer);
        }
        foreach (PolygonCollider2D shape in data_polygons)
        {
            if (shape == null) continue;
            Matrix4x4 matrix = shape.transform.localToWorldMatrix;
            for (int path = 0; path < shape.pathCount; path++)
                foreach (Vector2 point in shape.GetPath(path))
                    HasEdge(matrix, point + shape.offset, viewDistance, edgeRaycastBuffer);
        }
        foreach (EdgeCollider2D edge in data_edges)
        {
            if (edge == null) continue;
            Matrix4x4 matrix = edge.transform.localToWorldMatrix;
            foreach (Vector2 point in edge.points)
                HasEdge(matrix, point + edge.offset, viewDistance, edgeRaycastBuffer);
        }
        raycastsBuffer.AddRange(edgeRaycastBuffer);
        raycastsBuffer.Sort((a, b) => Repeat360(a.angle - startAngle).CompareTo(Repeat360(b.angle - startAngle)));

        // The view: a fan of triangles from the origin through the rays' ends, in the fog's own
        // space; its outline is the trigger that tells who is in view.
        int count = raycastsBuffer.Count;
        verticesBuffer = new Vector3[count + 1];
        verticesBuffer[0] = transform.InverseTransformPoint(computedOrigin);
        verticesShapeBuffer.Clear();
        if (!fullCircle)
            verticesShapeBuffer.Add(verticesBuffer[0]);
        for (int i = 0; i < count; i++)
        {
            verticesBuffer[i + 1] = transform.InverseTransformPoint(raycastsBuffer[i].point);
            verticesShapeBuffer.Add(verticesBuffer[i + 1]);
        }
        int triangles = fullCircle ? count : count - 1;
        trianglesBuffer = new int[Mathf.Max(0, triangles) * 3];
        for (int i = 0; i < triangles; i++)
        {
            trianglesBuffer[i * 3] = 0;
            trianglesBuffer[i * 3 + 1] = i + 1;
            trianglesBuffer[i * 3 + 2] = (i + 1) % count + 1;
        }
        mesh.vertices = verticesBuffer;
        mesh.triangles = trianglesBuffer;
        if (polygon != null)
        {
            collidersPointsBuffer = verticesShapeBuffer.ToArray();
            polygon.pathCount = 1;
            polygon.SetPath(0, collidersPointsBuffer);
        }
        shouldUpdate = !keepLayoutBetweenFrames;
    }

    private static float Repeat360(float angle)
    {
        return Mathf.Repeat(angle, 360f);
    }

    /// <summary>
    /// The point is passed by readonly reference, so the method cannot reassign the caller's value.
    /// With the fog off every point is in view; else a point is in view within the view's reach
    /// (and cone) with no wall between it and the origin.
    /// </summary>
    public bool IsPointInsideView(in Vector2 point)
    {
        if (disabled)
            return true;
        if (!targetControllerSet)
            return false;
        Vector2 direction = point - computedOrigin;
        if (direction.magnitude > CalculateViewDistance())
            return false;
        if (!InFlashlightConeRange(GetAngleFromVectorFloat(direction)))
            return false;
        return Physics2D.Linecast(computedOrigin, point, layerMask).collider == null;
    }

    /// <summary>A wall's corner (in the wall's space) in reach and in the cone gets a ray on each side of it.</summary>
    private bool HasEdge(in Matrix4x4 worldEdgeMatrix, in Vector2 point, in float maxDistance, List<RaycastInfo> raycasts)
    {
        Vector2 world = worldEdgeMatrix.MultiplyPoint3x4(point);
        if ((world - computedOrigin).sqrMagnitude > maxDistance * maxDistance)
            return false;
        if (!InFlashlightConeRange(GetAngleFromVectorFloat(world - computedOrigin)))
            return false;
        raycasts.Add(CastRay(world, -0.1f, maxDistance));
        raycasts.Add(CastRay(world, 0.1f, maxDistance));
        return true;
    }

    /// <summary>A ray from the origin toward the target, turned by the offset (degrees), stopped by the first wall.</summary>
    private RaycastInfo CastRay(in Vector2 target, float offsetAngle, float maxDistance)
    {
        float angle = GetAngleFromVectorFloat(target - computedOrigin) + offsetAngle;
        Vector2 direction = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
        if (Physics2D.RaycastNonAlloc(computedOrigin, direction, visionHitBuffer, maxDistance, layerMask) > 0)
            return new RaycastInfo { hit = true, point = visionHitBuffer[0].point, angle = Repeat360(angle), dst = visionHitBuffer[0].distance };
        return new RaycastInfo { hit = false, point = computedOrigin + direction * maxDistance, angle = Repeat360(angle), dst = maxDistance };
    }

    /// <summary>The direction's angle in degrees, from 0 to 360.</summary>
    private float GetAngleFromVectorFloat(Vector2 dir)
    {
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        if (angle < 0f)
            angle += 360f;
        return angle;
    }

    /// <summary>Out of flashlight mode every angle is in range; in it, only those in the cone aimed by the fog's rotation.</summary>
    private bool InFlashlightConeRange(float angle)
    {
        if (!flashlightMode)
            return true;
        return Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.z, angle)) <= flashlightAngle * 0.5f;
    }

    public void SetFlashlightAngleMultiplier(float flashlightMult)
    {
        flashlightAngleMultiplier = flashlightMult;
    }

    public void SetFlashLightAimDirection(Vector2 aimDirection)
    {
        if (aimDirection == Vector2.zero)
            return;
        transform.rotation = Quaternion.Euler(0f, 0f, GetAngleFromVectorFloat(aimDirection));
        shouldUpdate = true;
    }

    public void SetOrigin(Transform transform)
    {
        origin = transform;
        ComputeOrigin(true);
        shouldUpdate = true;
    }

    /// <summary>
    /// The view's origin is where its transform stands; the voices are heard from there too unless
    /// the listening origin is locked (ignore: set it whatever the lock).
    /// </summary>
    private void ComputeOrigin(bool ignore)
    {
        if (origin == null)
            return;
        computedOrigin = origin.position;
        if (ignore || !lockListeningOrigin)
            listeningOrigin = computedOrigin;
    }

    public Vector2 GetComputedOrigin()
    {
        return computedOrigin;
    }

    public Transform GetOrigin()
    {
        return origin;
    }

    /// <summary>The view follows the local player, or while it spectates, the player it spectates.</summary>
    public void RefreshAccordingToSpectateTarget()
    {
        PlayableEntity target = PlayerController.LocalPlayerController;
        if (target != null && target.IsSpectator)
        {
            foreach (PlayableEntity entity in PlayableEntity.PlayableEntities.Values)
            {
                if (entity != null && entity.IsRealSpectateTarget)
                    target = entity;
            }
        }
        if (target != null)
            UpdateTargetController(target);
    }

    /// <summary>The reach of the view: the base distance times the multiplier, narrowed by blindness.</summary>
    private float CalculateViewDistance()
    {
        return baseViewDistance * viewDistanceMultiplier * (1f - currentBlindness);
    }

    public void SetViewDistanceMultiplier(float viewDis)
    {
        viewDistanceMultiplier = viewDis;
        UpdateFieldOfView(true);
    }

    public void Enable()
    {
        disabled = false;
        if (shader != null)
            shader.SetActive(true);
        if (meshRenderer != null)
            meshRenderer.enabled = true;
        onFogOfWarToggled?.Invoke(true);
        UpdateFieldOfView(true);
    }

    public void Disable()
    {
        disabled = true;
        if (shader != null)
            shader.SetActive(false);
        if (meshRenderer != null)
            meshRenderer.enabled = false;
        onFogOfWarToggled?.Invoke(false);
    }

    /// <summary>A player in the view is heard.</summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        PlayableEntity player = OtherPlayer(other);
        VoiceChatHandler voice = VoiceChatManager.HasInstance ? VoiceChatManager.Instance.VoiceHandler : null;
        if (player != null && voice != null)
            voice.UnOccludeRemoteUser(player.Id, true);
    }

    /// <summary>A player who leaves the view is no longer heard.</summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        PlayableEntity player = OtherPlayer(other);
        VoiceChatHandler voice = VoiceChatManager.HasInstance ? VoiceChatManager.Instance.VoiceHandler : null;
        if (player != null && voice != null)
            voice.OccludeRemoteUser(player.Id, nameof(FogOfWar));
    }

    /// <summary>The player (other than the one followed) that a collider on the players' layers belongs to.</summary>
    private PlayableEntity OtherPlayer(Collider2D other)
    {
        if (other == null || (playerLayerMask.value & (1 << other.gameObject.layer)) == 0)
            return null;
        PlayableEntity player = other.GetComponentInParent<PlayableEntity>();
        return player != null && player != targetController ? player : null;
    }

    /// <summary>
    /// By default freeze is false, so callers must ask for freezing explicitly.
    /// </summary>
    public void UpdateTargetController(PlayableEntity controller, bool freeze = false)
    {
        targetController = controller;
        targetControllerSet = controller != null;
        freezeFow = false;
        SetOrigin(controller != null ? controller.transform : null);
        UpdateFieldOfView(true);
        if (freeze)
            Freeze();
    }

    private void UnlistenOnMapDimensionChange()
    {
    }

    private void SendOnMapDimensionChange()
    {
    }

    private void UpdateSpectatorDimension(EMapDimension newDimension, string teleporterID, bool isLocal)
    {
    }

    public void SetBlindMode(bool status)
    {
        isBlind = status;
        SetTargetBlindness(status ? 1f : 0f);
    }

    /// <summary>The view stays as it is now until a player is followed again.</summary>
    private void Freeze()
    {
        freezeFow = false;
        UpdateFieldOfView(true, true);
        freezeFow = true;
    }

    public void SetLockListeningOrigin(bool _lock)
    {
        lockListeningOrigin = _lock;
    }

    /// <summary>
    /// Another player's voice fades with the distance from where the local player listens, to
    /// silence at the view's reach; with the experimental behaviour a wall between halves it.
    /// </summary>
    private void SetVolume(KeyValuePair<string, PlayableEntity> player)
    {
        if (player.Value == null || player.Value == targetController)
            return;
        VoiceChatHandler voice = VoiceChatManager.HasInstance ? VoiceChatManager.Instance.VoiceHandler : null;
        if (voice == null)
            return;
        Vector2 position = player.Value.transform.position;
        float distance = Vector2.Distance(listeningOrigin, position);
        float volume = soundDistance > 0f ? Mathf.Clamp01(1f - distance / soundDistance) : 0f;
        if (useExperimentalVoiceBehaviour && volume > 0f && Physics2D.RaycastNonAlloc(listeningOrigin, position - listeningOrigin, voiceHitBuffer, distance, voiceLayerMask) > 0)
            volume *= 0.5f;
        voice.SetRemoteUserLocalVolumeNormalized(player.Key, volume);
    }
}
