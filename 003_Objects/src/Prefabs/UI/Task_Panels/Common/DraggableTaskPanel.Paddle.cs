using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The physics panels (air hockey): the items found by their id, and the panel's frame brought into
/// view as the canvases render (OnEnable parks it off to the right).
/// </summary>
public abstract partial class DraggableTaskPanel
{
    private const float PanelSlideSpeed = 12f;

    /// <summary>Whether the panel opens for a new run of its task (its task not yet started).</summary>
    protected bool IsNewInitiation => !HasInitialized;

    /// <summary>Before the canvases render: the panel's frame slides back into place (at once with reduced motion).</summary>
    protected void UpdatePanelPostion()
    {
        if (mainFrame == null)
            return;
        Vector3 position = mainFrame.localPosition;
        position = ReducedMotion ? Vector3.zero : Vector3.Lerp(position, Vector3.zero, Mathf.Clamp01(PanelSlideSpeed * Time.unscaledDeltaTime));
        if (position.sqrMagnitude < 0.25f)
            position = Vector3.zero;
        mainFrame.localPosition = position;
    }

    public partial class DraggableItem
    {
        [SerializeField] private string id;

        /// <summary>The item's id, as the panel looks it up ("Paddle").</summary>
        public string Id => id;

        /// <summary>The object the item moves: the image it was given, else its own.</summary>
        public GameObject GameObject => RectTransform != null ? RectTransform.gameObject : null;
    }
}
