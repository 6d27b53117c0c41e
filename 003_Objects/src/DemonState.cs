/// <summary>
/// Byte-backed demon states, two per demon: active is 2n, inactive 2n+1.
/// </summary>
public enum DemonState : byte
{
	Demon0Active,
	Demon0Inactive,
	Demon1Active,
	Demon1Inactive,
	Demon2Active,
	Demon2Inactive,
	Demon3Active,
	Demon3Inactive
}
