using System;
using UnityEngine;
using UnityEngine.Events;

public static partial class GameEvents
{
    /// <summary>Raised when the local player goes to another map dimension.</summary>
    public static event Action<EMapDimension> onMapDimensionChanged;

    /// <summary>Raised with the blood moons' positions the host picked.</summary>
    public static readonly UnityEvent<Vector2[]> OnBloodMoonRandPos = new UnityEvent<Vector2[]>();

    /// <summary>Raised when the sandbox HUD must be shown again.</summary>
    public static event Action onUpdateSandboxHUD;

    public static void DispatchMapDimensionChanged(EMapDimension dimension) => onMapDimensionChanged?.Invoke(dimension);

    public static void DispatchUpdateSandboxHUD() => onUpdateSandboxHUD?.Invoke();
}
