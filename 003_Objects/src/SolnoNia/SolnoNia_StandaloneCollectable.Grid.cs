using UnityEngine;

namespace SolnoNia
{
    public partial class SolnoNia_StandaloneCollectable
    {
        /// <summary>The grid cell the item sits on (its position, one unit a cell).</summary>
        public Vector2Int gridPosition => new Vector2Int(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
    }
}
