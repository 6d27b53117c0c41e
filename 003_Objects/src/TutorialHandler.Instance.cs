/// <summary>The tutorial screen, and whether it shows a mode's how-to-play for the host.</summary>
public partial class TutorialHandler
{
    public static TutorialHandler Instance { get; private set; }

    /// <summary>The host is watching a mode's how-to-play.</summary>
    public bool hostingHowToTutorial;

    private void Awake() => Instance = this;

    public bool IsHostingHowToTutorial() => hostingHowToTutorial && isActiveAndEnabled;
}
