namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        /// <summary>The collection section the player looks at.</summary>
        public static SectionStatus CurrentSectionStatus { get; set; } = new SectionStatus();
    }
}
