using System.Collections.Generic;

namespace Managers.ServerSideManagers.Rewards
{
    /// <summary>
    /// The pool of items that drop as rewards.
    /// </summary>
    public static class DropManager
    {
        public static readonly List<DropPoolItem> ItemPool = new List<DropPoolItem>();

        public static DropPoolItem[] GetItemPool() => ItemPool.ToArray();
    }

    public class DropPoolItem
    {
        public string UniqueID;
        /// <summary>Localization term of where the item drops.</summary>
        public string SourceDescription;
    }
}
