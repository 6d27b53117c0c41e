using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace InvasionOfMutantDucks_IO
{
    /// <summary>
    /// The wave system as the level starts it: given the config and pools, the waves launched
    /// after a delay, the finish and kills reported through events, stopped with the level.
    /// </summary>
    public partial class InvasionOfMutantDucks_IO_WavesSystem
    {
        private Utilities.SerializableDictionary<EEnemyType, AgentsPool> pools;
        private System.Action wavesFinished;
        private System.Action<InvasionOfMutantDucks_IO_AgentBase> aiKilled;

        /// <summary>The enemies of the running wave.</summary>
        public List<InvasionOfMutantDucks_IO_AgentAI> AIs => activeAIs;

        /// <summary>Whether the running wave is the balancing's last.</summary>
        public bool IsLastWave => balancing != null && currentWaveIndex >= balancing.Waves.Length - 1;

        public event System.Action OnWaveFinished
        {
            add => wavesFinished += value;
            remove => wavesFinished -= value;
        }

        public event System.Action<InvasionOfMutantDucks_IO_AgentBase> OnAIKilled
        {
            add => aiKilled += value;
            remove => aiKilled -= value;
        }

        public void Init(InvasionOfMutantDucks_IO_GameBalancing _gameConfig, Utilities.SerializableDictionary<EEnemyType, AgentsPool> _AIs)
        {
            gameConfig = _gameConfig;
            pools = _AIs;
            activeAIs ??= new List<InvasionOfMutantDucks_IO_AgentAI>();
        }

        /// <summary>Launches the given waves once the delay has passed.</summary>
        public void LaunchWaves(InvasionOfMutantDucks_IO_LevelBalancing.Wave[] _waves, float _delay)
        {
            waveCoroutine = StartCoroutine(C_LaunchWaves(_waves, _delay));
        }

        public void Stop() => StopWave();

        private IEnumerator C_LaunchWaves(InvasionOfMutantDucks_IO_LevelBalancing.Wave[] _waves, float _delay)
        {
            yield return new WaitForSeconds(_delay);
            waveCoroutine = null;

            InvasionOfMutantDucks_IO_Level _level = GetComponentInParent<InvasionOfMutantDucks_IO_Level>();
            InvasionOfMutantDucks_IO_LevelBalancing _balancing = _level != null ? _level.Balancing : null;
            if (_balancing == null || _balancing.waves != _waves)
            {
                InvasionOfMutantDucks_IO_LevelBalancing _launched = ScriptableObject.CreateInstance<InvasionOfMutantDucks_IO_LevelBalancing>();
                _launched.waves = _waves;
                if (_balancing != null) _launched.WaveAIPrefabs = _balancing.WaveAIPrefabs;
                _balancing = _launched;
            }

            if (_balancing.Waves != null && _balancing.Waves.Length > 0)
                Init(_level, gameConfig, _balancing, () => wavesFinished?.Invoke(), _ai => aiKilled?.Invoke(_ai));
        }
    }
}
