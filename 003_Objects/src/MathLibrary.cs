/// <summary>The game's maths helpers.</summary>
public static class MathLibrary
{
    /// <summary>
    /// The game's random sequence (xorshift): New starts a new sequence from the clock, and each
    /// draw hands back the state it left.
    /// </summary>
    public static class RNG
    {
        private static ulong state = (ulong)System.DateTime.Now.Ticks | 1UL;

        /// <summary>Starts a new sequence.</summary>
        public static void New() => state = (ulong)System.DateTime.Now.Ticks | 1UL;

        /// <summary>A whole number from 0 up to (not including) max; 0 when max is 0 or less.</summary>
        public static int GetRandomInt(out ulong rng, int max)
        {
            state ^= state << 13;
            state ^= state >> 7;
            state ^= state << 17;
            rng = state;
            return max > 0 ? (int)(state % (ulong)max) : 0;
        }
    }
}
