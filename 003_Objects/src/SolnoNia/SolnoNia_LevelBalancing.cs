/*
 * Tuning data for one difficulty of a level: points and standalone spawn settings for each
 * collectable type, kill points, frenzy duration, an optional level length, and base player and AI
 * speeds with their frenzy multipliers.
 */
using System;
using UnityEngine;
using Utilities;

namespace SolnoNia
{
    public partial class SolnoNia_LevelBalancing : RaldeTra
    {
        #region FIELDS
        [Separator("General")]
        public SerializableDictionary<ECollectableType, CollectableConfig> collectableConfigs = new SerializableDictionary<ECollectableType, CollectableConfig>();
        /// <summary>
        /// Seconds of frenzy; the frenzy countdown subtracts frame time from this field directly,
        /// so it must run on a copy of the balancing.
        /// </summary>
        public float frenzyModeDuration = 5f;
        public int killPoints = 200;
        [Tooltip("-1 means that it's not a timed level. Otherwise, th eplayer will need to kill every enemies in the defined duration")]
        public float levelDuration = -1f; 

        [Separator("Player")]
        public float playerSpeed = 3f;
        /// <summary>
        /// Only a value above zero scales the speed when frenzy starts; the default -1 leaves the
        /// speed as it is.
        /// </summary>
        public float frenzyModePlayerSpeedMultiplier = -1f;

        [Separator("AIs")]
        [MinMaxRange(0, 15)]
        public MinMaxRangeInt AICount = new MinMaxRangeInt(0, 1);
        public float AISpeed = 5f;
        /// <summary>
        /// Same rule as the player multiplier: zero or below keeps the base AI speed.
        /// </summary>
        public float frenzyModeAISpeedMultiplier = -1f;


        [Serializable]
        public struct CollectableConfig
        {
            [Header("General")]
            public int points;
            [Header("Special")]
            [Tooltip("If it's standalone, we will try to instantiate manually them using the parameters below")]
            public bool isStandalone;
            [MinMaxRange(0, 20)]
            public MinMaxRangeInt standaloneCount;
            [Tooltip("Standalone random spawn state will define if we are generating them randomly in the map or if we use te SpawnConfiguration")]
            public bool standaloneSpawnIsTotallyRandom;
        }
        #endregion
    }
}
