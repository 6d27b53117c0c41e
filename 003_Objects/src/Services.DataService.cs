using System.Collections.Generic;

public static partial class Services
{
    /// <summary>The game's data: the tutorial's entries.</summary>
    public class GameDataService
    {
        /// <summary>An entry of the tutorial: the name of what it explains (such as a job) and its kind.</summary>
        public class TutorialEntry
        {
            public string enumName;
            public GeneralInformationHandler.Types Type;
        }

        /// <summary>The tutorial's entries.</summary>
        public class TutorialEntries
        {
            public List<TutorialEntry> Entries = new List<TutorialEntry>();
        }

        public TutorialEntries TutorialEntryTree { get; } = new TutorialEntries();
    }

    /// <summary>The game's data.</summary>
    public static GameDataService DataService { get; } = new GameDataService();
}
