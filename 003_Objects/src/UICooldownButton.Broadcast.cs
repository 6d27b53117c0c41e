using System;
using Managers;
using UnityEngine;

/// <summary>
/// The cooldown button as a broadcast button: it broadcasts to a target in reach (one it may be
/// used on), held to use, cut off where a sabotage blacks the screen out, enabled or not.
/// </summary>
public partial class UICooldownButton
{
    private readonly BroadcastConfig config = new BroadcastConfig();
    private Vector3? cutOffCenter;
    private float cutOffRadius;
    private bool enabledState = true;

    /// <summary>Which targets the broadcast may be used on (null: any).</summary>
    public Func<Handlers.GameHandlers.PlayerHandlers.PlayableEntity, bool> CanUseOn;

    /// <summary>Called with the target when a broadcast to it starts, and when it stops.</summary>
    public Action<object> OnBroadcastInit;
    public Action OnBroadcastStop;

    /// <summary>Called when the player lets go of the held button.</summary>
    public Action OnHoldEnd;

    public BroadcastConfig Config => config;

    /// <summary>The target the button broadcasts to; null when none.</summary>
    public Transform TargetTransform { get; private set; }

    /// <summary>Whether the button is enabled (it shows usable), and whether it was before a sabotage changed it.</summary>
    public bool Enabled
    {
        get => enabledState;
        set
        {
            enabledState = value;
            Interactable = value && !IsLocked;
        }
    }

    public bool IsEnabled
    {
        get => Enabled;
        set => Enabled = value;
    }

    public bool OriginalIsEnabled = true;

    /// <summary>Whether the button is cut off (hidden under a sabotage's black-out around the point).</summary>
    public bool IsCutOff => cutOffCenter.HasValue && transform != null && Vector2.Distance(transform.position, cutOffCenter.Value) > cutOffRadius;

    public void ApplyConfig(Action<BroadcastConfig> configure) => configure?.Invoke(config);

    public void AddNewBroadcastConfigMods(Action<BroadcastConfig> configure) => ApplyConfig(configure);

    /// <summary>Sets the button up for a new round: enabled, ready, with no target.</summary>
    public void Init()
    {
        OriginalIsEnabled = Enabled = true;
        TargetTransform = null;
        ResetCooldown();
    }

    /// <summary>Starts a broadcast to the target, when the button may be used on it; false when it may not.</summary>
    public bool BroadcastTo(object target)
    {
        if (target == null || (CanUseOn != null && !(target is Handlers.GameHandlers.PlayerHandlers.PlayableEntity entity && CanUseOn(entity)))) return false;
        TargetTransform = (target as Component)?.transform;
        targetUpdater.currentTarget = target;
        OnBroadcastInit?.Invoke(target);
        return true;
    }

    /// <summary>
    /// The button follows the local player's interaction target (the nearest other living player in reach, as the
    /// player moves): a broadcast starts to a new target the button may be used on, and stops when there is none.
    /// </summary>
    public void TrackInteractionTarget()
    {
        isTracking = true;
        targetUpdater.AddTargetPredicate(() =>
        {
            var local = Handlers.GameHandlers.PlayerHandlers.PlayableEntity.Instance;
            var target = local != null ? local.PlayerGameComponent.PlayerInteraction.Target : null;
            if (target != null && CanUseOn != null && !CanUseOn(target)) target = null;
            if (ReferenceEquals(target, targetUpdater.currentTarget)) return;
            if (targetUpdater.currentTarget != null) StopBroadcast();
            if (target != null) BroadcastTo(target);
            Interactable = target != null;
        });
    }

    public void StopBroadcast()
    {
        TargetTransform = null;
        targetUpdater.currentTarget = null;
        OnBroadcastStop?.Invoke();
    }

    /// <summary>The player let go of the held button.</summary>
    public void EndHold() => OnHoldEnd?.Invoke();

    public void SetCutOffOverride(Vector3 center, float radius)
    {
        cutOffCenter = center;
        cutOffRadius = radius;
    }

    public void ClearCutOffOverride() => cutOffCenter = null;

    /// <summary>The button can't be used (it stays shown).</summary>
    public void DeActivate() => Deactivate();

    /// <summary>Takes the button off for good.</summary>
    public void Destroy() => Dispose();
}
