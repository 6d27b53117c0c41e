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
    /// Expression-bodied, so every read returns the constant false.
    /// </summary>
    public bool TargetPlayerSet => false;

    /// <summary>
    /// Expression-bodied, so every read returns 0 and never reflects the flashlightAngle field.
    /// </summary>
    public float FlashlightAngle => 0f;

    /// <summary>
    /// Readonly, so the field always refers to the same array once it is assigned.
    /// </summary>
    private readonly RaycastHit2D[] visionHitBuffer;

    /// <summary>
    /// Kept separate from visionHitBuffer, so the voice checks do not overwrite the vision hits and
    /// the reverse.
    /// </summary>
    private readonly RaycastHit2D[] voiceHitBuffer;

    private readonly List<RaycastInfo> raycastsBuffer;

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
    /// The add and remove accessors are empty, so subscribing or unsubscribing has no effect on
    /// onFogOfWarToggled.
    /// </summary>
    public event Action<bool> OnFogOfWarToggled
    {
        add
        {
        }
        remove
        {
        }
    }

    public void SetTargetBlindness(float value)
    {
    }

    public float GetTargetBlindness()
    {
        return 0f;
    }

    public void SetFovChangeSpeedFactor(float value)
    {
    }

    public float GetFovChangeSpeedFactor()
    {
        return 0f;
    }

    protected override void Awake()
    {
    }

    private void StartFogOfWar()
    {
    }

    public void ResetData()
    {
    }

    protected override void OnDestroy()
    {
    }

    private void FixedUpdate()
    {
    }

    /// <summary>
    /// Both flags default to false, so a call with no arguments keeps the time check and the
    /// flashlight lerp.
    /// </summary>
    public void UpdateFieldOfView(bool skipTimeCheck = false, bool skipFlashlightLerp = false)
    {
    }

    /// <summary>
    /// The point is passed by readonly reference, so the method cannot reassign the caller's value.
    /// </summary>
    public bool IsPointInsideView(in Vector2 point)
    {
        return false;
    }

    private bool HasEdge(in Matrix4x4 worldEdgeMatrix, in Vector2 point, in float maxDistance, List<RaycastInfo> raycasts)
    {
        return false;
    }

    private RaycastInfo CastRay(in Vector2 target, float offsetAngle, float maxDistance)
    {
        return default(RaycastInfo);
    }

    private float GetAngleFromVectorFloat(Vector2 dir)
    {
        return 0f;
    }

    private bool InFlashlightConeRange(float angle)
    {
        return false;
    }

    public void SetFlashlightAngleMultiplier(float flashlightMult)
    {
    }

    public void SetFlashLightAimDirection(Vector2 aimDirection)
    {
    }

    public void SetOrigin(Transform transform)
    {
    }

    private void ComputeOrigin(bool ignore)
    {
    }

    public Vector2 GetComputedOrigin()
    {
        return default(Vector2);
    }

    public Transform GetOrigin()
    {
        return null;
    }

    public void RefreshAccordingToSpectateTarget()
    {
    }

    private float CalculateViewDistance()
    {
        return 0f;
    }

    public void SetViewDistanceMultiplier(float viewDis)
    {
    }

    public void Enable()
    {
    }

    public void Disable()
    {
    }

    private void OnTriggerStay2D(Collider2D other)
    {
    }

    private void OnTriggerExit2D(Collider2D other)
    {
    }

    /// <summary>
    /// By default freeze is false, so callers must ask for freezing explicitly.
    /// </summary>
    public void UpdateTargetController(PlayableEntity controller, bool freeze = false)
    {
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
    }

    private void Freeze()
    {
    }

    public void SetLockListeningOrigin(bool _lock)
    {
    }

    private void SetVolume(KeyValuePair<string, PlayableEntity> player)
    {
    }
}
