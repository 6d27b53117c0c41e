using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>What the roofs ask of the camera: the local player it follows, the roof it is under, ghost mode.</summary>
public partial class CameraHandler
{
    /// <summary>The cover (mask or black image) of the simple roof the local player stands under; null when none.</summary>
    public static Transform LocalPlayerTransformInsideSimpleRoof { get; set; }

    /// <summary>The local player's transform, or null before the local player exists.</summary>
    public static Transform PlayerTransform => PlayerController.LocalPlayerController != null ? PlayerController.LocalPlayerController.transform : null;

    /// <summary>Whether the local player plays on as a ghost.</summary>
    public static bool LocalPlayerInGhostMode() => PlayerController.LocalPlayerController != null && PlayerController.LocalPlayerController.IsGhost;
}
