using System;
using UnityEngine;

namespace SolnoNia
{
    /// <summary>
    /// An agent as the level and the panel drive it: spawned at its start cell, paused and played,
    /// switched off while waiting, given the round's speeds, removed from play.
    /// </summary>
    public abstract partial class SolnoNia_AgentBase
    {
        private bool isActive = true;
        private bool isPaused;

        /// <summary>Raised when the agent is killed.</summary>
        public event Action<SolnoNia_AgentBase> OnKilled
        {
            add { onAgentKilled -= value; onAgentKilled += value; }
            remove => onAgentKilled -= value;
        }

        /// <summary>Whether the agent moves this step: switched on and not paused.</summary>
        public bool IsRunning => isActive && !isPaused && gameObject.activeSelf;

        public bool IsAlive() => gameObject.activeSelf && isActive;

        /// <summary>Back on its start cell and shown.</summary>
        public void Spawn()
        {
            gameObject.SetActive(true);
            if (navmesh != null)
            {
                gridPos = startGridPosition;
                transform.position = navmesh.GridToWorld(startGridPosition);
            }
        }

        /// <summary>Taken out of play: hidden until spawned again.</summary>
        public void Destroy() => gameObject.SetActive(false);

        public void Pause() => isPaused = true;

        public void Play() => isPaused = false;

        /// <summary>Switches the agent on or off (off while the round waits to start).</summary>
        public void ChangeActivityState(bool _isActive) => isActive = _isActive;

        /// <summary>Takes the round's speeds from a balancing.</summary>
        public abstract void OverrideBalancingData(SolnoNia_LevelBalancing _balancing);
    }
}
