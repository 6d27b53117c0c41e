/// <summary>
/// The values of EClawMachinePrizeType that ClawMachinePrizePanel.cs name.
/// </summary>
public enum EClawMachinePrizeType
{
    COSMETIC,
    COINS
}
