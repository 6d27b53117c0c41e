using System.Collections.Generic;

namespace Managers
{
    /// <summary>
    /// The default texts of the game.
    /// </summary>
    public static class MiscStrings
    {
        public static readonly List<string> Default_Task_Names = new List<string> { "Fix Wiring", "Empty Garbage", "Fuel Engines", "Clean Vent", "Swipe Card" };
    }

    /// <summary>
    /// The tasks the room's modifiers put in play: with the emergency button tasks modifier, these.
    /// </summary>
    public static class GameModifierHandler
    {
        public static readonly List<string> EmergencyButtonTasks = new List<string> { "Press Emergency Button", "Check Emergency Log" };
    }
}
