public static partial class Utils
{
	/// <summary>Prices and balances as shown: 1,000 and over grouped by thousands (1,234), a million and over shortened (1.2M).</summary>
	public static class PrignUtil
	{
		public static string Format(int value)
		{
			if (value >= 1000000)
			{
				return (value / 1000000f).ToString("0.#") + "M";
			}
			return value.ToString("N0");
		}
	}
}
