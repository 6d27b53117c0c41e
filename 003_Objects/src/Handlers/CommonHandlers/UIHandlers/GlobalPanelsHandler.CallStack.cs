using System.Diagnostics;

namespace Handlers.CommonHandlers.UIHandlers
{
    public partial class GlobalPanelsHandler
    {
        /// <summary>Where the last popup was opened from (its call stack).</summary>
        public string LastPopupCallStack { get; private set; }

        /// <summary>Keeps the call stack of the popup being opened, for the error details.</summary>
        private string BuildCallStackMessage(StackTrace stackTrace)
        {
            LastPopupCallStack = stackTrace.ToString();
            return LastPopupCallStack;
        }
    }
}
