using System;

namespace Handlers
{
    public static partial class LocalizationHandler
    {
        /// <summary>A mode's name as the menus show it, and its default (long) name.</summary>
        [Serializable]
        public class GameModeName
        {
            public string name;
            public string defaultVal;
        }

        /// <summary>The localization data the menus read: the modes' names.</summary>
        public class LocalizationData
        {
            public GameModeName[] gameModes = Array.ConvertAll(global::GameModes.ValidGameModes, mode => new GameModeName { name = mode, defaultVal = mode });
        }

        public static LocalizationData Instance { get; } = new LocalizationData();
    }
}
