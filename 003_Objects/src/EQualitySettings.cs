/// <summary>
/// Int-backed quality presets, where PC_Low is 0 and PC_High is 1.
/// </summary>
public enum EQualitySettings
{
	PC_Low,
	PC_High
}
