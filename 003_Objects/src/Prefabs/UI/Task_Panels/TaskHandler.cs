using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// The state of the station's chores that outlives their panels: the plants already watered
    /// (1 each) and how many need water, and when the task's closing scene ends.
    /// </summary>
    public class TaskHandler : MonoBehaviour
    {
        private static TaskHandler _instance;

        public static TaskHandler instance => _instance != null ? _instance : _instance = FindObjectOfType<TaskHandler>() ?? new GameObject("TaskHandler").AddComponent<TaskHandler>();

        public int[] plantsNotNeedingWater = new int[0];

        public int totalPlantsNeedingWater;

        /// <summary>When (in seconds of the clip) the closing scene ends.</summary>
        public float endCutsceneTime;
    }

    /// <summary>Colour and angle helpers the chores' panels share.</summary>
    public static class Functions
    {
        public static void SetColorAlpha(UnityEngine.UI.Graphic graphic, float alpha)
        {
            Color color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }

        /// <summary>How green the graphic is: from grey (0) to its full colour (1).</summary>
        public static void SetColorGreenness(UnityEngine.UI.Graphic graphic, float greenness)
        {
            float grey = 1f - Mathf.Clamp01(greenness) * 0.5f;
            graphic.color = new Color(grey, 1f, grey, graphic.color.a);
        }

        /// <summary>The angle in degrees (0 to 360) of a position seen from a centre.</summary>
        public static float CalcAngleFromPos(Vector2 position, Vector2 center)
        {
            Vector2 offset = position - center;
            return (Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg + 360f) % 360f;
        }
    }
}
