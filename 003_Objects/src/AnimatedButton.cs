using UnityEngine;

/// <summary>
/// A button that pulses (grows and shrinks a little) while it animates, to draw the eye; it
/// goes back to its own size when it stops.
/// </summary>
public class AnimatedButton : MonoBehaviour
{
    /// <summary>How much larger the button grows at the top of a pulse.</summary>
    [SerializeField] private float pulseScale = 0.05f;

    /// <summary>Pulses a second.</summary>
    [SerializeField] private float pulseSpeed = 1.5f;

    public bool isAnimating;

    private Vector3 baseScale = Vector3.one;

    private bool wasAnimating;

    private void Awake() => baseScale = transform.localScale;

    private void Update()
    {
        if (isAnimating)
        {
            float pulse = 1f + pulseScale * (0.5f + 0.5f * Mathf.Sin(Time.unscaledTime * pulseSpeed * 2f * Mathf.PI));
            transform.localScale = baseScale * pulse;
        }
        else if (wasAnimating)
        {
            transform.localScale = baseScale;
        }
        wasAnimating = isAnimating;
    }
}
