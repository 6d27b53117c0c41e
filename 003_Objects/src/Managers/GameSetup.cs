using UnityEngine;

namespace Managers
{
    /// <summary>The game's setup: its settings, read from Resources/GameSetup (none when there is none).</summary>
    public static class GameSetup
    {
        private static GameSetupData current;

        public static GameSetupData Current
        {
            get
            {
                if (current == null)
                {
                    current = Resources.Load<GameSetupData>("GameSetup");
                    if (current == null)
                        current = ScriptableObject.CreateInstance<GameSetupData>();
                }
                return current;
            }
        }
    }

    /// <summary>The setup's settings, one asset each.</summary>
    public class GameSetupData : ScriptableObject
    {
        public SettingsSO[] Settings = new SettingsSO[0];
    }
}
