using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// What the wire gauges read of their gauge: how full it is and whether it is empty, the length
/// of the handle's rewind, whether the round is fresh, the overlay canvas it is shown on, whether
/// it runs as a minigame, and its push button as the item the cursor hovers.
/// </summary>
public partial class Gauge_IO
{
    /// <summary>The push button as an item the cursor hovers: its highlight shows while hovered.</summary>
    protected class HoverItem
    {
        private readonly Gauge_IO gauge;

        public HoverItem(Gauge_IO gauge) => this.gauge = gauge;

        public void OnHover(PointerEventData eventData)
        {
            if (gauge.highlightButtonAnim != null) gauge.highlightButtonAnim.SetBool("On", true);
        }

        public void OnHoverExit(PointerEventData eventData)
        {
            if (gauge.highlightButtonAnim != null) gauge.highlightButtonAnim.SetBool("On", false);
        }
    }

    [SerializeField, Tooltip("Whether the gauge runs as a minigame (its cursor has the minigame look)")]
    protected bool isMinigame;

    private HoverItem currItem;

    /// <summary>Whether the gauge runs as a minigame.</summary>
    protected bool IsMinigame => isMinigame;

    /// <summary>The push button as the item the cursor hovers.</summary>
    protected HoverItem CurrItem => currItem ??= new HoverItem(this);

    /// <summary>The rewind left of the wire's handle (0 or less when it is back).</summary>
    protected float AnimationTime { get; set; }

    /// <summary>Whether the round is fresh: nothing held in the goal yet and the goal not met.</summary>
    protected bool IsNewInitiation => !hasValidateGoal && durationStayedInGoal <= 0f;

    /// <summary>The object of the root canvas the gauge is shown on; none when it is on no canvas.</summary>
    protected GameObject OverlayCanvas
    {
        get
        {
            Canvas parentCanvas = GetComponentInParent<Canvas>();
            return parentCanvas != null ? parentCanvas.rootCanvas.gameObject : null;
        }
    }

    /// <summary>How full the gauge is, 0 to 1.</summary>
    protected float EvalPercentage() => Mathf.Clamp01(currentGaugeValue);

    /// <summary>Whether the gauge is empty.</summary>
    protected bool EvalIsOff() => currentGaugeValue <= 0f;
}
