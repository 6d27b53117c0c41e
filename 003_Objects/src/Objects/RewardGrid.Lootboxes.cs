using UnityEngine;

namespace Objects
{
    public partial class RewardGrid
    {
        /// <summary>The grid's loot boxes (one chest animates for each).</summary>
        public GameObject[] lootboxes = new GameObject[0];
    }
}
