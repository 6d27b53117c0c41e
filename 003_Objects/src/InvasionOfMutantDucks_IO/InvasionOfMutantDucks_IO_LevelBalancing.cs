using System.Collections.Generic;
using UnityEngine;

namespace InvasionOfMutantDucks_IO
{
    /// <summary>
    /// A ScriptableObject containing data about the balancing for a level (waves, timing, enemies spawn, scoring, etc.).
    /// </summary>
    public partial class InvasionOfMutantDucks_IO_LevelBalancing : RaldeTra
    {
        //ATTRIBUTES

        public Wave[] waves = null; //List of waves to spawn for this level.

        //SUBSTRUCTS

        [System.Serializable]
        public partial struct Wave
        {
            /// <summary>
            /// Threads of a wave are separated by waveThreadDelay seconds.
            /// </summary>
            public WaveThread[] threads;

            public float waveThreadDelay; //Delay between each wave thread.

            [System.Serializable]
            public partial struct WaveThread
            {
                /// <summary>
                /// Groups within a thread are spawned in list order, groupDelay apart, each with
                /// its own delays before and after spawning.
                /// </summary>
                public List<Group> enemies;
                public EEnemyIncomingDirection incomingDirection;
                public int waveLine;
                public float groupDelay;

                [System.Serializable]
                public struct Group
                {
                    public EEnemyType enemyType;
                    public int enemyCount;
                    public float waitBeforeSpawnDelay;
                    public float waitAfterSpawnDelay;
                }
            }
        }
    }
}
