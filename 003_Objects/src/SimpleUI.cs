using UnityEngine;

/// <summary>
/// A UI element's current height and sorting; at the spawn-waystation height with sorting 0 a button's layers are lifted by one.
/// </summary>
public class SimpleUI : MonoBehaviour
{
    public float currHeight;
    public float sizeSpawnWaystation;
    public int sorting;
}
