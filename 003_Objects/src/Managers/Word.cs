namespace Managers
{
    /// <summary>The word the room plays with (the host's modded word when the room uses one).</summary>
    public static class Word
    {
        public static string Current { get; private set; }

        public static void Initialize(string word) => Current = word;
    }
}
