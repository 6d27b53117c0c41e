namespace Objects.UI
{
    public static partial class FixContent
    {
        /// <summary>The share of a volume slider's width a volume fills: volumes run 0-200 (100 is normal), so 100 fills half.</summary>
        public static float HalfPartVolume(float volume) => volume / (2f * NetworkedPlayer.DefaultVolume);
    }
}
