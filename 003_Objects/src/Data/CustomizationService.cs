using System;

namespace Data
{
    /// <summary>
    /// The customization's signals; UpdateCustomization asks the customization screen to refresh.
    /// </summary>
    public static class CustomizationService
    {
        /// <summary>
        /// A signal its listeners subscribe to.
        /// </summary>
        public class Signal
        {
            public event Action Dispatched;

            /// <summary>Tells the listeners; false when nobody listens.</summary>
            public bool TryDispatch()
            {
                if (Dispatched == null)
                    return false;
                Dispatched();
                return true;
            }
        }

        public static readonly Signal UpdateCustomization = new Signal();
    }
}
