using Handlers.CommonHandlers.UIHandlers;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>The global panels (the popups, the settings, the customization and the shop) live on across the scenes.</summary>
        public static void Apply(GlobalPanelsHandler panels)
        {
            panels.persistent = true;
        }
    }
}
