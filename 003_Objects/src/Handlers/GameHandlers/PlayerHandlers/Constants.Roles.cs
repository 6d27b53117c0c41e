namespace Handlers.GameHandlers.PlayerHandlers
{
    public static partial class Constants
    {
        /// <summary>One millisecond, in seconds: a timer under it has run out.</summary>
        public const float ONE_MILLISECOND = 0.001f;
    }
}
