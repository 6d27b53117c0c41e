using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Loads the game's embedded images by their resource name ("Zeta.assets.RedMimicActive.png").
    /// </summary>
    public static class ResourceUtilities
    {
        /// <summary>The sprite of the resource (from the resources folder, by its name without the extension); null when missing.</summary>
        public static Sprite LoadSprite(string resourceName)
        {
            if (string.IsNullOrEmpty(resourceName)) return null;
            string path = resourceName.EndsWith(".png") ? resourceName.Substring(0, resourceName.Length - 4) : resourceName;
            return Resources.Load<Sprite>(path.Replace('.', '/'));
        }
    }
}
