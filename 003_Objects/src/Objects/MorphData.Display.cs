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
        /// The first listed look, or the normal one when none is listed.
        /// </summary>
        public PlayerShaderHandler.EShaderState DetermineDisplay()
        {
            return displayAsList != null && displayAsList.Count > 0 ? displayAsList[0] : PlayerShaderHandler.EShaderState.Normal;
        }
    }
}
