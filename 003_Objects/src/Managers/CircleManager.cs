using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The circle drawn on the ground around the local player (where an ability lands): its
    /// size, its kind, and how far the current one has grown.
    /// </summary>
    public static class CircleManager
    {
        public enum Size
        {
            M_50cm,
            M_75cm,
            M_100cm,
            M_125cm
        }

        public enum Type
        {
            None,
            Placement,
            Objective
        }

        /// <summary>The id of the circle shown; null when none is.</summary>
        public static string CurrentId { get; private set; }
        public static Size CurrentSize { get; private set; }
        public static Type CurrentType { get; private set; } = Type.None;

        /// <summary>The circle's share of its full size (0 to 1).</summary>
        public static float Elapsed => (float)CurrentSize / (float)Size.M_125cm;

        /// <summary>The circle's object.</summary>
        public static GameObject Object { get; private set; }

        public static void ShowCircle(string id = null, Size size = Size.M_50cm)
        {
            CurrentId = id;
            CurrentSize = size;
            CurrentType = id == null ? Type.Objective : Type.Placement;
            if (Object == null) Object = new GameObject("Circle");
            Object.SetActive(true);
            if (PlayerHandlersLocal() is Transform local) Object.transform.position = local.position;
        }

        public static void HideAllCircles()
        {
            CurrentId = null;
            CurrentType = Type.None;
            if (Object != null) Object.SetActive(false);
        }

        private static Transform PlayerHandlersLocal() =>
            Handlers.GameHandlers.PlayerHandlers.PlayableEntity.Instance != null ? Handlers.GameHandlers.PlayerHandlers.PlayableEntity.Instance.transform : null;
    }
}
