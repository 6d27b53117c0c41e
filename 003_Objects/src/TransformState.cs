using UnityEngine;

/// <summary>
/// Marks whether a button slot keeps its own active state (changeState) or is switched by the
/// cooldown button beside it.
/// </summary>
public class TransformState : MonoBehaviour
{
    public bool changeState;
}
