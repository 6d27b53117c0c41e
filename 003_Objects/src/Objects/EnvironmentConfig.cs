using UnityEngine;

namespace Objects
{
    /// <summary>
    /// Which backend environment the build talks to; the database keeps each environment's data
    /// under its friendly name.
    /// </summary>
    public class EnvironmentConfig : ScriptableObject
    {
        public const string FileDirectory = "EnvironmentConfig";

        public string environmentName;

        public string GetEnvironmentFriendlyName() => environmentName.Trim().ToLowerInvariant().Replace(' ', '-');
    }
}
