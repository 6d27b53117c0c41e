using Handlers.CommonHandlers.UIHandlers;
using Handlers.GameHandlers.SpecialBehaviour;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>The global panels (the popups, the settings, the customization and the shop) live on across the scenes.</summary>
        public static void Apply(GlobalPanelsHandler panels)
        {
            panels.persistent = true;
        }

        /// <summary>The minimap's layer of the map: forty pixels of the map panel a world unit, the world's origin its centre.</summary>
        public static MiniMapHandler.BaseMiniMapLayer MiniMapLayer() => new MiniMapHandler.BaseMiniMapLayer { xFactor = 40f, yFactor = 40f };

        /// <summary>The menu's nickname field (screen 0, above the Create Game button): its centre and size.</summary>
        public static readonly UnityEngine.Rect NicknameField = new UnityEngine.Rect(960, 820, 400, 60);
    }
}
