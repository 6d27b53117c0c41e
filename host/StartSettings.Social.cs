using static Host.SceneBuilder;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>The profanity handler reads the blocked words from its local lists (no download).</summary>
        public static void Apply(ProfanityHandler profanity) => Set(profanity, "skipDownload", true);
    }
}
