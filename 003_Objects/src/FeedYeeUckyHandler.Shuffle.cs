public partial class FeedYeeUckyHandler
{
    /// <summary>Puts the items in a random order (Fisher-Yates).</summary>
    private static void Shuffle<T>(ref T[] items)
    {
        for (int i = items.Length - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            (items[i], items[j]) = (items[j], items[i]);
        }
    }
}
