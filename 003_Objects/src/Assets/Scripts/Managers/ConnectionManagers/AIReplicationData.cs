/*
 * Serializable payload grouping AI entity snapshots for replication, derived from the empty base
 * payload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Managers.ConnectionManagers
{
    [Serializable]
    public class AIReplicationData : BaseReplicationData
    {
        /// <summary>
        /// Keys map to lists, so several AI tuples can share one key.
        /// </summary>
        public Dictionary<string, List<(AIEntityData entityData, Vector2 worldPosition, float worldAngle, bool controlled, byte level, AIEntityPropertiesData entityPropertiesData, CosmeticsData cosmeticsData)>> AIInfos;
    }
}
