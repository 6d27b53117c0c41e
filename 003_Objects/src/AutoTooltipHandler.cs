/// <summary>
/// The tooltips that show by themselves with an offer, by the key of their text.
/// </summary>
public static class AutoTooltipHandler
{
	public const string TooltipShopOfferingPremium = "tooltip/shopOfferingPremium";

	public const string TooltipShopOfferingVc = "tooltip/shopOfferingVc";
}
