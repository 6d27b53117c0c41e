using System.Collections.Generic;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PackageHandler
    {
        /// <summary>The packages handed out to the players, in order.</summary>
        public List<string> deck = new List<string>();

        /// <summary>
        /// Shuffles the deck of packages (Fisher-Yates); the players count as running meanwhile.
        /// </summary>
        public void ShuffleDeck()
        {
            IsShuffling = true;
            for (int i = deck.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                (deck[i], deck[j]) = (deck[j], deck[i]);
            }
            IsShuffling = false;
        }
    }
}
