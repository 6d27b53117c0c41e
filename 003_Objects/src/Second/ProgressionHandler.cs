using System;

namespace Second
{
    /// <summary>
    /// The players' progression: the local player's lighting preset.
    /// </summary>
    public class ProgressionHandler : Singleton<ProgressionHandler>
    {
        /// <summary>
        /// A player's progression.
        /// </summary>
        [Serializable]
        public class Progression
        {
            public int activeLightingPreset;
        }

        public Progression localPlayerProgression = new Progression();
    }
}
