using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Component helpers the game calls on engine objects.
    /// </summary>
    public static class ComponentExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        public static T GetOrAddComponent<T>(this Component owner) where T : Component => owner.gameObject.GetOrAddComponent<T>();

        /// <summary>Whether the object has a T; gives it.</summary>
        public static bool HasComponent<T>(this GameObject gameObject, out T component) where T : Component
        {
            component = gameObject != null ? gameObject.GetComponent<T>() : null;
            return component != null;
        }

        public static bool HasComponent<T>(this GameObject gameObject) where T : Component => gameObject.HasComponent<T>(out _);

        public static bool HasComponent<T>(this Component owner, out T component) where T : Component
        {
            component = null;
            return owner != null && owner.gameObject.HasComponent(out component);
        }

        public static bool HasComponent<T>(this Component owner) where T : Component => owner.HasComponent<T>(out _);

        /// <summary>
        /// Moves the collider's object (through its body, when it has one) to the position at once.
        /// </summary>
        public static void Teleport(this Collider2D collider, Vector2 position)
        {
            var body = collider.attachedRigidbody;
            if (body != null)
                body.position = position;
            collider.transform.position = new Vector3(position.x, position.y, collider.transform.position.z);
        }
    }
}
