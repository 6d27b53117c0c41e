/// <summary>
/// Two sabotage kinds: MoveSpeedBuff is 0 and Reroll is 1.
/// </summary>
public enum HNSSabotageType
{
	MoveSpeedBuff,
	Reroll
}
