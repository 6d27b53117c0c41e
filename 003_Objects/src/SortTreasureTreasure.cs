using UnityEngine;

/// <summary>A treasure of the sort: the range of its sprite flavours (first included, last not) and how high it may rise.</summary>
public class SortTreasureTreasure : MonoBehaviour
{
    public int treasureSpriteFlavorA;
    public int treasureSpriteFlavorB;
    public float treasureYMax;
}
