/*
 * Holds two plain value types. EntityStats bundles an entity's life, speed and death feedback, and
 * offers a player preset and an all-zero preset. Box is a rectangle given by its centre and size,
 * and it derives its Min and Max corners on each read for Contains and Clamp.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace InvasionOfMutantDucks_IO
{
    /// <summary>
    /// Represents stats for an entity (player, enemies).
    /// </summary>
    [System.Serializable]
    public partial struct EntityStats
    {
        public int          lifeMax;
        public float        speed;
        public EEffectType  deathFX;
        public ESoundEffectType deathSFX;
        /// <summary>
        /// The 0 to 1 range only limits the Inspector slider; the constructor accepts any value.
        /// </summary>
        [Range(0f, 1f)] public float        deathScreenShake;

        public EntityStats(int _lifeMax, float _speed, EEffectType _deathFX, ESoundEffectType _deathSFX, float _deathScreenShake)
        {
            lifeMax = _lifeMax;
            speed = _speed;
            deathFX = _deathFX;
            deathSFX = _deathSFX;
            deathScreenShake = _deathScreenShake;
        }

        /// <summary>
        /// Three lives, speed 1.5 and full screen shake on death.
        /// </summary>
        public static EntityStats PlayerDefault() => new EntityStats(3, 1.5f, EEffectType.EXPLOSION, ESoundEffectType.Explosion8Bit, 1f);
        /// <summary>
        /// Zero is cast to both enums, which for EEffectType gives EXPLOSION_ROUND_ORANGE, not
        /// EXPLOSION.
        /// </summary>
        public static EntityStats None() => new EntityStats(0, 0, 0, 0, 0);
    }

    /// <summary>
    /// Represents a box area with a position in canvas space.
    /// </summary>
    [System.Serializable]
    public struct Box
    {
        public float                x;
        public float                y;
        public float                width;
        public float                height;

        /// <summary>
        /// Taking the smaller value of each pair keeps Min below Max. A box at (0, 0) sized 2 by 4
        /// gives Min (-1, -2) and Max (1, 2).
        /// </summary>
        public Vector2              Min { 
            get { return new Vector2(Mathf.Min(x - width * 0.5f, x + width * 0.5f), Mathf.Min(y - height * 0.5f, y + height * 0.5f)); }
        }
        public Vector2              Max
        {
            get { return new Vector2(Mathf.Max(x - width * 0.5f, x + width * 0.5f), Mathf.Max(y - height * 0.5f, y + height * 0.5f)); }
        }

        public Box(float _x, float _y, float _width, float _height)
        {
            x = _x;
            y = _y;
            width = _width;
            height = _height;
        }

        /// <summary>
        /// Spans -0.5 to 0.5 on both axes.
        /// </summary>
        public static Box Default() => new Box(Vector2.zero.x, Vector2.zero.y, Vector2.one.x, Vector2.one.y);

        public bool Contains(Vector2 _point)
        {
            Vector2 min = Min;
            // Points on the edges count as inside.
            return _point.x >= min.x && _point.x <= min.x + width &&
                _point.y >= min.y && _point.y <= min.y + height;
        }

        public Vector2 Clamp(Vector2 _point)
        {
            Vector2 min = Min;
            Vector2 max = Max;

            _point.x = Mathf.Clamp(_point.x, min.x, max.x);
            _point.y = Mathf.Clamp(_point.y, min.y, max.y);

            return _point;
        }
    }
}
