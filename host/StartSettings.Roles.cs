using UnityEngine;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>The places of a Corruption game's fixed artifacts in the map's room (map units), by position index.</summary>
        public static readonly Vector2[] ArtifactPlaces = { new Vector2(2f, 1f), new Vector2(-2f, 1f), new Vector2(0f, -2f) };

        /// <summary>The dynamic artifacts the room keeps (their position indexes follow the fixed ones').</summary>
        public const int DynamicArtifacts = 1;
    }
}
