using System.Collections.Generic;
using UnityEngine;

namespace Objects.PlayerRoles
{
    /// <summary>A role as the terror mode sees it: its actions, its kill timer, and offsets turned with the look.</summary>
    public abstract partial class GGDRole
    {
        /// <summary>The actions the role carries (the roles it acts as among them).</summary>
        public readonly List<object> role_Actions = new List<object>();

        /// <summary>Seconds until the role may kill again.</summary>
        public float kill_cooldown_timer;

        /// <summary>The offset turned from facing right into the look direction (a free look, x and y 0, faces right).</summary>
        public static Vector3 transformToObjectSpace(Vector3 origin, Vector3 offset, Vector2 lookDirection)
        {
            float angle = lookDirection == Vector2.zero ? 0f : Mathf.Atan2(lookDirection.y, lookDirection.x) * Mathf.Rad2Deg;
            return Quaternion.Euler(0f, 0f, angle) * offset;
        }
    }
}
