using UnityEngine;

namespace Objects
{
    /// <summary>
    /// The grid of loot boxes: how many boxes a row holds.
    /// </summary>
    public class LootBoxManager : MonoBehaviour
    {
        public int ColumnCount = 4;
    }
}
