using System;
using System.Threading.Tasks;

namespace Prefabs.UI.Task_Panels.Common
{
    /// <summary>
    /// The closing of a panel, with its result: Task stands completed while no closing is
    /// pending, and Close records the result the panel closes with.
    /// </summary>
    public class PanelClosingAwaiter
    {
        public event Action<int> OnClosed;

        public Task<int> Task { get; private set; } = System.Threading.Tasks.Task.FromResult(0);

        public void Close(int result)
        {
            Task = System.Threading.Tasks.Task.FromResult(result);
            OnClosed?.Invoke(result);
        }
    }
}
