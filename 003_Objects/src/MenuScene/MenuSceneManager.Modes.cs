using System;
using System.Collections.Generic;
using System.Linq;

namespace MenuScene
{
    public partial class MenuSceneManager
    {
        /// <summary>Each mode's name as the menus show it.</summary>
        public static readonly Dictionary<EGameMode, string> GameModeNameDictionary =
            Enum.GetValues(typeof(EGameMode)).Cast<EGameMode>().Distinct().ToDictionary(mode => mode, mode => mode.ToString());
    }
}
