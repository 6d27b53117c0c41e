using UnityEngine;

/// <summary>A wildcard place of the treasure sort: which kind of treasure (0 coins, 1 gems, 2 jewellery) it takes.</summary>
public class SortTreasureWildcard : MonoBehaviour
{
    public int wildcardSortType;
}
