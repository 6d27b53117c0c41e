using UnityEngine;
using UnityEngine.UI;

namespace SolnoNia
{
    /// <summary>
    /// An enemy as the level drives it: started in a level chasing the player, respawned after a
    /// kill, turned back and recoloured.
    /// </summary>
    public partial class SolnoNia_AgentAI
    {
        /// <summary>Starts the enemy in a level at a cell, chasing the level's player.</summary>
        public void Init(SolnoNia_Level _level, Vector2Int _startGridPosition, float _speed)
        {
            startGridPosition = _startGridPosition;
            SolnoNia_AgentPlayer _player = FindObjectOfType<SolnoNia_AgentPlayer>();
            Init(_level.GetNavmesh(), _speed, _startGridPosition, _player != null ? _player.transform : null);
        }

        /// <summary>Back in play at a cell.</summary>
        public void Respawn(Vector2Int _gridPosition)
        {
            startGridPosition = _gridPosition;
            Spawn();
            ChangeActivityState(true);
        }

        /// <summary>Heads the other way: the path is worked out again.</summary>
        public void Turnback() => RecomputePath(true);

        /// <summary>Tints the enemy's images.</summary>
        public void SetColor(Color _color)
        {
            foreach (Image _image in GetComponentsInChildren<Image>(true))
                _image.color = _color;
        }

        public override void OverrideBalancingData(SolnoNia_LevelBalancing _balancing) => speed = _balancing.AISpeed;
    }
}
