namespace Common.Analytics
{
    /// <summary>The keys under which tracked player data is stored.</summary>
    public static class DataTrackingConstants
    {
        /// <summary>The voice chat choice: 1 muted, 2 deafened, 0 neither.</summary>
        public const string CACHED_VOICECHAT_NICHEFLAGS = "cached voicechat nicheflags";
    }
}
