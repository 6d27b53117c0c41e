using UnityEngine;

namespace InvasionOfMutantDucks_IO
{
    /// <summary>
    /// The balancing as the wave system reads it: the enemy prefabs by slot, and for each thread
    /// its weighted enemy types, start delay, spawn count and spawn frequency.
    /// </summary>
    public partial class InvasionOfMutantDucks_IO_LevelBalancing
    {
        /// <summary>One prefab per enemy type slot (Regular first, DuckMom last).</summary>
        public GameObject[] WaveAIPrefabs;

        public Wave[] Waves => waves;

        public partial struct Wave
        {
            public WaveThread[] Threads => threads;

            public partial struct WaveThread
            {
                /// <summary>The types a spawn picks from; EnemiesProbabilities holds their weights entry for entry.</summary>
                public EEnemyType[] EnemyTypes;
                public int[] EnemiesProbabilities;
                public float StartDelay;
                public int SpawnCount;
                public float SpawnFrequency;
            }
        }
    }
}
