using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The indicator bars over the HUD.
    /// </summary>
    public enum UIBarIndicatorType
    {
        Sabotage,
        Kill,
        Task
    }

    /// <summary>
    /// The in-game HUD: its timer indicators and task arrows.
    /// </summary>
    public class IngameUIManager
    {
        public static IngameUIManager Instance { get; } = new IngameUIManager();

        public TimerIndicators TimerIndicators { get; } = new TimerIndicators();
        public TaskArrows TaskArrows { get; } = new TaskArrows();
    }

    /// <summary>
    /// The texts over the indicator bars.
    /// </summary>
    public class TimerIndicators
    {
        private readonly Dictionary<UIBarIndicatorType, string> texts = new Dictionary<UIBarIndicatorType, string>();

        public void SetText(UIBarIndicatorType type, string text) => texts[type] = text;

        public string GetText(UIBarIndicatorType type) => texts.TryGetValue(type, out var text) ? text : string.Empty;
    }

    /// <summary>
    /// A marker pointing at a task.
    /// </summary>
    public class TaskMarker
    {
        public Transform target;
        public bool outlined;

        /// <summary>The role task the marker points at (null for a map task).</summary>
        public object Task2;

        /// <summary>The arrows the marker belongs to.</summary>
        public TaskArrows Owner;

        /// <summary>Takes the marker off its arrows (at once, or once its arrow has faded).</summary>
        public void Remove(bool immediate) => Owner?.TaskMarkers.Remove(this);
    }

    /// <summary>
    /// The arrows pointing at the player's tasks.
    /// </summary>
    public class TaskArrows
    {
        public readonly List<TaskMarker> TaskMarkers = new List<TaskMarker>();

        public bool Outlined { get; private set; }
        public EPingSize Size { get; private set; } = EPingSize.Normal;

        public void EnableOutline()
        {
            Outlined = true;
            foreach (var marker in TaskMarkers) marker.outlined = true;
        }

        public void DisableOutline()
        {
            Outlined = false;
            foreach (var marker in TaskMarkers) marker.outlined = false;
        }

        public void ResizeLength(EPingSize size) => Size = size;
    }
}
