using System.Linq;

namespace Managers
{
    /// <summary>
    /// The balance of the goose side by sub-mode: the sub-mode the room plays (0 to 7).
    /// </summary>
    public static class GeeseBalanceVariables
    {
        public static int CurrentSubMode;
    }

    /// <summary>
    /// The cooldowns of the role abilities, in seconds.
    /// </summary>
    public static class AbilitiesTimersManager
    {
        public static float SoldierAbilityCooldown = 25f;

        /// <summary>The vigilante's kill cooldown for each sub-mode (index 7 is the longest).</summary>
        public static readonly float[] VigilanteAbilityCooldownByMode = Enumerable.Range(0, 8).Select(i => 20f + 5f * i).ToArray();
    }
}
