public partial class TutorialBox
{
    /// <summary>Whether the player is in a tutorial now.</summary>
    public static bool InTutorial;

    public static bool CIsInTutorial() => InTutorial;
}
