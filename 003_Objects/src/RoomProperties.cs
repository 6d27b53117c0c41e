/// <summary>
/// The keys of a room's custom properties.
/// </summary>
public static partial class RoomProperties
{
	// The sabotage settings the host's debug panel applies.
	public const string SabotageTimeLimit = "SabotageTimeLimit";
	public const string V2Bonus = "V2Bonus";
	public const string BurnAliveChance = "BurnAliveChance";
	public const string FreezeAliveChance = "FreezeAliveChance";
	public const string MakeThemBlindChance = "MakeThemBlindChance";
	public const string OxygenDepletedChance = "OxygenDepletedChance";
	public const string PowerOutageChance = "PowerOutageChance";
	public const string ReactorMeltDownChance = "ReactorMeltDownChance";
	public const string ShockAliveChance = "ShockAliveChance";
	public const string FakeVisorChance = "FakeVisorChance";
}
