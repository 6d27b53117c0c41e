#if BESTHTTP_WITH_STANDALONE_MANUAL_COLLECTIONCHANGED || NETFX_CORE || UNITY_WSA || UNITY_WP8 || NETMF

namespace PlatformSupport.Collections.Specialized
{
    /// <summary>
    /// Describes the action that caused a <see cref="PlatformSupport.Collections.Specialized.INotifyCollectionChanged.CollectionChanged"/> event.
    /// </summary>
    public enum NotifyCollectionChangedAction
    {
        /// <summary>
        /// One or more items were added to the collection.
        /// </summary>
        Add,
        /// <summary>
        /// One or more items were removed from the collection.
        /// </summary>
        Remove,
        /// <summary>
        /// One or more items were replaced in the collection.
        /// </summary>
        Replace,
        /// <summary>
        /// One or more items were moved within the collection.
        /// </summary>
        Move,
        /// <summary>
        /// The content of the collection changed.
        /// </summary>
        Reset
    }

    /// <summary>
    /// Represents the method that will handle the CollectionChanged event raised when a collection changes.
    /// </summary>
    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

    /// <summary>
    /// Notifies listeners of dynamic changes, such as when items get added and removed or the whole list is refreshed.
    /// </summary>
    public interface INotifyCollectionChanged
    {
        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
#endif
