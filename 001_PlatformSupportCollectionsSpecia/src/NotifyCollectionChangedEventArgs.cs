#if BESTHTTP_WITH_STANDALONE_MANUAL_COLLECTIONCHANGED || NETFX_CORE || UNITY_WSA || UNITY_WP8 || NETMF
using System;

namespace PlatformSupport.Collections.Specialized
{
    /// <summary>
    /// Provides data for the <see cref="INotifyCollectionChanged.CollectionChanged"/> event.
    /// </summary>
    public class NotifyCollectionChangedEventArgs : EventArgs
    {
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
        {
            Action = action;
        }

        /// <summary>
        /// The action that caused the event.
        /// </summary>
        public NotifyCollectionChangedAction Action { get; private set; }
    }
}
#endif
