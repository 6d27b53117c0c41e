public partial class GameModesData
{
    /// <summary>
    /// The create-game menu's side of a mode: the map it starts on, whether it plays in teams
    /// (even player counts), whether it can be picked online, and the rules it plays by.
    /// </summary>
    public partial class ModeBubble
    {
        public MapsData.MapBubble defaultBubble;
        public bool TeamModeActive;
        public bool onlineSelectable = true;
        public GameModeSchema gamemodeSchema = new GameModeSchema();
        public GameModeSchema checkSchema = new GameModeSchema();
    }
}
