using System.Linq;
using UnityEngine;

/// <summary>
/// A floating joystick's hand: where its stick texts are (their centres, the first being where the
/// stick sits).
/// </summary>
public abstract class HandStickController : MonoBehaviour
{
    [SerializeField] private Transform[] texts = new Transform[0];

    /// <summary>The texts' centres in the world.</summary>
    public Vector3[] CurrentCenters => texts.Where(t => t != null).Select(t => t.position).DefaultIfEmpty(transform.position).ToArray();
}

/// <summary>The left-hand floating joystick (the one in the scene).</summary>
public class LeftHandStickController : HandStickController
{
    public static LeftHandStickController Instance { get; private set; }

    private void Awake() => Instance = this;

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }
}

/// <summary>The right-hand floating joystick (the one in the scene).</summary>
public class RightHandStickController : HandStickController
{
    public static RightHandStickController Instance { get; private set; }

    private void Awake() => Instance = this;

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }
}
