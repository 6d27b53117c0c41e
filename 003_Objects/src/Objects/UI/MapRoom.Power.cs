namespace Objects.UI
{
    /// <summary>A room's power problem: none, a blackout, or a flicker.</summary>
    public enum LightingSystemCategory
    {
        NO_POWER_EVENT,
        BLACKOUT,
        FLICKER
    }

    public partial class MapRoom
    {
        /// <summary>The room's power problem now.</summary>
        public LightingSystemCategory CurrentPowerIssue = LightingSystemCategory.NO_POWER_EVENT;

        /// <summary>The room is in play (switched on).</summary>
        public bool Enabled => isActiveAndEnabled;
    }
}
