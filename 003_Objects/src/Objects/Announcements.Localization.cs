using System.Collections.Generic;

namespace Objects
{
    public partial class Announcements
    {
        /// <summary>When the announcement was last updated (its start).</summary>
        public long UpdatedAt => startDate;

        /// <summary>The announcement's title and text by language; it is written in English.</summary>
        public Dictionary<string, (string title, string content)> Localization =>
            string.IsNullOrEmpty(announcement)
                ? new Dictionary<string, (string, string)>()
                : new Dictionary<string, (string, string)> { ["en"] = (key, announcement) };
    }
}
