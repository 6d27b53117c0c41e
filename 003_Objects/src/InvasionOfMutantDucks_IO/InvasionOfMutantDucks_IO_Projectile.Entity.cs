using System;
using UnityEngine;

namespace InvasionOfMutantDucks_IO
{
    /// <summary>
    /// The projectile as the agents fire it: set up in a level, fired by the player or an enemy,
    /// moved on the physics step, and reporting what it touches.
    /// </summary>
    public partial class InvasionOfMutantDucks_IO_Projectile
    {
        /// <summary>Who fired the projectile.</summary>
        public enum EType
        {
            PLAYER,
            ENEMY
        }

        /// <summary>Called with the collider touched and this projectile.</summary>
        public Action<Collider2D, InvasionOfMutantDucks_IO_Projectile> OnCollideWithSomethingDelegate;

        public EType Owner { get; private set; }

        public void Setup(InvasionOfMutantDucks_IO_Level _level)
        {
            level = _level;
            isReady = false;
        }

        public void Clear() => Stop();

        public void Move() => FixedRefresh();

        /// <summary>
        /// Fires the projectile for its owner: the player's go up the screen, enemies' down, with
        /// no time limit.
        /// </summary>
        public void InitEntity(EType _owner, int _power, float _speed)
        {
            Owner = _owner;
            Launch(level, type, _power, _speed, _owner == EType.PLAYER ? Vector2.up : Vector2.down, -1f);
        }

        private Vector2 GetPosition() => transform.position;

        private void OnTriggerEnter2D(Collider2D _other)
        {
            if (isReady)
                OnCollideWithSomethingDelegate?.Invoke(_other, this);
        }
    }
}
