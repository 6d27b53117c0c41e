/*
 * Flattens a type-keyed table of spawn entries. One call merges every type's cells and drops
 * duplicates; the other maps each type to its array. A null table gives an empty result, and a
 * null positions array is skipped or turned into an empty array.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utilities;

namespace SolnoNia
{
    public static class CollectableSpawnsExtensions
    {
        /// <summary>Every spawn cell of every type, once each.</summary>
        public static List<Vector2Int> GetPositions(this SerializableDictionary<ECollectableType, CollectableSpawns> _spawns) =>
            _spawns == null ? new List<Vector2Int>() : _spawns.Values.Where(_s => _s.positions != null).SelectMany(_s => _s.positions).Distinct().ToList();

        /// <summary>The spawn cells of each type.</summary>
        public static Dictionary<ECollectableType, Vector2Int[]> GetValues(this SerializableDictionary<ECollectableType, CollectableSpawns> _spawns) =>
            _spawns == null ? new Dictionary<ECollectableType, Vector2Int[]>() : _spawns.ToDictionary(_pair => _pair.Key, _pair => _pair.Value.positions ?? new Vector2Int[0]);
    }
}
