namespace Data
{
    /// <summary>
    /// The enums the task panels share: the sound categories they play through the audio manager,
    /// and the player's main role.
    /// </summary>
    public static class Enums
    {
        /// <summary>Categories of task panel sounds; a category with no clip given plays the bank sound of that name.</summary>
        public enum Sound
        {
            ToggleOn,
            ToggleOff,
            MedReport,
            MedCheck,
            CargoBay,
            ShelfPos
        }

        /// <summary>The main role of a player.</summary>
        public enum Role
        {
            Crewmate,
            Imposter
        }
    }
}
