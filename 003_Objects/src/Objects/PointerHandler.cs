using Handlers.GameHandlers.PlayerHandlers;
using Objects.UI;
using UnityEngine;

namespace Objects
{
    /// <summary>
    /// The arrow over the local player that points at a position; a point of higher priority
    /// replaces a lower one, and one bound to a room ends when the player leaves it.
    /// </summary>
    public class PointerHandler : MonoBehaviour
    {
        private static PointerHandler instance;
        private SpriteRenderer arrow;
        private MapRoom boundRoom;

        public static PointerHandler Instance => instance != null ? instance : instance = new GameObject(nameof(PointerHandler)).AddComponent<PointerHandler>();

        public Vector3? Target { get; private set; }
        public int Priority { get; private set; }

        private SpriteRenderer Arrow => arrow != null ? arrow : arrow = gameObject.AddComponent<SpriteRenderer>();

        public PointerHandler SetSpriteAlpha(float alpha)
        {
            var color = Arrow.color;
            color.a = alpha;
            Arrow.color = color;
            return this;
        }

        /// <summary>Points at the position; room is where the point holds (everywhere when null).</summary>
        public void PointAt(Vector3 position, int priority, bool visible, MapRoom room)
        {
            if (Target.HasValue && priority < Priority) return;
            Target = position;
            Priority = priority;
            boundRoom = room;
            Arrow.enabled = visible;
        }

        public void Clear()
        {
            Target = null;
            Priority = 0;
            boundRoom = null;
            Arrow.enabled = false;
        }

        private void LateUpdate()
        {
            var player = PlayableEntity.Instance;
            if (!Target.HasValue || player == null) return;
            if (boundRoom != null && player.Room() != boundRoom)
            {
                Clear();
                return;
            }
            Vector3 from = player.transform.position;
            Vector3 direction = Target.Value - from;
            transform.position = from + direction.normalized;
            transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        }
    }
}
