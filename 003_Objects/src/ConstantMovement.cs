using UnityEngine;

/// <summary>
/// Moves the object along x at a constant speed while enabled.
/// </summary>
public class ConstantMovementX : MonoBehaviour
{
    public float speed = 1f;

    private void Update() => transform.position += Vector3.right * (speed * Time.deltaTime);
}

/// <summary>
/// Moves the object along y at a constant speed while enabled.
/// </summary>
public class ConstantMovementY : MonoBehaviour
{
    public float speed = 1f;

    private void Update() => transform.position += Vector3.up * (speed * Time.deltaTime);
}
