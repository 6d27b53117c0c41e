namespace Objects
{
    public partial class GGDTutorialOptions
    {
        public bool tutorialCompleted;

        /// <summary>Whether the player plays with the accessibility options (the scan's animation is skipped).</summary>
        public bool UsingAccessibility;
    }
}
