namespace Prefabs.UI.Task_Panels.Common
{
    public partial class Task
    {
        /// <summary>The tasks' voice lines.</summary>
        public static TaskAudioManager TaskAudioManager => global::TaskAudioManager.Instance;
    }
}
