/*
 * Holds the tuning data: the player's stats, per-enemy-type stats and per-projectile-type configs,
 * all stored as public serialized fields.
 */
namespace InvasionOfMutantDucks_IO
{
    using UnityEngine;
    using Utilities;

    // Public types.
    #region Assets
    public partial class InvasionOfMutantDucks_IO_GameBalancing : RaldeTra
    {
        #region Common data members.
        public EntityStats playerStats;
        public SerializableDictionary<EEnemyType, EntityStats> enemyStats;
        public SerializableDictionary<EProjectileType, ProjectileConfig> projectilesConfig;
        #endregion
    }
    #endregion
}
