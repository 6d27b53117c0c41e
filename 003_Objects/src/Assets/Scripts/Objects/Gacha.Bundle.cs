using System;

namespace Assets.Scripts.Objects
{
    public partial class GachaPrize
    {
        // The bundle the prize unlocks, as the back-end sends it.
        public GachaBundle bundle;
    }

    [Serializable]
    public class GachaBundle {
        public string id;
    }
}
