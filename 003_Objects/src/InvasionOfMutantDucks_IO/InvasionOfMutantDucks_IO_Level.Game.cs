using System.Collections.Generic;
using System.Linq;
using MelvoNo.Rails;
using UnityEngine;

namespace InvasionOfMutantDucks_IO
{
    /// <summary>
    /// The level as the panel drives it: walls set once, started at a difficulty, the player
    /// spawned, projectiles and effects registered, and its agents cleared when a round ends.
    /// </summary>
    public partial class InvasionOfMutantDucks_IO_Level
    {
        private float startTime;
        private Transform effectsParent;

        /// <summary>The current run's counters.</summary>
        public InvasionOfMutantDucks_IO_LevelData Data { get; private set; }

        /// <summary>The balancing picked for the current difficulty.</summary>
        public InvasionOfMutantDucks_IO_LevelBalancing Balancing => balancing;

        /// <summary>The only player is the nearest one.</summary>
        public InvasionOfMutantDucks_IO_AgentPlayer NearestPlayer => player;

        /// <summary>The rail holders enemies spawn on: the level's wave system.</summary>
        public IRailsHolder[] ActiveRails => waveSystem != null ? new IRailsHolder[] { waveSystem } : new IRailsHolder[0];

        public void Setup(Box _levelBorders) => levelBorders = _levelBorders;

        /// <summary>The level's controller slots, one made when the level holds none.</summary>
        public InvasionOfMutantDucks_IO_Dummy[] GetDummies()
        {
            InvasionOfMutantDucks_IO_Dummy[] _dummies = GetComponentsInChildren<InvasionOfMutantDucks_IO_Dummy>(true);
            if (_dummies.Length > 0) return _dummies;

            GameObject _dummy = new GameObject("Dummy");
            _dummy.transform.SetParent(transform, false);
            return new[] { _dummy.AddComponent<InvasionOfMutantDucks_IO_Dummy>() };
        }

        /// <summary>Seconds since the level was started.</summary>
        public float GetLevelTimer() => Time.time - startTime;

        public int GetAliveCount() => waveSystem != null ? waveSystem.GetWaveAIs().Count(_ai => _ai != null && _ai.IsActive()) : 0;

        /// <summary>
        /// Starts the level at a difficulty: the balancing of that difficulty (the last one past the
        /// end, with the spawns scaled by how far past), a fresh timer and fresh counters.
        /// </summary>
        public void Init(int _difficultyLevel)
        {
            int _last = balancingsByDifficulty != null ? balancingsByDifficulty.Length - 1 : -1;
            balancing = _last >= 0 ? balancingsByDifficulty[Mathf.Clamp(_difficultyLevel, 0, _last)] : null;
            isLevelEnded = false;
            startTime = Time.time;
            Data = new InvasionOfMutantDucks_IO_LevelData(1f + Mathf.Max(0, _difficultyLevel - _last), CountEnemies());
        }

        /// <summary>Spawns the player in this level, drives its agents on the level's physics steps and launches the waves.</summary>
        public void SetSpawnOrder(InvasionOfMutantDucks_IO_AgentBase _agent)
        {
            player = _agent as InvasionOfMutantDucks_IO_AgentPlayer;
            if (player != null)
                player.Init(this);
            OnFixedRefresh += RefreshAgents;

            if (waveSystem != null && balancing != null && balancing.Waves != null && balancing.Waves.Length > 0)
                waveSystem.Init(this, gameConfig, balancing, OnWaveFinished, OnAIKilled);
        }

        // One physics step of the level's agents, as FixedUpdateLevel raises it: the player, then each enemy still there.
        private void RefreshAgents()
        {
            if (player != null) player.FixedRefresh();
            if (waveSystem == null || waveSystem.GetWaveAIs() == null) return;
            foreach (InvasionOfMutantDucks_IO_AgentAI _ai in waveSystem.GetWaveAIs())
                if (_ai != null) _ai.FixedRefresh();
        }

        public void RegisterProjectile(InvasionOfMutantDucks_IO_Projectile _projectile)
        {
            projectilesPool ??= new InvasionOfMutantDucks_IO_Projectile[0];
            if (!projectilesPool.Contains(_projectile))
                projectilesPool = projectilesPool.Append(_projectile).ToArray();
        }

        /// <summary>The object effects play under; its effects component becomes the level's.</summary>
        public void SetEffectsParent(Transform _parent)
        {
            effectsParent = _parent;
            if (effects == null)
                effects = _parent.GetComponent<InvasionOfMutantDucks_IO_Effects>();
        }

        /// <summary>A new projectile for an agent's muzzle, copied from the level's registered ones.</summary>
        public InvasionOfMutantDucks_IO_Projectile InstantiateProjectile()
        {
            InvasionOfMutantDucks_IO_Projectile _template = projectilesPool != null ? projectilesPool.FirstOrDefault(_p => _p != null) : null;
            InvasionOfMutantDucks_IO_Projectile _projectile = _template != null
                ? Instantiate(_template)
                : new GameObject("Projectile").AddComponent<InvasionOfMutantDucks_IO_Projectile>();
            _projectile.Setup(this);
            return _projectile;
        }

        /// <summary>Stops spawning and removes every enemy of the level.</summary>
        public void ClearAgents()
        {
            if (waveSystem == null) return;
            waveSystem.StopWave();
            foreach (InvasionOfMutantDucks_IO_AgentAI _ai in waveSystem.GetWaveAIs() ?? new List<InvasionOfMutantDucks_IO_AgentAI>())
            {
                if (_ai != null) Destroy(_ai.gameObject);
            }
            waveSystem.GetWaveAIs()?.Clear();
        }

        public void ClearProjectiles()
        {
            if (projectilesPool == null) return;
            foreach (InvasionOfMutantDucks_IO_Projectile _projectile in projectilesPool)
            {
                if (_projectile != null) _projectile.Clear();
            }
        }

        /// <summary>Puts the player back on its dummy's start.</summary>
        public void ClearDummies()
        {
            foreach (InvasionOfMutantDucks_IO_Dummy _dummy in GetComponentsInChildren<InvasionOfMutantDucks_IO_Dummy>(true))
                _dummy.Teleport(Vector2.zero);
        }

        // Every enemy the balancing's waves spawn: each thread spawns its count on each active rail.
        private int CountEnemies()
        {
            if (balancing == null || balancing.Waves == null) return 0;
            int _rails = Mathf.Max(1, ActiveRails.Length);
            return balancing.Waves.Sum(_wave => _wave.Threads == null ? 0 : _wave.Threads.Sum(_thread => _thread.SpawnCount * _rails));
        }
    }

    /// <summary>
    /// The counters of one run of a level: the spawn scaling and the enemies destroyed against the
    /// enemies its waves hold.
    /// </summary>
    public class InvasionOfMutantDucks_IO_LevelData
    {
        private readonly HashSet<int> destroyed = new HashSet<int>();

        public InvasionOfMutantDucks_IO_LevelData(float _levelMultiplier, int _remainingEnemies)
        {
            LevelMultiplier = _levelMultiplier;
            RemainingEnemies = _remainingEnemies;
        }

        /// <summary>Scales the spawn weights; 1 leaves them as authored.</summary>
        public float LevelMultiplier { get; }

        /// <summary>Enemies the level's waves hold.</summary>
        public int RemainingEnemies { get; }

        /// <summary>Enemies destroyed over the run, each counted once.</summary>
        public int DestroyedEnemiesGlo => destroyed.Count;

        /// <summary>Records an enemy as destroyed; counted once whatever the source.</summary>
        public void AddDestroyedEnemy(int _id, bool _byWaveEnd)
        {
            destroyed.Add(_id);
        }
    }
}
