using System.Collections.Generic;
using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>
        /// The profanity handler reads the blocked words from its local lists (no download), and its patterns from the
        /// blocked words' file shipped beside the program (a word is a pattern), on this machine.
        /// </summary>
        public static void Apply(ProfanityHandler profanity)
        {
            Set(profanity, "skipDownload", true);
            Set(profanity, "ProfanityPatternsUrl", "BlockedWordsList");
        }

        /// <summary>
        /// The news the game's backend holds at the start: HOST_NEWS names a JSON file of an announcement (its key, the
        /// title, and announcement, the text; startDate, when it was last updated, a DateTime's binary value, else the
        /// time it is posted), which is posted to the backend's news (none when unset).
        /// </summary>
        public static void PostNews(string backendUrl)
        {
            if (System.Environment.GetEnvironmentVariable("HOST_NEWS") is not { Length: > 0 } file) return;
            using var http = new System.Net.Http.HttpClient();
            using var content = new System.Net.Http.StringContent(System.IO.File.ReadAllText(file), System.Text.Encoding.UTF8, "application/json");
            http.PostAsync(backendUrl + "news", content).Result.EnsureSuccessStatusCode();
        }

        /// <summary>The menu's social places (centre and size, in pixels): the friends button and panel (its friend code field, the column of its rows), the chat with a friend, the announcement.</summary>
        public static readonly Dictionary<string, Rect> SocialPlaces = new()
        {
            ["Friends"] = new Rect(1760, 180, 160, 80),
            ["Friends Panel"] = new Rect(1200, 540, 900, 800),
            ["Friends Close"] = new Rect(1600, 900, 60, 60),
            ["Friend Code"] = new Rect(1100, 900, 400, 60),
            ["Friends List"] = new Rect(1200, 505, 860, 650),
            ["Friend Chat"] = new Rect(960, 540, 800, 700),
            ["Friend Chat Field"] = new Rect(900, 250, 560, 60),
            ["Friend Chat Send"] = new Rect(1260, 250, 100, 60),
            ["Friend Chat Close"] = new Rect(1320, 850, 60, 60),
            ["Announcement"] = new Rect(960, 540, 1000, 600),
            ["Announcement Close"] = new Rect(1420, 800, 60, 60),
        };

        /// <summary>The client settings' bug report tab: its lists, description and send button.</summary>
        public static readonly Dictionary<string, Rect> BugReportPlaces = new()
        {
            ["Category"] = new Rect(760, 760, 300, 60),
            ["Sub Category"] = new Rect(1160, 760, 300, 60),
            ["Description"] = new Rect(960, 560, 700, 200),
            ["Send"] = new Rect(960, 380, 200, 70),
        };

        /// <summary>The bug report's categories, each with its sub-categories, and how many items a list's open column holds.</summary>
        public static readonly (string category, string[] subCategories)[] ReportCategories =
        {
            ("Gameplay", new[] { "Crash", "Stuck" }),
            ("Players", new[] { "Cheating", "Harassment" }),
        };
        public const int ReportListItems = 3;

        /// <summary>A friend's row (the friends list's column lays its rows out from its top, FriendRowSpacing apart): the nth row's place.</summary>
        public static Rect FriendRow(int n) => new Rect(SocialPlaces["Friends List"].x,
            SocialPlaces["Friends List"].y + SocialPlaces["Friends List"].height / 2 - FriendRowSize.y / 2 - n * (FriendRowSize.y + FriendRowSpacing), FriendRowSize.x, FriendRowSize.y);
        public static readonly Vector2 FriendRowSize = new Vector2(860, 120);
        public const float FriendRowSpacing = 10f;

        /// <summary>The first row's buttons (a later row's lie as much lower as the row).</summary>
        public static readonly Dictionary<string, Rect> FriendRowButtons = new()
        {
            ["Add"] = new Rect(850, 800, 90, 50),
            ["Accept"] = new Rect(950, 800, 90, 50),
            ["Block"] = new Rect(1050, 800, 90, 50),
            ["Delete"] = new Rect(1150, 800, 90, 50),
            ["Chat"] = new Rect(1250, 800, 90, 50),
            ["Join"] = new Rect(1350, 800, 90, 50),
            ["Ask To Join"] = new Rect(1350, 740, 90, 50),
            ["Deny Join"] = new Rect(1450, 800, 90, 50),
            ["Deny Invite"] = new Rect(1450, 740, 90, 50),
            ["Invite"] = new Rect(1550, 800, 90, 50),
        };
    }
}
