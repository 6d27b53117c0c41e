using UnityEngine;

/// <summary>Removes its object once the delay has passed (a puff of smoke, a spark).</summary>
public class CleanUp : MonoBehaviour
{
    /// <summary>Seconds the object lasts.</summary>
    public float delay = 1f;

    private void Start() => Destroy(gameObject, delay);
}
