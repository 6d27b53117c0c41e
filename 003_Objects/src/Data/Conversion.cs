using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// The currencies the player got through the store, by product.
    /// </summary>
    public class Conversion : Singleton<Conversion>
    {
        public readonly Dictionary<string, int> Balances = new Dictionary<string, int>();

        public void AddCurrency(string product, int amount)
        {
            Balances.TryGetValue(product, out int current);
            Balances[product] = current + amount;
        }
    }
}
