using System.Collections.Generic;

namespace Objects
{
    /// <summary>
    /// The unlockables worn together with this one (an outfit's hat or eyes).
    /// </summary>
    public partial class Unlockable
    {
        public List<UnlockableInfo> linkedUnlockables;

        /// <summary>
        /// The slot the unlockable is worn in, from its type name (e.g. "Hats").
        /// </summary>
        public global::BaseUnlockablePrefabHandler.UnlockableType unlockableType =>
            global::System.Enum.TryParse(type, true, out global::BaseUnlockablePrefabHandler.UnlockableType slot) ? slot : global::BaseUnlockablePrefabHandler.UnlockableType.None;
    }

    public partial class UnlockableInfo
    {
        public string id;

        /// <summary>
        /// A linked unlockable that only shows once activated is skipped when equipping.
        /// </summary>
        public bool requiresActivation;
    }
}
