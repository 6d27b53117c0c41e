using Managers.PlayerManagers;

namespace Managers
{
    public static partial class GarraDor
    {
        /// <summary>The players' properties (the scene's manager of them).</summary>
        public static PlayerPropertiesManager PlayerPropertiesManager => UnityEngine.Object.FindObjectOfType<PlayerPropertiesManager>();
    }
}
