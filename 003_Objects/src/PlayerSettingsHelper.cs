/// <summary>Where the player settings menu was opened from.</summary>
public static class PlayerSettingsHelper
{
	/// <summary>Whether the menu was opened from a decoy (the decoy is "in the basket").</summary>
	public static bool IsInBasket { get; private set; }

	public static void InBasket()
	{
		IsInBasket = true;
	}
}
