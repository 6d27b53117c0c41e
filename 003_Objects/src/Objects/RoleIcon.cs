/*
 * Serializable value type pairing a sprite with role ability info, exposing the array under a
 * second name.
 */
using System;
using Assets.Scripts.Objects;
using UnityEngine;

namespace Objects
{
    [System.Serializable]
    public struct RoleIcon
    {
        public Sprite sprite;
        public RoleAbilityInfo[] roleAbilityInfos;
        /// <summary>
        /// Getter returns the same array reference, so changes show under both names.
        /// </summary>
        public RoleAbilityInfo[] abilities => roleAbilityInfos;

        /// <summary>
        /// Stores the given array reference without copying it.
        /// </summary>
        public RoleIcon(Sprite _sprite, RoleAbilityInfo[] _roleAbilityInfos)
        {
            sprite = _sprite;
            roleAbilityInfos = _roleAbilityInfos;
        }
    }
}
