namespace Utilities
{
    public static partial class Utilities
    {
        private static readonly string[] numberSuffixes = { "", "K", "M", "B", "T" };

        /// <summary>A number shortened with a suffix, one decimal at most: 950, 1.5K, 12M, 3.2B.</summary>
        public static string FormatNumberToSuffix(long number)
        {
            double value = number;
            int suffix = 0;
            while (System.Math.Abs(value) >= 1000 && suffix < numberSuffixes.Length - 1)
            {
                value /= 1000;
                suffix++;
            }
            return value.ToString(suffix == 0 ? "0" : "0.#") + numberSuffixes[suffix];
        }
    }
}
