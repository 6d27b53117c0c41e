using System.Collections.Generic;

namespace Handlers
{
    /// <summary>
    /// The alerts shown over the task list, each once by its id until it is cleared.
    /// </summary>
    public class TaskAlert
    {
        public static TaskAlert Instance { get; } = new TaskAlert();

        private readonly Dictionary<string, string> shown = new Dictionary<string, string>();

        public IReadOnlyDictionary<string, string> Shown => shown;

        /// <summary>Shows the alert; false when the alert of that id is already up.</summary>
        public bool TryShow(string id, string text)
        {
            if (shown.ContainsKey(id)) return false;
            shown[id] = text;
            return true;
        }

        public void Clear(string id) => shown.Remove(id);
    }
}
