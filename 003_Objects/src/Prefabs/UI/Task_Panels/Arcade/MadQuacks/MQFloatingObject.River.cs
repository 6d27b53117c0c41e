using UnityEngine;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks
{
    /// <summary>
    /// A floating object as the river carries it: moved along its direction each physics step,
    /// with the point on it where a duck stands.
    /// </summary>
    public partial class MQFloatingObject
    {
        [SerializeField] private Vector2 playerSpawnPoint;

        private uint moveTimer;

        /// <summary>Physics steps since the object came out on the river.</summary>
        public uint MoveTimer => moveTimer;

        public bool IsActive() => gameObject.activeSelf;

        public void UpdateMoveTimer() => moveTimer++;

        /// <summary>The river carries the whole object one step along its direction.</summary>
        public void MoveFloatingObject() => transform.localPosition += new Vector3(speed * direction.x, speed * direction.y, 0);

        public Collider2D GetCollider() => GetComponent<Collider2D>();

        /// <summary>Where a duck lands on the object, from its centre along its up.</summary>
        public Vector2 GetPlayerSpawnPoint() => playerSpawnPoint;

        private void OnDisable() => moveTimer = 0;
    }
}
