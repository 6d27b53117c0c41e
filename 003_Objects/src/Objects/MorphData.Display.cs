using System.Collections.Generic;

namespace Objects
{
    /// <summary>
    /// Which creature a morph turns the entity into, and which shader looks the morph may be shown
    /// with.
    /// </summary>
    public partial struct MorphData
    {
        public bool morphMummy;
        public bool morphDrone;
        public bool morphRabbit;
        public bool morphCuckoo;
        public bool morphRaven;
        public bool morphCrow;
        public bool additionalProperties;

        private List<PlayerShaderHandler.EShaderState> displayAsList;

        public List<PlayerShaderHandler.EShaderState> displayAs
        {
            get => displayAsList ??= new List<PlayerShaderHandler.EShaderState>();
            set => displayAsList = value;
        }

        /// <summary>
        /// A morph with no looks listed may be shown with any of them.
        /// </summary>
        public bool CanDisplay(PlayerShaderHandler.EShaderState state)
        {
            return displayAsList == null || displayAsList.Count == 0 || displayAsList.Contains(state);
        }

        /// <summary>
        /// The first listed look; no morph, or none listed, shows the normal one.
        /// </summary>
        public PlayerShaderHandler.EShaderState DetermineDisplay()
        {
            if (morphType == default(EMorphType) || displayAsList == null || displayAsList.Count == 0)
                return PlayerShaderHandler.EShaderState.Normal;
            return displayAsList[0];
        }
    }
}
