using System;
using Objects;

namespace Managers.GameManagers
{
    /// <summary>The player's saved options: the gameplay ones, and the tutorial's.</summary>
    [Serializable]
    public class OptionsSaveModel
    {
        [Serializable]
        public class GameplayOptions
        {
            public bool invertCamera;
        }

        public GameplayOptions Gameplay = new GameplayOptions();
        public GGDTutorialOptions Tutorial = new GGDTutorialOptions();
    }
}
