namespace Handlers.Sandbox
{
    /// <summary>
    /// Dresses a character of the sandbox (the aggressor's preview) in the outfit picked: the part
    /// of each slot, by number, and the colour set.
    /// </summary>
    public static class AggressorSandboxRandomizer
    {
        /// <summary>Recolours the character, its parts kept.</summary>
        public static void RefreshOutfit(EquipmentController.EntityCosmetics character, UnlockableColors colors) => character.colors = colors;

        /// <summary>Dresses the character in the parts (by number) and colours.</summary>
        public static void RefreshOutfit(EquipmentController.EntityCosmetics character, int headTop, int headBottom, int hat,
            int faceCovering, int face, UnlockableColors colors)
        {
            character.headTop = headTop;
            character.headBottom = headBottom;
            character.hat = hat;
            character.faceCovering = faceCovering;
            character.face = face;
            character.colors = colors;
        }
    }

    /// <summary>
    /// The sandbox's handlers of the game (the aggressor roles' handler).
    /// </summary>
    public class SandboxHandler : Singleton<SandboxHandler>
    {
        /// <summary>The handler of the aggressor roles the sandbox can give.</summary>
        public UnityEngine.MonoBehaviour aggressorRoleHandler;
    }
}
