using UnityEngine;

/// <summary>
/// Pulses the object's size while enabled (scaled by 1 ± amplitude, speed cycles a second).
/// </summary>
public class Scalable : MonoBehaviour
{
    public float amplitude = 0.05f;
    public float speed = 1f;

    private Vector3 baseScale;

    private void OnEnable() => baseScale = transform.localScale;

    private void OnDisable() => transform.localScale = baseScale;

    private void Update() => transform.localScale = baseScale * (1f + amplitude * Mathf.Sin(Time.time * speed * 2f * Mathf.PI));
}
