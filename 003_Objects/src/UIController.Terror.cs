using Handlers.GameHandlers.PlayerHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The terror mode's HUD: the killer's target name and arrow, its kill countdown, the camera
/// states, the tasks counter, and the jam and head effects.
/// </summary>
public partial class UIController
{
    /// <summary>How far the camera is zoomed out.</summary>
    public enum CameraState
    {
        NORMAL,
        KILLER_CHASE,
        FULL
    }

    private TerrorText killerName;
    private Image killerIndicator;
    private TMP_Text killerFeedback;
    private TMP_Text tasksCompleted;

    /// <summary>The camera state the HUD is in now.</summary>
    public CameraState CurrentCameraState = CameraState.NORMAL;

    /// <summary>The widest angles (degrees) a kill target may be off the killer's facing, moving and looking freely.</summary>
    public float killTargetMaxFovDuringMovement = 45f;
    public float killTargetMaxFovDuringFullFreelook = 90f;

    /// <summary>Whether the jam (static over the screen) plays, and the terror head shows.</summary>
    public bool IsJamPlaying { get; private set; }
    public bool IsTerrorHumanHeadShown { get; private set; } = true;

    /// <summary>The tool the player may steal now; null when none.</summary>
    public object StealableTool { get; private set; }

    /// <summary>When the last kill effect played, and whether it hit.</summary>
    public float LastKillEffectTime { get; private set; } = -1f;
    public bool LastKillEffectHit { get; private set; }

    public TerrorText killerNameText => killerName != null ? killerName : killerName = MakeChild("Killer Name").AddComponent<TerrorText>();

    public Image killerTargetIndicatorImage => killerIndicator != null ? killerIndicator : killerIndicator = MakeChild("Killer Target Indicator").AddComponent<Image>();

    public TMP_Text killerAvailableFeedbackText => killerFeedback != null ? killerFeedback : killerFeedback = MakeChild("Killer Available Feedback").AddComponent<TextMeshProUGUI>();

    public TMP_Text tasksCompletedText => tasksCompleted != null ? tasksCompleted : tasksCompleted = MakeChild("Tasks Completed").AddComponent<TextMeshProUGUI>();

    private GameObject MakeChild(string childName)
    {
        var child = new GameObject(childName);
        child.transform.SetParent(transform, false);
        child.SetActive(false);
        return child;
    }

    /// <summary>Whether the camera is zoomed out to that state (or further).</summary>
    public bool IsCameraStateMaxed(CameraState state) => CurrentCameraState >= state;

    public void EnableJAMPlayer() => IsJamPlaying = true;

    public void ResetJAMPlayer() => IsJamPlaying = false;

    public void HideTerrorHumanHead() => IsTerrorHumanHeadShown = false;

    public void KillEffect(bool hit)
    {
        LastKillEffectTime = Time.time;
        LastKillEffectHit = hit;
    }

    public void AquireStealableTool(object tool) => StealableTool = tool;
}
