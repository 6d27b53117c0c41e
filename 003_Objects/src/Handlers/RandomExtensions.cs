namespace Handlers
{
    /// <summary>
    /// Random picks over whole ranges.
    /// </summary>
    public static class RandomExtensions
    {
        /// <summary>A random whole number from min to max, both included.</summary>
        public static int RandomRange(int min, int max) => UnityEngine.Random.Range(min, max + 1);
    }
}
