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

        /// <summary>Screen 0's tutorial buttons (centre and size), under the right column's (and its Try Online).</summary>
        public static readonly System.Collections.Generic.Dictionary<string, UnityEngine.Rect> TutorialButtons = new()
        {
            ["Tutorial"] = new UnityEngine.Rect(1760, 480, 300, 80),
            ["Tutorial Play All"] = new UnityEngine.Rect(1760, 380, 300, 80),
            ["Tutorial Duck"] = new UnityEngine.Rect(1760, 280, 300, 80),
        };

        /// <summary>The menu's tutorial buttons: the first is the goose's tutorial, "play all" the one of the menu's own choice, the last the duck's.</summary>
        public static void Apply(Handlers.MenuSceneHandlers.TutorialButtonHandler tutorial)
        {
            if (tutorial.name == "Tutorial") tutorial.tutorialType = EClippyTutorialState.GooseTutorial;
            if (tutorial.name == "Tutorial Duck") tutorial.tutorialType = EClippyTutorialState.DuckTutorial;
        }

        /// <summary>The menu's nickname field (screen 0, above the Create Game button): its centre and size.</summary>
        public static readonly UnityEngine.Rect NicknameField = new UnityEngine.Rect(960, 820, 400, 60);
    }
}
