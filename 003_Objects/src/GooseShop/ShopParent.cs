/*
 * Serializable record grouping a list of parent transforms with integer row counts, a per-row
 * maximum and a last sort order, all as public fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GooseShop
{
    [System.Serializable]
    public class ShopParent
    {
        public List<Transform> parents;
        public int singleRowCount;
        public int singleRowParentCount;
        public int maxPerRow;
        public int lastSortOrder;

        public ShopParent(int max)
        {
        }

        public void ClearParent()
        {
        }
    }
}
