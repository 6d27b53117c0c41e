/// <summary>
/// Byte-backed event kinds: CANDLE_ON 0, CANDLE_OFF 1, COSMETIC_CHANGE_NIGHT 2.
/// </summary>
public enum EBloodhavenEvent : byte
{
	CANDLE_ON,
	CANDLE_OFF,
	COSMETIC_CHANGE_NIGHT
}
